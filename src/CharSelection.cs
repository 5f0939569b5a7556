/*
 * Drives the character carousel. Each LateUpdate it reads which thumbnail the centering component
 * holds and swaps the in/out tweens when that changes. It uses the thumbnail's name as a key into
 * GameManager.DicAllChar to pick the Play or Blocked button and to fill the price and name labels.
 * Clicks on thumbnails come in through SendAccion: tapping another thumbnail centers it, and
 * tapping the centered one presses whichever button is showing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharSelection : MonoBehaviour
{
		public UICenterOnChild CheckChild;
		public UILabel PriceLabel;
		public UILocalize CurrentName;
		public ActivateTween PlayButton, BlockedButton;
		/// <summary>
		/// Keyed by transform name; when names repeat, only the first transform found keeps the
		/// key.
		/// </summary>
		public Dictionary<string,Transform> AllChild = new Dictionary<string, Transform> ();

		string CurrentidToCheck;
		GameObject CurrentObject;
		/// <summary>
		/// isFirstTime makes the next frame replay the button tweens even when the available state
		/// has not changed; IsCurrentPlay records whether Play (true) or Blocked (false) is the
		/// button now tweened in.
		/// </summary>
		bool isFirstTime, IsCurrentPlay;

		void Start ()
		{
				isFirstTime = true;
				Transform[] allchild = GetComponentsInChildren<Transform> ();
				foreach (Transform child in allchild) {
						if (!AllChild.ContainsKey (child.name)) {
								AllChild.Add (child.name, child);
						}
				}
		}

		public void BuyCurrentChar ()
		{
				// LateUpdate sets CurrentidToCheck to empty while nothing is centered, so nothing
				// is bought then.
				if (CurrentidToCheck != string.Empty) {

						Singleton<GameManager>.Instance.BuyChar (CurrentidToCheck);
				}
		}

		void LateUpdate ()
		{

				// Skipping while dragging keeps tweens and buttons from flickering as thumbnails
				// pass the center.
				if (Singleton<GUIManager>.Instance.ScrollView.isDragging)
						return;
				if (CheckChild.centeredObject != null) {
						if (CurrentObject != null) {
								if (CurrentObject != CheckChild.centeredObject) {
										Transform[] allchilds = GetComponentsInChildren<Transform> ();
										foreach (Transform child in allchilds) {
												child.GetComponentInChildren<ActivateTween> ().OutTween ();
										}
										CurrentObject = CheckChild.centeredObject;
										// When the selection changes, the new thumbnail tweens in
										// 0.2 s later, after the out tweens have started; on the
										// very first selection it tweens in at once.
										CurrentObject.GetComponentInChildren<ActivateTween> ().Invoke ("InTween", .2f);
								}
						} else {
								Transform[] allchilds = GetComponentsInChildren<Transform> ();
								foreach (Transform child in allchilds) {
										child.GetComponentInChildren<ActivateTween> ().OutTween ();
								}
								CurrentObject = CheckChild.centeredObject;
								CurrentObject.GetComponentInChildren<ActivateTween> ().InTween ();
						}
						CurrentidToCheck = CurrentObject.name;
						// Centered objects with no entry in DicAllChar hide both buttons and stop
						// there for this frame.
						if (!Singleton<GameManager>.Instance.DicAllChar.ContainsKey (CurrentidToCheck)) {
								BlockedButton.gameObject.SetActive (false);
								PlayButton.gameObject.SetActive (false);
								return;
						}
						// Coming back from such an item shows the buttons again and redoes their
						// tweens.
						if (!PlayButton.gameObject.activeSelf) {
								BlockedButton.gameObject.SetActive (true);
								PlayButton.gameObject.SetActive (true);
								isFirstTime = true;
						}
						if (Singleton<GameManager>.Instance.DicAllChar [CurrentidToCheck].isAvailable) {
								// Tweens run only when the state flips or isFirstTime is set, so
								// repeated frames on the same character do not restart them.
								if (!IsCurrentPlay || isFirstTime) {
										BlockedButton.OutTween ();
										PlayButton.InTween ();
										IsCurrentPlay = true;
										isFirstTime = false;
								}
								// Only an available character becomes the current visual; a locked
								// one leaves the earlier choice in place.
								Singleton<GameManager>.Instance.CurrentVisual = CurrentidToCheck;								
						} else {
								if (IsCurrentPlay || isFirstTime) {
										PlayButton.OutTween ();
										BlockedButton.InTween ();
										IsCurrentPlay = false;
										isFirstTime = false;
								}
						}
						// Text and key are written only when they differ, so the localize lookup
						// in RemoteLocalize runs only when the character changes.
						if (PriceLabel.text != Singleton<GameManager>.Instance.DicAllChar [CurrentidToCheck].Price.ToString ()) {
								PriceLabel.text = Singleton<GameManager>.Instance.DicAllChar [CurrentidToCheck].Price.ToString ();
						}
						if (
								CurrentName.key != Singleton<GameManager>.Instance.DicAllChar [CurrentidToCheck].Name) {
								CurrentName.key = Singleton<GameManager>.Instance.DicAllChar [CurrentidToCheck].Name;
								CurrentName.RemoteLocalize ();
						}
				} else {
						CurrentidToCheck = string.Empty;
				}

		}

		public void SendAccion (string NameCheck)
		{
				if (NameCheck != CurrentidToCheck) {
						SetCenterChild (NameCheck);
				} else {
						if (IsCurrentPlay) {
								PlayButton.GetComponent<UIButton> ().SendMessage ("OnClick");
								
						} else {
								BlockedButton.GetComponent<UIButton> ().SendMessage ("OnClick");
						}
				}
		}

		public void SetCenterChild (string centerOn)
		{
				isFirstTime = true;
				CheckChild.Recenter ();
				// Throws KeyNotFoundException if no child transform has that name.
				CheckChild.CenterOn (AllChild [centerOn]);
		}

		public void Unlock (string centerOn)
		{
				isFirstTime = true;
				// Recolors a thumbnail to its available color after a purchase; it does not touch
				// DicAllChar.
				UIScrollSprite spr = AllChild [centerOn].GetComponent<UIScrollSprite> ();
				UI2DSprite actualRef = AllChild [centerOn].GetComponentInChildren<UI2DSprite> ();
				actualRef.color = spr.AvailableColor;

		}


		void OnDisable ()
		{
				// Resetting both buttons to out, with isFirstTime set, makes reopening the screen
				// run the correct tween again.
				isFirstTime = true;
				BlockedButton.ResetToOut ();
				PlayButton.ResetToOut ();

		}


}
