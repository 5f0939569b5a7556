/*
 * Counts down the resume timer shown in GUIManager.SetTimer, then calls GameManager.ReturnToPlay.
 * Each step waits one second of unscaled time, so the count runs while the game is paused.
 */
using UnityEngine;
using System.Collections;

public class TimerReturnGame : MonoBehaviour
{
		public string LocalizeGo;

		int CurrentTimerTime;
		public int TotalTimerTime = 3;

		public void StartTimer ()
		{
				CurrentTimerTime = TotalTimerTime;
				Singleton<GUIManager>.Instance.SetTimer.text = CurrentTimerTime.ToString ();
				// Example with TotalTimerTime 3: the display shows 3, then 2, 1 and the LocalizeGo
				// text a second apart, and ReturnToPlay runs one second later.
				InvokeRealTime ("CheckInvoker", 1f);
		}

		void CheckInvoker ()
		{
				if (CurrentTimerTime == 0) {
						Singleton<GameManager>.Instance.ReturnToPlay ();
				} else {
						CurrentTimerTime--;
						if (CurrentTimerTime != 0) {
								Singleton<GUIManager>.Instance.SetTimer.text = CurrentTimerTime.ToString ();
						} else {
								Singleton<GUIManager>.Instance.SetTimer.text = Localization.Get (LocalizeGo);
						}
						InvokeRealTime ("CheckInvoker", 1f);
				}	
		}

		public void InvokeRealTime (string functionName, float delay)
		{
				StartCoroutine (InvokeRealTimeHelper (functionName, delay));
		}
	 
		IEnumerator InvokeRealTimeHelper (string functionName, float delay)
		{
				float timeElapsed = 0f;
				while (timeElapsed < delay) {
						// Unscaled delta time keeps the wait going while Time.timeScale is 0.
						timeElapsed += Time.unscaledDeltaTime; 
						yield return null;
				}
				// SendMessage calls the method by name on this GameObject's components.
				SendMessage (functionName);
		}
}
