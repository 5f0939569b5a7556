using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clase interna que se comunica con el plugin de notificaciones
/// </summary>
public class NotificationFuncs : MonoBehaviour {

	/// <summary>
	/// These are the ids returned by the scheduler, kept so the notifications can be cancelled.
	/// </summary>
	public List<int> AllNotifications = new List<int>();

	public void RegisterNotifications() {
	}

	/// <summary>
	/// Sets the notification. Not neccesary fill all
	/// </summary>
	/// <param name="Action">Action.</param>
	/// <param name="Body">Body.</param>
	/// <param name="SecondsFromNow">Seconds from now.</param>
	/// <param name="BadageNumber">Badage number.</param>
	/// <param name="Title">Title.</param>
	/// <param name="TickerText">Ticker text.</param>
	public void SetNotification(string Action,string Body,double SecondsFromNow,int BadageNumber,string Title = "",string TickerText = "") {
		// The seconds are truncated, so 90.9 becomes 90.
		long forAndroid = (long)SecondsFromNow;
		AllNotifications.Add(EtceteraAndroid.scheduleNotification(forAndroid,Title,Body,TickerText,string.Empty));
	}

	/// <summary>
	/// Sends the notification
	/// </summary>
	/// <param name="Action">Action.</param>
	/// <param name="Body">Body.</param>
	/// <param name="SecondsFromNow">Seconds from now.</param>
	/// <param name="BadageNumber">Badage number.</param>
	/// <param name="Title">Title.</param>
	/// <param name="TickerText">Ticker text.</param>
	public void SendNotification(string Action,string Body,double SecondsFromNow,int BadageNumber,string Title = "",string TickerText = "") {
		// This schedules and records the id exactly as SetNotification does.
		long forAndroid = (long)SecondsFromNow;
		AllNotifications.Add(EtceteraAndroid.scheduleNotification(forAndroid,Title,Body,TickerText,string.Empty));
	}
	
	void Start() {
    }

	
	void OnApplicationFocus(bool focus) {
		if(!focus) {
		} else {
			// When the app regains focus, every notification in this list is cancelled and the
			// list cleared, so pending ones do not fire once the player is back.
			foreach(var num in AllNotifications) {
				EtceteraAndroid.cancelNotification(num);
			}
			AllNotifications.Clear();
		}
    }

}
