using UnityEngine;

/// <summary>
/// Clase interna que se comunica con el plugin Everyplay
/// </summary>
public class EveryplayFuncs : MonoBehaviour {

	private bool CanRecord;

	/// <summary>
	/// This handles the ReadyForRecording event and only stores the flag.
	/// </summary>
	public void OnReadyForRecording(bool enabled) {
		CanRecord = enabled;
	}

	// Everyplay can only be initialized at App startup, so in any start function
	// Call at ExtraManager
	public void Init() {
		Everyplay.Initialize();
		Everyplay.ReadyForRecording += OnReadyForRecording;
	}

	public void StartRecording(bool doit) {

		// On unsupported devices this logs and returns, so neither start nor stop is attempted.
		if(!Everyplay.IsRecordingSupported()) {
			Debug.Log("YOU CANT RECORD");
			return;
		}
		Debug.Log("RECORD: " + doit);
		if (doit) {
			Everyplay.StartRecording();
		}
		else {
			Everyplay.StopRecording();
		}
	}

	public bool IsRecording() {
		return Everyplay.IsRecording();
	}

	public void SetMetaData(string key,string val) {
		Everyplay.SetMetadata(key,val);
	}

	public void ShareModRecording() {
		Everyplay.ShowSharingModal();
	}
}
