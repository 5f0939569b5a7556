using UnityEngine;
using System;
using System.Collections.Generic;

public class AdsManager : Singleton<AdsManager> {

    /// <summary>
    /// Names mirror Chartboost's CBLocation values; ChartboostFuncs maps each member one to one.
    /// </summary>
    [System.Serializable]
    public enum TypeOfLocAds
    {
        Default,
        Startup,
        HomeScreen,
        MainMenu,
        GameScreen,
        Achievements,
        Quests,
        Pause,
        LevelStart,
        LevelComplete,
        TurnComplete,
        IAPStore,
        ItemStore,
        GameOver,
        LeaderBoard,
        Settings,
        Quit
    }

    public ChartboostFuncs Chartboost;
    public bool ChartboostUse = true;
    public bool ChartboostDebug = false;
    public List<TypeOfLocAds> ChartboostLocationAds = new List<TypeOfLocAds>();

    public UnityAdsFunc UnityAds;
    public bool UnityAdsUse = true;
    public bool UnityAdsDebug = false;
    public string UnityAdsGameidAndroid = string.Empty;
    public string UnityAdsGameidIOS = string.Empty;

    [HideInInspector]
    public string UnityAdsFinalGameid = string.Empty;

    public AdMobFuncs AdMob;
    public bool AdMobUse = true;
    public bool AdMobDebug = false;
    public string AdMobBannerID = string.Empty;
    public string AdMobInterstitialID = string.Empty;
    public  string[] AdMobTestDev;

    public VungleFuncs Vungle;
    public bool VungleUse = true;
    public bool VungleDebug = false;

    public AdColonyFuncs AdColony;
    public bool AdColonyUse = true;
    public bool AdColonyDebug = false;
    public string AdColonyIOS = string.Empty;
    public string AdColonyAndroid = string.Empty;
    public string[] AdColonyAdZonesIOS;
    public string[] AdColonyAdZonesAndroid;

    /// <summary>
    /// The iOS values on an iOS build, else the Android ones.
    /// </summary>
    public string AdColonyID
    {
        get
        {
#if UNITY_IOS
            return AdColonyIOS;
#else
            return AdColonyAndroid;
#endif
        }
    }

    public string[] AdColonyAdZones
    {
        get
        {
#if UNITY_IOS
            return AdColonyAdZonesIOS;
#else
            return AdColonyAdZonesAndroid;
#endif
        }
    }

    /// <summary>
    /// Each enabled network gets its component added at runtime, so inspector references to these
    /// fields are replaced. Vungle is added without an Init call.
    /// </summary>
    void Awake()
    {
        if (AdMobUse == true)
        {
            AdMob = gameObject.AddComponent<AdMobFuncs>();
            AdMob.Init();
        }

        if (ChartboostUse == true)
        {
            Chartboost = gameObject.AddComponent<ChartboostFuncs>();
            Chartboost.Init();
        }

        if (VungleUse == true)
        {
            Vungle = gameObject.AddComponent<VungleFuncs>();
        }

        if (AdColonyUse == true)
        {
            AdColony = gameObject.AddComponent<AdColonyFuncs>();
            AdColony.Init();
        }

        if (UnityAdsUse == true)
        {
#if UNITY_IOS
            UnityAdsFinalGameid = UnityAdsGameidIOS;
#else
            UnityAdsFinalGameid = UnityAdsGameidAndroid;
#endif

            UnityAds = gameObject.AddComponent<UnityAdsFunc>();
            UnityAds.Init();
        }

    }
}
