// Stand-in for the Unity Ads SDK: zones are ready once initialized; a shown ad stays on screen until
// the user finishes, skips or closes it (UserFinish / UserSkip / UserClose).
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
        public bool pause;
    }

    public static class Advertisement
    {
        static bool initialized;
        static ShowOptions showing;

        public static bool isSupported = true;
        public static bool allowPrecache;
        public static bool IsShowing { get { return showing != null; } }

        public static void Reset() { initialized = false; showing = null; }

        public static void Initialize(string appId, bool testMode)
        {
            initialized = true;
            Debug.Log("Unity Ads initialized: " + appId);
        }

        /// <summary>
        /// The zone is ready for any zoneId as soon as Initialize has run and nothing is showing,
        /// whereas the real SDK is ready only once an ad for that zone has loaded.
        /// </summary>
        public static bool isReady(string zoneId) { return initialized && showing == null; }

        public static void Show(string zoneId, ShowOptions options)
        {
            if (!isReady(zoneId)) return;
            showing = options ?? new ShowOptions();
            Debug.Log("Unity Ads: video on screen in zone " + zoneId);
        }

        public static void UserFinish() { End(ShowResult.Finished); }
        public static void UserSkip() { End(ShowResult.Skipped); }
        public static void UserClose() { End(ShowResult.Failed); }

        static void End(ShowResult result)
        {
            ShowOptions options = showing;
            if (options == null) return;
            showing = null;
            if (options.resultCallback != null) options.resultCallback(result);
        }
    }
}
