/*
 * Draws one button that shows a Chartboost interstitial at the Default location, without
 * callbacks.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostUIDemo : Prime31.MonoBehaviourGUI
{
    void OnGUI()
    {
        beginColumn();

        if (GUILayout.Button("Show Interstitial"))
            Singleton<AdsManager>.Instance.Chartboost.ShowInterstitial(AdsManager.TypeOfLocAds.Default);

        endColumn();
    }
}
