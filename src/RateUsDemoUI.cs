/*
 * Demo that registers a rate-us callback and shows its label change when the scheduled moment
 * arrives.
 */
using UnityEngine;

public class RateUsDemoUI : Prime31.MonoBehaviourGUI
{
	private string TimeToRateUs = "NO TIME TO RATE US";

	void RateUsNow() {
		TimeToRateUs = "ITS TIME TO SHOW YOUR LOVE";
	}

	void Awake() {
		// With a callback set, the scheduled trigger calls it instead of opening the default
		// window.
		Singleton<ExtraManager>.Instance.RateUs.SetRateUs(RateUsNow);
	}

    void OnGUI()
    {
		beginColumn();
		if( GUILayout.Button( "Call RateUs default" ) ) {
			Singleton<ExtraManager>.Instance.RateUs.DefaultWindowRateUs("RATE US!","PLEASE WE NEED THIS");
		}
		if( GUILayout.Button( "Call RateUs Button" ) ) {
			Singleton<ExtraManager>.Instance.RateUs.RateUs();
		}
		GUILayout.Label(TimeToRateUs);
		endColumn();
    }

}
