using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// This counts sessions in PlayerPrefs and, on the sessions listed in ExtraManager, allows the rate
/// prompt after a delay.
/// </summary>
public class RateUsManager : MonoBehaviour {


	#region FUNCS

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a disabled manager from receiving
	/// dialog clicks.
	/// </summary>
	void OnEnable() {
       // Listen to an event that gets fired when a dialog button is clicked
       EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
    }
    void OnDisable() {
        // Remove all event handlers
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
    }

    #endregion

	public System.Action SendRateUsCallBack;
	private System.Action ButtonRateClick;
	private System.Action ButtonRateCancel;
	private string RateButtonOK;
	private string RateButtonCancel;
	private int CurrentTimeForRateUs;
	private int NeverRemind;
	private int StayOnThisSession;
	private bool sendRateAlert = false;

	private bool CanRate = false;

	void Start() {
		
		// Each counter is read if stored; otherwise its zero default is stored.
		if(PlayerPrefs.HasKey("RateUsCounter_012234")) {
			CurrentTimeForRateUs = PlayerPrefs.GetInt("RateUsCounter_012234");
		} else {
			PlayerPrefs.SetInt("RateUsCounter_012234",CurrentTimeForRateUs);
		}

		if(PlayerPrefs.HasKey("RateUsCounter_NeverRemind")) {
			NeverRemind = PlayerPrefs.GetInt("RateUsCounter_NeverRemind");
		} else {
			PlayerPrefs.SetInt("RateUsCounter_NeverRemind",NeverRemind);
		}

		if(PlayerPrefs.HasKey("RateUsCounter_Stay")) {
			StayOnThisSession = PlayerPrefs.GetInt("RateUsCounter_Stay");
		} else {
			PlayerPrefs.SetInt("RateUsCounter_Stay",StayOnThisSession);
		}

		// A new app version restarts counting from zero and allows asking again, even after
		// DontAskAgain.
		if(Singleton<ExtraManager>.Instance.NewVersion) {
			CurrentTimeForRateUs = 0;
			NeverRemind = 0;
			StayOnThisSession = 0;
			PlayerPrefs.SetInt("RateUsCounter_012234",CurrentTimeForRateUs);
			PlayerPrefs.SetInt("RateUsCounter_NeverRemind",NeverRemind);
			PlayerPrefs.SetInt("RateUsCounter_Stay",StayOnThisSession);
		}

		CanRate = false;

		// While StayOnThisSession is 1 the counter stops advancing, so the same trigger fires
		// every later session. With a repeating trigger at 3, sessions 3, 4 and 5 all count as 3.
		if(StayOnThisSession == 0) {
			CurrentTimeForRateUs ++;
		}

		PlayerPrefs.SetInt("RateUsCounter_012234",CurrentTimeForRateUs);
		if(Singleton<ExtraManager>.Instance.DicTimesToSetRateUs.ContainsKey(CurrentTimeForRateUs)) {
			if(Singleton<ExtraManager>.Instance.DicTimesToSetRateUs[CurrentTimeForRateUs].AndGreatherThanThisSession) {
				StayOnThisSession = 1;
				PlayerPrefs.SetInt("RateUsCounter_Stay",StayOnThisSession);
			}
			// TimePlaying is the delay in seconds before the prompt is allowed.
			Invoke("InvokedRateUs",Singleton<ExtraManager>.Instance.DicTimesToSetRateUs[CurrentTimeForRateUs].TimePlaying);
		}
		PlayerPrefs.Save();
	}

	private void InvokedRateUs() {
		CanRate = true;

		// With no callback, the default window opens only if RateUsCallImmediately is set. With a
		// callback, only the callback runs.
		if(SendRateUsCallBack == null && Singleton<ExtraManager>.Instance.RateUsCallImmediately) {
			DefaultWindowRateUs(Singleton<ExtraManager>.Instance.RateUsTitle,Singleton<ExtraManager>.Instance.RateUsDesc);
		} else if(SendRateUsCallBack != null) {
			SendRateUsCallBack();
		}
	}

	/// <summary>
	/// Sets the rateUs Method to your keeping. No need to call rateus at this time
	/// you will receive en callBack WithOut you call it.
	/// </summary>
	/// <param name="RateUsCallBack">Rate us call back.</param>
	public void SetRateUs(System.Action RateUsCallBack) {
		SendRateUsCallBack = RateUsCallBack;
	}

	/// <summary>
	/// Calls rateus at this time
	/// </summary>
	public void RateUs() {
		EtceteraAndroid.openReviewPageInPlayStore(false);
	}

	/// <summary>
	/// This method is used to set again the Rate User Window
	/// </summary>
	public void RemindMeLater() {
		// Only the session counter is reset; StayOnThisSession keeps its value.
		CurrentTimeForRateUs = 0;
		PlayerPrefs.SetInt("RateUsCounter_012234",CurrentTimeForRateUs);
		PlayerPrefs.Save();
	}

	public void DontAskAgain() {
		NeverRemind = 1;
		PlayerPrefs.SetInt("RateUsCounter_NeverRemind",NeverRemind);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Draws the default window rate us.
	/// </summary>
	public void DefaultWindowRateUs(string title,string message) {
		if(CanShowRateUs()) {
			EtceteraAndroid.askForReviewNow(title,message,false);
		}
	}

	/// <summary>
	/// Draw a Custom RateUs Alert You must determine both response
	/// </summary>
	public void CustomltWindowRateUs(string title,string message,string OkButton,string CancelButton,System.Action DidRate = null,System.Action DidNotRate = null) {
		// Nothing shows before this session's delay has passed or after DontAskAgain.
		if(CanShowRateUs()) {
			RateButtonOK = OkButton;
			RateButtonCancel = CancelButton;
			List<string> buttons = new List<string>();
			buttons.Add(RateButtonOK);
			buttons.Add(RateButtonCancel);
			ButtonRateClick = DidRate;
			ButtonRateCancel = DidNotRate;
			// This flag ties the next button click to this alert. Clicks are ignored while it is
			// false.
			sendRateAlert = true;
			EtceteraAndroid.showAlert(title, message,RateButtonOK,RateButtonCancel);
		}
	}

	/// <summary>
	/// Can draw the rate alert
	/// </summary>
	public bool CanShowRateUs() {
		if(NeverRemind == 1 || !CanRate) {
			return false;
		}
		return true;
	}

	private void alertButtonClickedEvent( string buttonClicked ) {
		if(sendRateAlert) {
			// Buttons are matched by label, so OK and Cancel need different texts. Rating also
			// stops all further prompts.
			if(buttonClicked == RateButtonOK) {
				if(ButtonRateClick != null) {
					ButtonRateClick();
				}
				RateUs();
				sendRateAlert = false;
				DontAskAgain();
			} else if(buttonClicked == RateButtonCancel) {
				if(ButtonRateCancel != null) {
					ButtonRateCancel();
				}
				sendRateAlert = false;
			}
		}
	}
}
