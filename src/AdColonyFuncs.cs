/*
 * Plays AdColony video ads and reports back when one finishes. Init installs the finish handler
 * and configures the SDK with AdsManager's platform ID and zones. PlayAVideo stores the caller's
 * callback and shows a video, and OnVideoFinished runs that callback once.
 */
using UnityEngine;
using System;

public class AdColonyFuncs : MonoBehaviour
{
    /// <summary>
    /// Holds one pending callback. Each PlayAVideo call replaces it, and it is cleared after it
    /// runs, so a stored value fires at most once.
    /// </summary>
    System.Action CompleteVideo = null;

    public void Init()
    {
        // This is plain assignment, so it replaces any finish handler set earlier on the SDK.
        AdColony.OnVideoFinishedWithInfo = OnVideoFinished;

        string options = "version:" + Application.version + ",store:google";

        // Options carry the app version and store tag; the app ID and zones come from AdsManager,
        // which picks the iOS or Android ones for the build.
        AdColony.Configure(options, Singleton<AdsManager>.Instance.AdColonyID, Singleton<AdsManager>.Instance.AdColonyAdZones);
    }

    public bool IsVideoAvailable(string zoneID = "")
    {
        // An empty zone ID falls back to the first configured zone if there is one; with no zones,
        // the empty ID is passed on as is.
        if(zoneID == string.Empty && Singleton<AdsManager>.Instance.AdColonyAdZones.Length > 0)
        {
            zoneID = Singleton<AdsManager>.Instance.AdColonyAdZones[0];
        }

        if (Singleton<AdsManager>.Instance.AdColonyDebug == true)
        {
            Debug.Log("Video Available for " + zoneID + ": " + AdColony.IsVideoAvailable(zoneID));
        }

        return AdColony.IsVideoAvailable(zoneID);
    }

    public void PlayAVideo(System.Action CompleteVideoCall = null, string zoneID="")
    {
        // The callback is stored even when no video is available, and stays pending until a finish
        // event or the next call.
        CompleteVideo = CompleteVideoCall;

        if (zoneID == string.Empty)
        {
            zoneID = Singleton<AdsManager>.Instance.AdColonyAdZones[0];
        }

        if (AdColony.IsVideoAvailable(zoneID))
        {
            if (Singleton<AdsManager>.Instance.AdColonyDebug == true)
            {
                Debug.Log("Play AdColony Video: " + zoneID);
            }
            AdColony.ShowVideoAd(zoneID);
        }
    }

    void OnVideoFinished(AdColonyAd ad_was_shown)
    {
        if (Singleton<AdsManager>.Instance.AdColonyDebug == true)
        {
            Debug.Log("On Video Finished: " + ad_was_shown.productID);
        }

        if (CompleteVideo != null)
        {
            CompleteVideo();
            CompleteVideo = null;
        }
    }
}
