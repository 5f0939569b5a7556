/*
 * Wraps the Facebook SDK for app events: Init starts the SDK and reports app activation, and the
 * logging methods forward custom events and purchases. Its callbacks only log, and only when
 * AnalyticsManager's FacebookDebug is set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clase interna que se comunica con el plugin de Facebook
/// </summary>
public class FacebookAnalyticsFuncs : MonoBehaviour {

	public void Init() {
		FB.Init(OnInitComplete, OnHideUnity);
		FB.ActivateApp();
	}

	public void AnalyticsCustomEven(string evenType,float valueToSum,Dictionary<string,object> dimensions) {
		FB.AppEvents.LogEvent(evenType,valueToSum,dimensions);
	}

	public void AnalyticsRegisterPurchase(string ItemName,float PriceAmount,string Currency = "USD") {
		
		// A purchase counts as first when the saved flag is missing or 0; that case tags the event
		// FirstPurchase and sets the flag to 1, so later purchases are tagged ItemBought.
		if(PlayerPrefs.HasKey("FB_First_Purchase_Analytics")) {
			if(PlayerPrefs.GetInt("FB_First_Purchase_Analytics") == 0) {
				PlayerPrefs.SetInt("FB_First_Purchase_Analytics",1);
				Dictionary<string,object> dimensions = new Dictionary<string,object>{{"FirstPurchase",ItemName}};
				FB.AppEvents.LogPurchase(PriceAmount,Currency,dimensions);
			} else {
				Dictionary<string,object> dimensions = new Dictionary<string,object>{{"ItemBought",ItemName}};
				FB.AppEvents.LogPurchase(PriceAmount,Currency,dimensions);
			}
		} else {
			PlayerPrefs.SetInt("FB_First_Purchase_Analytics",1);
			Dictionary<string,object> dimensions = new Dictionary<string,object>{{"FirstPurchase",ItemName}};
			FB.AppEvents.LogPurchase(PriceAmount,Currency,dimensions);
		}
		PlayerPrefs.Save();
	}
	
	private void OnInitComplete()
	{
		if(Singleton<AnalyticsManager>.Instance.FacebookDebug) {
			Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		}
	}

	/// <summary>
	/// Receives whether the game is shown when the SDK hides or restores Unity.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		if(Singleton<AnalyticsManager>.Instance.FacebookDebug) {
			Debug.Log("Is game showing? " + isGameShown);
		}
	}

}
