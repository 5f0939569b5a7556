/*
 * Connects button clicks to GUIManager's action history. GUIButton either pushes its GUIActions or
 * goes back one step. A GUIActions is a list of GUISingleAction entries, and each entry sends one
 * message to a list of GameObjects.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIButton : MonoBehaviour
{
		public bool BackButton;
		public GUIActions MyGUIAction;

		public void SetAction ()
		{
				if (BackButton) {
						Singleton<GUIManager>.Instance.SetPastAction ();
				} else {
						Singleton<GUIManager>.Instance.SetCurrentAction (MyGUIAction);
				}
		}
}

[System.Serializable]
public class GUISingleAction
{
		public string MessageToSetAction;
		public List<GameObject> MyGUIObjects;

		public void SendMessageToActors ()
		{
				foreach (GameObject actor in MyGUIObjects) {
						if (actor != null) {
								// "Active" and "Deactive" are handled directly as SetActive; any
								// other string is a method name sent to the actor, and actors
								// without that method are ignored. Null actors are skipped.
								if (MessageToSetAction == "Active") {
										actor.SetActive (true);
								} else if (MessageToSetAction == "Deactive") {
										actor.SetActive (false);
								} else {
										actor.SendMessage (MessageToSetAction, SendMessageOptions.DontRequireReceiver);
								}
						}
				}
		}
}

[System.Serializable]
public class GUIActions
{
		public List<GUISingleAction> MyGUIObjects;

		public void SendAction ()
		{
				foreach (GUISingleAction actor in MyGUIObjects) {
						actor.SendMessageToActors ();
				}
		}
}
