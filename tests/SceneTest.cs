using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the start's scene with its own saved-data folder, through the start's commands.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly Host host = new Host();
    readonly string dataDir = Path.Combine(Path.GetTempPath(), "roadcrossing-tests", Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataDir);
        UnityEngine.Random.InitState(7);
        host.Start();
        host.Wait(0.1f);
        WaitForParseUser();
    }

    // The Parse stand-in answers on the thread pool: its sign-up must be written before a later
    // test points the saved data elsewhere.
    static void WaitForParseUser()
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (Parse.ParseUser.CurrentUser == null && clock.ElapsedMilliseconds < 3000) System.Threading.Thread.Sleep(5);
    }

    /// <summary>Quits and starts again on the same saved data.</summary>
    protected void Restart()
    {
        host.Quit();
        host.Start();
        host.Wait(0.1f);
        WaitForParseUser();
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) host.Command(command);
    }

    /// <summary>What the game logs while these commands run.</summary>
    protected string Log(params string[] commands) { return Logged(() => Do(commands)); }

    protected static string Logged(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { act(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    protected static string Screen { get { return Host.Show(); } }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    public void Dispose()
    {
        UnityEngine.Time.timeScale = 1f;
        UnityEngine.Application.version = "1.0";
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }
}
