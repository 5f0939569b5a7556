// Stand-in for the Everyplay gameplay-recording SDK: it keeps the recording state and metadata and
// logs the sharing it would open.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
    public delegate void ReadyForRecordingDelegate(bool enabled);
    public static event ReadyForRecordingDelegate ReadyForRecording;

    static bool recording;
    public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();

    public static void Reset() { recording = false; Metadata.Clear(); ReadyForRecording = null; }

    public static void Initialize()
    {
        if (ReadyForRecording != null) ReadyForRecording(true);
    }

    /// <summary>
    /// Always true here, unlike the SDK, which reports false on devices that cannot record.
    /// </summary>
    public static bool IsRecordingSupported() { return true; }
    public static bool IsRecording() { return recording; }
    public static void StartRecording() { recording = true; Debug.Log("Everyplay: recording"); }
    public static void StopRecording() { recording = false; Debug.Log("Everyplay: recording stopped"); }
    public static void SetMetadata(string key, object value) { Metadata[key] = value; }
    public static void ShowSharingModal() { Debug.Log("Everyplay: sharing the last recording"); }
}
