/*
 * Central UI hub that holds references to screens, labels and the character grid. AllActions is a
 * history stack of GUIActions: SetCurrentAction pushes and runs one, and SetPastAction pops the
 * top and replays the one below. It also builds the character thumbnails and runs a timed
 * show-and-hide tween for entering a world.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIManager : Singleton<GUIManager>
{
		public GUIActions InitGUIAction, InitGUIActionOneWorld;
		public UIButton[] ButtonRecord;
		public GUIActions TimerGUIAction;
		public UILabel SetTimer;
		public GameObject WinLoseScreen;
		public GUIActions ContinueGUIAction, WinLoseGUIAction, WinLoseRecordGUIAction;
		public List<GUIActions> AllActions;
		public List<UILabel> ScoreLabels, CoinsLabels, AcornsLabels, ContinuesPrice;
		public UILabel NewDistanceLabel;
		public GameObject ThumbViewPrefab;
		public UIGrid CharView;
		public UIScrollView ScrollView;
		public CharSelection CharSelector;
		public ChangeLanguage LanguageManager;
		public ActivateTween TweenForEnterWorld;
		public UILocalize EnterWorldLocalize;
		public GameObject StartPlaying;
		public float WaitForReturnEnterWorld = .5f;

		public GUIActions CharSelectAction;

		public void SetRecord (bool doit)
		{
				foreach (UIButton but in ButtonRecord) {					
						but.ForceEnable (doit);
						// GetComponents also returns but itself, so it gets ForceEnable twice;
						// this also covers extra UIButton components on the same object.
						UIButton[] extraButton = but.GetComponents <UIButton> ();
						foreach (UIButton val in extraButton) {
								val.ForceEnable (doit);
						}
				}
		}

		public void InstantThumbs ()
		{
				foreach (CustomChar newchar in Singleton<GameManager>.Instance.AllChar) {
						GameObject bufferObject = (GameObject)Instantiate (ThumbViewPrefab);
						// Naming each thumbnail by character ID is what CharSelection relies on to
						// look the character up in DicAllChar.
						bufferObject.name = newchar.ID;
						bufferObject.transform.parent = CharView.transform;
						bufferObject.transform.localPosition = Vector3.zero;
						UIScrollSprite fromgrid = bufferObject.GetComponent<UIScrollSprite> ();
						UI2DSprite actualRef = bufferObject.GetComponentInChildren<UI2DSprite> ();
						actualRef.sprite2D = newchar.RefSprite;
						actualRef.MakePixelPerfect ();
						// Gift characters use the available color even when they are not owned.
						if (newchar.isAvailable || newchar.isGift) {
								actualRef.color = fromgrid.AvailableColor;
						} else {
								actualRef.color = fromgrid.NotAvailableColor;
						}
				}
				// Reposition runs once, after every thumbnail is parented, so the grid lays them
				// out together.
				CharView.Reposition ();
		}

		public void IsNewDistance (bool isNew)
		{
				if (isNew) {
						NewDistanceLabel.gameObject.SetActive (true);					
				} else {
						NewDistanceLabel.gameObject.SetActive (false);
				}
		}

		public void SetPastAction ()
		{
				// The bottom entry is never popped. Example: [Init, Shop] becomes [Init] and Init
				// is replayed; [Init] alone stays unchanged.
				if (AllActions.Count > 1) {
						AllActions.RemoveAt (AllActions.Count - 1);
						AllActions [AllActions.Count - 1].SendAction ();
				}
		}

		public void SetCurrentAction (GUIActions ActionToActive)
		{
				AllActions.Add (ActionToActive);
				// After the Add the count is at least 1, so the pushed action always runs.
				if (AllActions.Count > 0) {
						AllActions [AllActions.Count - 1].SendAction ();
				}
		}

		public void ShowCurrentWorld ()
		{
				EnterWorldLocalize.RemoteLocalize ();
				TweenForEnterWorld.InTween ();
				// Invoke uses scaled time, so with Time.timeScale at 0 the tween-out does not
				// fire.
				Invoke ("ReturnCurrentWorld", WaitForReturnEnterWorld);
		}

		void ReturnCurrentWorld ()
		{
				TweenForEnterWorld.OutTween ();
		}
}
