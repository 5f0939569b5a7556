/*
 * Queues short on-screen messages and lays them out on a fixed set of prepared rows. Callers add
 * CustomShowData with SetNewMessage; ActiveLines then sorts by Importance, fills the rows, and
 * records in CurrentLines which row shows which ID. The ID-based methods later change that row's
 * button or text through CurrentLines. Start must run SetDicLabel on every line before
 * ActiveLines, or the label lookups find nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class CustomUILabel
{
		public string IDLabel;
		public UILabel Label;
}

[System.Serializable]
public class CustomShowData
{
		public string ID;
		public int Importance;
		public bool ButtonAvailable;
		public UIButton ButtonToCheck;
		public string CustomLabelID;
		public string TextToChange;
		public bool ChangeButtonName;
		public string NewButtonName;

		/// <summary>
		/// Copies every field except ChangeButtonName and NewButtonName; SetNewMessage sets those
		/// two itself.
		/// </summary>
		public void SetTo (CustomShowData dataNew)
		{
				ID = dataNew.ID;
				Importance = dataNew.Importance;
				ButtonAvailable = dataNew.ButtonAvailable;
				ButtonToCheck = dataNew.ButtonToCheck;
				CustomLabelID = dataNew.CustomLabelID;
				TextToChange = dataNew.TextToChange;
		}
}

[System.Serializable]
public class LineShow
{
		public GameObject ParentObject;
		public List<ActivateTween> TweensToAct;
		public List<CustomUILabel> LabelToSet;
		/// <summary>
		/// Counts of shown messages for which this row may be used; the row is shown only if the
		/// count from ActiveLines is listed here.
		/// </summary>
		public List<int> ShowWhenActive = new List<int> ();
		public Transform CenterButton;				
		public UIButton CurrentButton;
		public UILabel CurrentLabel;
		public Dictionary<string,CustomUILabel> DicLabelToSet = new Dictionary<string, CustomUILabel> ();

		public void ResetLabels ()
		{
				foreach (CustomUILabel label in LabelToSet) {
						label.Label.text = string.Empty;
				}
		}

		public void SetDicLabel ()
		{
				foreach (CustomUILabel label in LabelToSet) {
						// Dictionary.Add throws if two labels in one row share an IDLabel.
						DicLabelToSet.Add (label.IDLabel, label);
				}
		}
}

public class MessageScreen : Singleton<MessageScreen>
{
		public Dictionary<string,CustomShowData> DicDataToShow = new Dictionary<string, CustomShowData> ();
		public List<CustomShowData> DataToShow = new List<CustomShowData> ();
		public List<LineShow> Lines = new List<LineShow> ();
		//Finally what is on each line
		Dictionary<string,LineShow> CurrentLines = new Dictionary<string, LineShow> ();

		void Start ()
		{
				foreach (LineShow line in Lines) {
						line.SetDicLabel ();
				}
		}

		public void SetNewMessage (string CustomID, CustomShowData AddThis, bool ChangeButtonName = false, string newButtonName = "")
		{
				
				// A repeated ID is ignored until ActiveLines clears the queue; the custom ID
				// replaces the ID copied from AddThis.
				if (!DicDataToShow.ContainsKey (CustomID)) {
						CustomShowData newData = new CustomShowData ();
						newData.SetTo (AddThis);
						newData.ChangeButtonName = ChangeButtonName;
						newData.NewButtonName = newButtonName;
						newData.ID = CustomID;
						DicDataToShow.Add (newData.ID, AddThis);
						DataToShow.Add (newData);
				}
		}

		public void SetNewMessage (CustomShowData AddThis, bool ChangeButtonName = false, string newButtonName = "")
		{
				if (!DicDataToShow.ContainsKey (AddThis.ID)) {
						CustomShowData newData = new CustomShowData ();
						newData.SetTo (AddThis);
						newData.ChangeButtonName = ChangeButtonName;
						newData.NewButtonName = newButtonName;
						DicDataToShow.Add (newData.ID, AddThis);
						DataToShow.Add (newData);
				}
		}

		public void SetButtonAv (string idData, bool doit)
		{
				if (CurrentLines.ContainsKey (idData)) {
						if (CurrentLines [idData].CurrentButton != null) {
								CurrentLines [idData].CurrentButton.isEnabled = doit;
						}
				}
		}

		public void DestroyButton (string idData)
		{
				if (CurrentLines.ContainsKey (idData)) {
						if (CurrentLines [idData].CurrentButton != null) {
								Destroy (CurrentLines [idData].CurrentButton.gameObject);
						}
				}
		}

		public void SetNewtext (string idData, string newText)
		{
				if (CurrentLines.ContainsKey (idData)) {
						CurrentLines [idData].CurrentLabel.text = newText;
				}
		}

		public void SetNewtextInID (string idData, string CustomLabelID, string newText)
		{
				if (CurrentLines.ContainsKey (idData)) {
						if (CurrentLines [idData].DicLabelToSet.ContainsKey (CustomLabelID)) {
								ActivateTween labelTween = CurrentLines [idData].DicLabelToSet [CustomLabelID].Label.GetComponent<ActivateTween> ();
								if (labelTween != null) {
										labelTween.InTween ();
								}
								CurrentLines [idData].DicLabelToSet [CustomLabelID].Label.text = newText;
								// Makes this label the target of later SetNewtext calls for the
								// same ID.
								CurrentLines [idData].CurrentLabel = CurrentLines [idData].DicLabelToSet [CustomLabelID].Label;
						}
				}
		}

		public void DeactiveTexts (string idData)
		{
				if (CurrentLines.ContainsKey (idData)) {
						CurrentLines [idData].ResetLabels ();
				}
		}

		public void ActiveLines ()
		{
				// Example: 2 rows and importances 5, 9, 1 sort to 9, 5, 1 and are trimmed to 9, 5,
				// so topCheck is 2.
				DataToShow = DataToShow.OrderByDescending (o => o.Importance).ToList ();
				CurrentLines = new Dictionary<string, LineShow> ();
				while (DataToShow.Count > Lines.Count) {
						DataToShow.RemoveAt (DataToShow.Count - 1);
				}
				int topCheck = DataToShow.Count;
				foreach (LineShow line in Lines) {
						// Only the first child under CenterButton, the button made by an earlier
						// run, is removed before the row is hidden.
						if (line.CenterButton.childCount > 0) {
								GameObject destroyChild = line.CenterButton.GetChild (0).gameObject;
								if (destroyChild != null) {
										Destroy (destroyChild);
								}
						}
						line.ParentObject.SetActive (false);
						if (DataToShow.Count > 0) {
								CustomShowData currentData = DataToShow [0];
								// A matching row takes the most important message left; with
								// topCheck 2, a row listing only 1 stays hidden and skips nothing.
								if (line.ShowWhenActive.Contains (topCheck)) {
										line.ResetLabels ();
										line.ParentObject.SetActive (true);
										foreach (ActivateTween act in line.TweensToAct) {
												act.InTween ();
										}
										if (currentData.ButtonToCheck != null) {
												// The template button is cloned, so the data's own
												// ButtonToCheck object is left in place.
												GameObject newButton = (GameObject)Instantiate (currentData.ButtonToCheck.gameObject);
												newButton.transform.parent = line.CenterButton.transform;
												newButton.transform.localPosition = Vector3.zero;
												newButton.transform.localScale = Vector3.one;
												if (currentData.ChangeButtonName) {
														newButton.name = currentData.NewButtonName;
												}
												UIButton myUIButton = newButton.GetComponent<UIButton> ();
												line.CurrentButton = myUIButton;
												line.CurrentButton.isEnabled = currentData.ButtonAvailable;
										}
										if (line.DicLabelToSet.ContainsKey (currentData.CustomLabelID)) {
												line.DicLabelToSet [currentData.CustomLabelID].Label.text = currentData.TextToChange;
												line.CurrentLabel = line.DicLabelToSet [currentData.CustomLabelID].Label;
										}
										CurrentLines.Add (currentData.ID, line);


										DataToShow.Remove (currentData);

								}
						}
				}
				// Both queues are cleared, so each message is shown by at most one ActiveLines
				// call.
				DicDataToShow = new Dictionary<string, CustomShowData> ();
				DataToShow = new List<CustomShowData> ();
		}

}
