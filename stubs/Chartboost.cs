// Stand-in for the Chartboost ads SDK: interstitials cached by location and shown until the user
// clicks or closes them (UserClick / UserClose, called by the start's `ad` command and by tests).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBImpressionError { NoAdFound }

    public class CBLocation
    {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }

        public static readonly CBLocation Default = new CBLocation("Default"), Startup = new CBLocation("Startup"),
            HomeScreen = new CBLocation("Home Screen"), MainMenu = new CBLocation("Main Menu"), GameScreen = new CBLocation("Game Screen"),
            Achievements = new CBLocation("Achievements"), Quests = new CBLocation("Quests"), Pause = new CBLocation("Pause"),
            LevelStart = new CBLocation("Level Start"), LevelComplete = new CBLocation("Level Complete"), TurnComplete = new CBLocation("Turn Complete"),
            IAPStore = new CBLocation("IAP Store"), ItemStore = new CBLocation("Item Store"), GameOver = new CBLocation("Game Over"),
            LeaderBoard = new CBLocation("Leaderboard"), Settings = new CBLocation("Settings"), Quit = new CBLocation("Quit");
    }

    public class Chartboost : MonoBehaviour
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial, didDisplayInterstitial;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial;

        /// <summary>The interstitial on screen, or null.</summary>
        public static CBLocation Showing { get; private set; }

        public static void Reset() { cached.Clear(); Showing = null; }

        /// <summary>
        /// Caching succeeds at once and raises didCacheInterstitial within this call, unlike the
        /// SDK, which loads the ad over the network and may report a failure later.
        /// </summary>
        public static void cacheInterstitial(CBLocation location)
        {
            cached.Add(location);
            if (didCacheInterstitial != null) didCacheInterstitial(location);
        }

        public static bool hasInterstitial(CBLocation location) { return cached.Contains(location); }

        public static void showInterstitial(CBLocation location)
        {
            if (!cached.Contains(location))
            {
                if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
                return;
            }
            if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location)) return;
            Showing = location;
            Debug.Log("Chartboost: interstitial on screen at " + location);
            if (didDisplayInterstitial != null) didDisplayInterstitial(location);
        }

        /// <summary>The user taps the interstitial on screen.</summary>
        public static void UserClick()
        {
            if (Showing != null && didClickInterstitial != null) didClickInterstitial(Showing);
        }

        /// <summary>The user closes the interstitial on screen; it is no longer cached.</summary>
        public static void UserClose()
        {
            CBLocation location = Showing;
            if (location == null) return;
            Showing = null;
            cached.Remove(location);
            if (didCloseInterstitial != null) didCloseInterstitial(location);
            if (didDismissInterstitial != null) didDismissInterstitial(location);
        }
    }
}
