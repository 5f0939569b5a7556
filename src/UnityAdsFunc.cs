/*
 * Shows Unity Ads and routes the result to callbacks supplied per call. Init initializes the SDK
 * with the game id from AdsManager, ShowAd stores the callbacks and shows the zone when it is
 * ready, and CallBackAds runs the one matching the result.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Clase interna que se comunica con el plugin UnityAds
/// </summary>
public class UnityAdsFunc : MonoBehaviour {

	/// <summary>
	/// Each ShowAd call replaces these, so only the latest request's callbacks run.
	/// </summary>
	private Action UnityAdsSucced;
	private Action UnityAdsSkipped;
	private Action UnityAdsFailed;

	public void Init() {
		if( Advertisement.isSupported ) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize(Singleton<AdsManager>.Instance.UnityAdsFinalGameid, false);
		} else if(Singleton<AdsManager>.Instance.UnityAdsDebug) {
			Debug.Log("Platform not supported");
		}
	}

	public void ShowAd(Action Succed = null,Action Skipped = null,Action Failed = null,bool pauseUnity = true,string zoneToShow = null) {
		UnityAdsSucced = Succed;
		UnityAdsSkipped = Skipped;
		UnityAdsFailed = Failed;
		// A null or empty zone falls back to "defaultZone"; IsAdReady uses the same rule.
		if(zoneToShow == null || zoneToShow == string.Empty) {
			zoneToShow = "defaultZone";
		}
		var options = new ShowOptions{resultCallback = CallBackAds,pause = pauseUnity};
		// When the zone isn't ready nothing is shown and no callback runs.
		if(Advertisement.isReady(zoneToShow)) {
			Advertisement.Show(zoneToShow, options);
		}
	}

	public bool IsAdReady(string zoneToShow = null) {
		if(zoneToShow == null || zoneToShow == string.Empty) {
			zoneToShow = "defaultZone";
		}
		return Advertisement.isReady(zoneToShow);
	}

	/// <summary>
	/// Debug logging here depends on AdsManager's UnityAdsDebug flag.
	/// </summary>
	private void CallBackAds(ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			if(Singleton<AdsManager>.Instance.UnityAdsDebug) {
				Debug.Log("UnityAd Finished");
			}
			if(UnityAdsSucced != null) {
				UnityAdsSucced();
			}
			break;
		case ShowResult.Skipped:
			if(Singleton<AdsManager>.Instance.UnityAdsDebug) {
				Debug.Log("UnityAd Skipped");
			}
			if(UnityAdsSkipped != null) {
				UnityAdsSkipped();
			}
			break;
		case ShowResult.Failed:
			if(Singleton<AdsManager>.Instance.UnityAdsDebug) {
				Debug.Log("UnityAd Failed");
			}
			if(UnityAdsFailed != null) {
				UnityAdsFailed();
			}
			break;
		}
	}
}
