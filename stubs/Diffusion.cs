// Stand-in for the Diffusion sharing plugin: it logs what it would share.
using System.IO;
using UnityEngine;

public class Diffusion : MonoBehaviour
{
    public GameObject eventReceiver;

    public void Share() { Debug.Log("Diffusion: share"); }

    public void Share(string message, string url, string path)
    {
        if (!string.IsNullOrEmpty(path) && !File.Exists(path)) Debug.Log("Diffusion: no file at " + path);
        Debug.Log("Diffusion: share \"" + message + "\" " + url + " " + path);
    }
}
