/*
 * Shows a live game value from GameManager on a UILabel, rewritten every LateUpdate according to
 * MyType. If SetObjectBesides is set, that object is moved along x so it sits just right of the
 * printed text.
 */
using UnityEngine;

public class CustomLabelData : MonoBehaviour
{
		public LabelDatType MyType;
		public GameObject SetObjectBesides;
		UILabel MyLabel;
		// Use this for initialization
		void Awake ()
		{
				MyLabel = GetComponent<UILabel> ();
		}

		// Update is called once per frame
		void LateUpdate ()
		{
				// Without a UILabel on the same object, nothing is done.
				if (MyLabel != null) {
						switch (MyType) {
						case LabelDatType.Accorn:
								MyLabel.text = Singleton<GameManager>.Instance.TempAccorns.ToString ();
								break;
						case LabelDatType.Coin:
								MyLabel.text = Singleton<GameManager>.Instance.TempCoins.ToString ();
								break;
						case LabelDatType.PriceContinues:
								MyLabel.text = Singleton<GameManager>.Instance.CurrentPriceForContinues ().ToString ();
								break;
						case LabelDatType.Mts:
								MyLabel.text = Singleton<GameManager>.Instance.TempScore.ToString ();
								break;
						default:
								break;
						}
						if (SetObjectBesides != null) {
								// Loads this label's font settings into the shared NGUIText state,
								// so the size measured next is this label's.
								MyLabel.UpdateNGUIText ();
								// Example: printed width 100 gives an x offset of 60 from the
								// label's local x; y and z keep the object's own values.
								Vector2 newSize = NGUIText.CalculatePrintedSize (MyLabel.text) * .6f;
								Vector3 setPosition = new Vector3 (MyLabel.transform.localPosition.x + newSize.x, SetObjectBesides.transform.localPosition.y, SetObjectBesides.transform.localPosition.z);
								SetObjectBesides.transform.localPosition = setPosition;
						}
				}
		}
}
