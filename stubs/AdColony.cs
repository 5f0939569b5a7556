// Stand-in for the AdColony video ads SDK: configured zones have a video; a shown video stays on
// screen until the user finishes it (UserFinish), which calls OnVideoFinishedWithInfo.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdColonyAd
{
    public string productID = string.Empty;
}

public static class AdColony
{
    static readonly List<string> zones = new List<string>();
    static string showing;

    public static Action<AdColonyAd> OnVideoFinishedWithInfo;
    public static bool IsShowing { get { return showing != null; } }

    public static void Reset() { zones.Clear(); showing = null; OnVideoFinishedWithInfo = null; }

    public static void Configure(string options, string appId, params string[] zoneIds)
    {
        zones.Clear();
        if (zoneIds != null) zones.AddRange(zoneIds);
        Debug.Log("AdColony configured: " + appId + " (" + options + ")");
    }

    public static bool IsVideoAvailable(string zoneId) { return showing == null && zones.Contains(zoneId); }

    public static bool ShowVideoAd(string zoneId)
    {
        if (!IsVideoAvailable(zoneId)) return false;
        showing = zoneId;
        Debug.Log("AdColony: video on screen in zone " + zoneId);
        return true;
    }

    public static void UserFinish()
    {
        if (showing == null) return;
        showing = null;
        if (OnVideoFinishedWithInfo != null) OnVideoFinishedWithInfo(new AdColonyAd());
    }
}
