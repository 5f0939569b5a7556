using System;

// The start: builds the scene and plays it, one typed command a line (see README.md).
public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Command(line)) break;
        }
        host.Quit();
    }
}
