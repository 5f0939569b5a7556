/*
 * Connects the game's AdsManager.TypeOfLocAds values to Chartboost interstitials. Three parallel
 * switches turn each value into the matching CBLocation to cache, check or show an ad. AdsManager
 * adds this component and calls Init, which caches every location listed in ChartboostLocationAds.
 * While enabled, the component listens to the SDK's static interstitial events. ShowInterstitial
 * stores click and close callbacks that the click and close handlers run once and then clear. The
 * other handlers only log, and every log is gated by AdsManager.ChartboostDebug.
 */
using UnityEngine;
using System;

public class ChartboostFuncs : MonoBehaviour
{
    /// <summary>
    /// AddComponent runs OnEnable before it returns, so the event handlers are already subscribed
    /// when these cache requests go out, and didCacheInterstitial can log their results. An empty
    /// list caches nothing, and a location listed twice is requested twice.
    /// </summary>
    public void Init()
    {
        foreach (AdsManager.TypeOfLocAds AdLocation in Singleton<AdsManager>.Instance.ChartboostLocationAds)
        {
            CacheInterstitial(AdLocation);
        }
    }

    public void CacheInterstitial(AdsManager.TypeOfLocAds AdLocation)
    {
        // The cases are in alphabetical order, not enum order, and cover all 17 members. A value
        // outside the enum matches no case and makes no SDK call. A new enum member needs a case
        // here, in HasInterstitial and in ShowInterstitial, or each of them ignores it.
        switch(AdLocation)
        {
            case AdsManager.TypeOfLocAds.Achievements:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Achievements);
            break;
            case AdsManager.TypeOfLocAds.Default:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
            break;
            case AdsManager.TypeOfLocAds.GameOver:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.GameOver);
            break;
            case AdsManager.TypeOfLocAds.GameScreen:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.GameScreen);
            break;
            case AdsManager.TypeOfLocAds.HomeScreen:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.HomeScreen);
            break;
            case AdsManager.TypeOfLocAds.IAPStore:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.IAPStore);
            break;
            case AdsManager.TypeOfLocAds.ItemStore:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.ItemStore);
            break;
            case AdsManager.TypeOfLocAds.LeaderBoard:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.LeaderBoard);
            break;
            case AdsManager.TypeOfLocAds.LevelComplete:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.LevelComplete);
            break;
            case AdsManager.TypeOfLocAds.LevelStart:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.LevelStart);
            break;
            case AdsManager.TypeOfLocAds.MainMenu:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.MainMenu);
            break;
            case AdsManager.TypeOfLocAds.Pause:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Pause);
            break;
            case AdsManager.TypeOfLocAds.Quests:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Quests);
            break;
            case AdsManager.TypeOfLocAds.Quit:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Quit);
            break;
            case AdsManager.TypeOfLocAds.Settings:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Settings);
            break;
            case AdsManager.TypeOfLocAds.Startup:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Startup);
            break;
            case AdsManager.TypeOfLocAds.TurnComplete:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.TurnComplete);
            break;
        }
    }

    /// <summary>
    /// Reports whether the SDK holds a cached ad for the mapped location, so a caller can check
    /// before showing; the answer comes straight from hasInterstitial.
    /// </summary>
    public bool HasInterstitial(AdsManager.TypeOfLocAds AdLocation)
    {
        switch (AdLocation)
        {
            case AdsManager.TypeOfLocAds.Achievements:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Achievements);
            case AdsManager.TypeOfLocAds.Default:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default);
            case AdsManager.TypeOfLocAds.GameOver:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.GameOver);
            case AdsManager.TypeOfLocAds.GameScreen:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.GameScreen);
            case AdsManager.TypeOfLocAds.HomeScreen:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.HomeScreen);
            case AdsManager.TypeOfLocAds.IAPStore:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.IAPStore);
            case AdsManager.TypeOfLocAds.ItemStore:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.ItemStore);
            case AdsManager.TypeOfLocAds.LeaderBoard:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.LeaderBoard);
            case AdsManager.TypeOfLocAds.LevelComplete:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.LevelComplete);
            case AdsManager.TypeOfLocAds.LevelStart:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.LevelStart);
            case AdsManager.TypeOfLocAds.MainMenu:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.MainMenu);
            case AdsManager.TypeOfLocAds.Pause:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Pause);
            case AdsManager.TypeOfLocAds.Quests:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Quests);
            case AdsManager.TypeOfLocAds.Quit:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Quit);
            case AdsManager.TypeOfLocAds.Settings:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Settings);
            case AdsManager.TypeOfLocAds.Startup:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Startup);
            case AdsManager.TypeOfLocAds.TurnComplete:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.TurnComplete);
        }

        // Reached only for a value that matches no case; it is reported as having no ad.
        return false;
    }

    public void ShowInterstitial(AdsManager.TypeOfLocAds AdLocation, System.Action clickAd = null, System.Action closeAd = null)
    {
        // Both callbacks are stored before the show call, and every call overwrites both. Passing
        // null clears a pending callback, and an unfired one from an earlier show is dropped. Only
        // one pair is kept, whatever the location.
        ClickInterstitial = clickAd;
        CloseInterstitial = closeAd;

        // The show request goes to the SDK without a HasInterstitial check here.
        switch (AdLocation)
        {
            case AdsManager.TypeOfLocAds.Achievements:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Achievements);
                break;
            case AdsManager.TypeOfLocAds.Default:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
                break;
            case AdsManager.TypeOfLocAds.GameOver:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameOver);
                break;
            case AdsManager.TypeOfLocAds.GameScreen:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameScreen);
                break;
            case AdsManager.TypeOfLocAds.HomeScreen:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.HomeScreen);
                break;
            case AdsManager.TypeOfLocAds.IAPStore:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.IAPStore);
                break;
            case AdsManager.TypeOfLocAds.ItemStore:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.ItemStore);
                break;
            case AdsManager.TypeOfLocAds.LeaderBoard:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.LeaderBoard);
                break;
            case AdsManager.TypeOfLocAds.LevelComplete:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.LevelComplete);
                break;
            case AdsManager.TypeOfLocAds.LevelStart:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.LevelStart);
                break;
            case AdsManager.TypeOfLocAds.MainMenu:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.MainMenu);
                break;
            case AdsManager.TypeOfLocAds.Pause:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Pause);
                break;
            case AdsManager.TypeOfLocAds.Quests:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Quests);
                break;
            case AdsManager.TypeOfLocAds.Quit:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Quit);
                break;
            case AdsManager.TypeOfLocAds.Settings:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Settings);
                break;
            case AdsManager.TypeOfLocAds.Startup:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Startup);
                break;
            case AdsManager.TypeOfLocAds.TurnComplete:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.TurnComplete);
                break;
        }
    }

    /// <summary>
    /// Pending one-shot callbacks for the current interstitial; they are public, so other code can
    /// also set or clear them directly.
    /// </summary>
    public System.Action ClickInterstitial;
    public System.Action CloseInterstitial;
    
    /// <summary>
    /// These subscriptions are to static SDK events, so each must be matched by its removal in
    /// OnDisable, or a disabled component would keep receiving callbacks.
    /// </summary>
    void OnEnable()
    {
        // Listen to all impression-related events
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;
        ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitial;
        ChartboostSDK.Chartboost.didClickInterstitial += didClickInterstitial;
        ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;
        ChartboostSDK.Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
        ChartboostSDK.Chartboost.didDisplayInterstitial += didDisplayInterstitial;
    }
    
    
    /// <summary>
    /// Mirrors OnEnable handler for handler; Unity also calls OnDisable before it destroys an
    /// enabled component, so the static events drop their references then.
    /// </summary>
    void OnDisable()
    {
        // Remove event handlers
        ChartboostSDK.Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        ChartboostSDK.Chartboost.didDismissInterstitial -= didDismissInterstitial;
        ChartboostSDK.Chartboost.didCloseInterstitial -= didCloseInterstitial;
        ChartboostSDK.Chartboost.didClickInterstitial -= didClickInterstitial;
        ChartboostSDK.Chartboost.didCacheInterstitial -= didCacheInterstitial;
        ChartboostSDK.Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
        ChartboostSDK.Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
    }
    
    
    /// <summary>
    /// Only logs; the close callback does not run on a load failure, so it stays pending until a
    /// close event or the next ShowInterstitial.
    /// </summary>
    void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {

        if (Singleton<AdsManager>.Instance.ChartboostDebug == true)
        {
            Debug.Log(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
        }
    }
    
    
    /// <summary>
    /// Only logs; the stored callbacks respond to close and click events alone.
    /// </summary>
    void didDismissInterstitial(ChartboostSDK.CBLocation location)
    {
        if (Singleton<AdsManager>.Instance.ChartboostDebug == true)
        {
            Debug.Log("didDismissInterstitial: " + location);
        }
    }
    
    
    /// <summary>
    /// Runs the close callback and then clears it, so a second close event finds null and only
    /// logs.
    /// </summary>
    void didCloseInterstitial(ChartboostSDK.CBLocation location)
    {
        if (CloseInterstitial != null)
        {
            CloseInterstitial();
            CloseInterstitial = null;
        }

        if (Singleton<AdsManager>.Instance.ChartboostDebug == true)
        {
            Debug.Log("didCloseInterstitial: " + location);
        }
        
    }
    
    
    /// <summary>
    /// Click and close are independent: after a click, the close callback is still pending and runs
    /// when the ad closes. The click callback clears itself after one run.
    /// </summary>
    void didClickInterstitial(ChartboostSDK.CBLocation location)
    {
        if (ClickInterstitial != null)
        {
            ClickInterstitial();
            ClickInterstitial = null;
        }

        if (Singleton<AdsManager>.Instance.ChartboostDebug == true)
        {
            Debug.Log("didClickInterstitial: " + location);
        } 
    }
    
    
    /// <summary>
    /// Only logs; availability is read through HasInterstitial rather than tracked here.
    /// </summary>
    void didCacheInterstitial(ChartboostSDK.CBLocation location)
    {
        if (Singleton<AdsManager>.Instance.ChartboostDebug == true)
        {
            Debug.Log("didCacheInterstitial: " + location);
        }
    }
    
    
    /// <summary>
    /// The return value answers the SDK's display query; returning true lets every interstitial
    /// display at any location, and the location is only logged.
    /// </summary>
    bool shouldDisplayInterstitial(ChartboostSDK.CBLocation location)
    {
        if (Singleton<AdsManager>.Instance.ChartboostDebug == true)
        {
            Debug.Log("shouldDisplayInterstitial: " + location);
        }

        return true;
    }
    
    
    /// <summary>
    /// Only logs; nothing here marks an ad as showing.
    /// </summary>
    void didDisplayInterstitial(ChartboostSDK.CBLocation location)
    {
        if (Singleton<AdsManager>.Instance.ChartboostDebug == true)
        {
            Debug.Log("didDisplayInterstitial: " + location);
        }
    }
}
