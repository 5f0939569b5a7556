/*
 * Gives AdsManager an AdMob component with banner and interstitial methods; every body is empty,
 * so each call returns without effect.
 */
using UnityEngine;

public class AdMobFuncs : MonoBehaviour
{
    public void Init()
    {

    }

    public void CreateBanner(int type = 100, int placement = 100)
    {

    }

    public void HideBanner(bool doit = false)
    {

    }

    public void RefreshBanner()
    {

    }

    public void DestroyBanner()
    {

    }

    public void RequestInterstitial()
    {

    }

    public void ShowInterstitial()
    {

    }
}
