/*
 * Reads and stores the app version at startup to decide whether this is a new install or an
 * update, then attaches the extra service components whose Use flags are on. The rate-us schedule
 * is copied from the serialized list into a dictionary keyed by session count. RateUsManager reads
 * that dictionary and NewVersion in its Start, so both are filled before that component is added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One rate-us trigger: when the saved session counter equals SessionPlaying, RateUsManager waits
/// TimePlaying seconds before asking, and AndGreatherThanThisSession stops the counter from
/// advancing afterwards.
/// </summary>
[System.Serializable]
public class CustomRateUsTime {
	public int SessionPlaying;
	public bool AndGreatherThanThisSession;
	public float TimePlaying;
}

public class ExtraManager : Singleton<ExtraManager> {

	public bool RateUsUse = true;
	public RateUsManager RateUs;
	public string iTunesAppID = string.Empty;
	public bool RateUsCallImmediately = true;
	public List<CustomRateUsTime> TimesToSetRateUs;
	public Dictionary<int,CustomRateUsTime> DicTimesToSetRateUs = new Dictionary<int,CustomRateUsTime>();
	public string RateUsTitle = "Rate Us!";
	public string RateUsDesc = "Do you like it?";


	public bool NewVersion = true;

	public bool NotificationsUse = true;
	public NotificationFuncs Notifications;
	public bool NotificationsDebug = true;

	public bool EveryplayUse = true;
	public EveryplayFuncs Everyplay;
	public bool EveryplayDebug = true;

	public bool DiffusionUse = true;
	public DiffusionFuncs Diffusion;
	public bool DiffusionDebug = true;

	/// <summary>
	/// Configuracion del screenshot: la camara se copia en un renderTexture y en un 2d Texture
	/// </summary>
	public Camera SSCameraToUse;
	public Camera[] SSCamDeact;
	public Camera[] SSCamAct;
	public GameObject[] SSObjDeact;
	public GameObject[] SSObjAct;

	void Awake() {

		NewVersion = false;
		int currVer = 0;
		string version = Application.version;
		// Dots are stripped so "1.2.3" becomes 123; a version that doesn't parse leaves currVer at
		// 0.
		version = version.Replace(".",string.Empty);
		int.TryParse(version,out currVer);
		if(PlayerPrefs.HasKey("VersionApp")) {
			int getVersion = PlayerPrefs.GetInt("VersionApp");
			if(currVer > getVersion) {
				NewVersion = true;
				PlayerPrefs.SetInt("VersionApp",currVer);
			}
		} else {
			NewVersion = true;
			PlayerPrefs.SetInt("VersionApp",currVer);
		}
		PlayerPrefs.Save();

		if(RateUsUse) {
			foreach(var r in TimesToSetRateUs) {
				// Duplicate session counts keep the first entry.
				if(!DicTimesToSetRateUs.ContainsKey(r.SessionPlaying)) {
					DicTimesToSetRateUs.Add(r.SessionPlaying,r);
				}
			}
			RateUs = gameObject.AddComponent<RateUsManager>();
		}
		if(NotificationsUse) {
			Notifications = gameObject.AddComponent<NotificationFuncs>();
		}
		if(EveryplayUse) {
			Everyplay = gameObject.AddComponent<EveryplayFuncs>();
			Everyplay.Init();
		}
		if(DiffusionUse) {
			Diffusion = gameObject.AddComponent<DiffusionFuncs>();
			Diffusion.Init();
		}
	}

}
