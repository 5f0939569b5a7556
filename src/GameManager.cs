using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RoadCrossing;

/// <summary>
/// The game's start and flow: loads the saved economy and characters, shows the menu, starts a run
/// on Play, handles the player's death (continue or game over) and pays for characters. Coins,
/// acorns, the chosen character and each character's availability are kept in PlayerPrefs.
/// </summary>
public class GameManager : Singleton<GameManager>
{
		public List<CustomChar> AllChar = new List<CustomChar> ();
		public Dictionary<string,CustomChar> DicAllChar = new Dictionary<string, CustomChar> ();
		public string CurrentVisual;
		public int TempCoins, TempAccorns, TempScore;
		public int PriceForContinues = 10;
		public GameObject CurrentRunner;
		public float XFinalPixelUnit, YFinalPixelUnit;

		int ContinuesUsed;
		GameObject CurrentLook;

		// Runs first of the scene's Starts, so CharSelection finds the thumbnails in its own Start.
		IEnumerator Start ()
		{
				TempCoins = PlayerPrefs.GetInt ("TempCoins");
				TempAccorns = PlayerPrefs.GetInt ("TempAccorns");
				LoadChars ();
				if (PlayerPrefs.HasKey ("CurrentVisual")) {
						CurrentVisual = PlayerPrefs.GetString ("CurrentVisual");
				}
				Singleton<GUIManager>.Instance.InstantThumbs ();
				// The menu waits one frame, so the other scripts have filled their tables in their
				// own Start.
				yield return null;
				if (Singleton<TilingParallxing>.Instance.AllParalaxStacks.Count == 1) {
						Singleton<GUIManager>.Instance.SetCurrentAction (Singleton<GUIManager>.Instance.InitGUIActionOneWorld);
				} else {
						Singleton<GUIManager>.Instance.SetCurrentAction (Singleton<GUIManager>.Instance.InitGUIAction);
				}
				ShowMenuMessages ();
				Singleton<TilingParallxing>.Instance.InitFirstView (Singleton<TilingParallxing>.Instance.AllParalaxStacks [0].ID, string.Empty);
		}

		// Each character's availability is saved by ID; the inspector value is the first-run default.
		void LoadChars ()
		{
				DicAllChar = new Dictionary<string, CustomChar> ();
				foreach (CustomChar newchar in AllChar) {
						if (PlayerPrefs.HasKey ("Char_" + newchar.ID)) {
								newchar.checkAv = PlayerPrefs.GetInt ("Char_" + newchar.ID);
						}
						DicAllChar [newchar.ID] = newchar;
				}
		}

		void ShowMenuMessages ()
		{
				Singleton<MissionManager>.Instance.GenerateRandomMission ();
				Singleton<ConstantMessages>.Instance.SetMyCurrentMessage ();
				Singleton<MessageScreen>.Instance.ActiveLines ();
		}

		void SaveEconomy ()
		{
				PlayerPrefs.SetInt ("TempCoins", TempCoins);
				PlayerPrefs.SetInt ("TempAccorns", TempAccorns);
				PlayerPrefs.Save ();
		}

		RCGGameController Runner {
				get { return CurrentRunner.GetComponent<RCGGameController> (); }
		}

		public void Play ()
		{
				TempScore = 0;
				ContinuesUsed = 0;
				Runner.score = 0;
				Runner.InitGame ();
				// The chosen character's model becomes the player's look.
				if (CurrentLook != null) {
						Destroy (CurrentLook);
				}
				// The chosen character is kept for the next start.
				PlayerPrefs.SetString ("CurrentVisual", CurrentVisual);
				PlayerPrefs.Save ();
				if (DicAllChar.ContainsKey (CurrentVisual) && DicAllChar [CurrentVisual].RefObject != null) {
						CurrentLook = (GameObject)Instantiate (DicAllChar [CurrentVisual].RefObject);
						CurrentLook.transform.parent = Runner.currentPlayer;
						CurrentLook.transform.localPosition = Vector3.zero;
						CurrentLook.transform.localScale = DicAllChar [CurrentVisual].InitSize;
				}
				Singleton<GUIManager>.Instance.StartPlaying.SetActive (true);
				if (Singleton<ExtraManager>.Instance.EveryplayUse) {
						Singleton<ExtraManager>.Instance.Everyplay.StartRecording (true);
				}
				Runner.CanRun = true;
				Singleton<GUIManager>.Instance.ShowCurrentWorld ();
				Singleton<TilingParallxing>.Instance.StartCreating (true);
				Singleton<ParallaxLogic>.Instance.CanParallax = true;
		}

		/// <summary>
		/// Called for each meter won; the score is the runner's.
		/// </summary>
		public void MeterWon ()
		{
				TempScore = Runner.score;
				Singleton<MissionManager>.Instance.AugmentMission ("Mts", 1);
		}

		public void PlayerDied ()
		{
				Runner.CanRun = false;
				if (CanContinue ()) {
						foreach (UILabel label in Singleton<GUIManager>.Instance.ContinuesPrice) {
								label.text = CurrentPriceForContinues ().ToString ();
						}
						Singleton<GUIManager>.Instance.ContinueGUIAction.SendAction ();
				} else {
						EndRun ();
				}
		}

		public void Continue ()
		{
				Singleton<GUIManager>.Instance.TimerGUIAction.SendAction ();
				FindObjectOfType<TimerReturnGame> ().StartTimer ();
		}

		public void NoThanks ()
		{
				EndRun ();
		}

		public void ReturnToPlay ()
		{
				// The line goes back behind the player by the gap it has at the start of a run.
				Transform line = Runner.deathLineObject;
				line.position = new Vector3 (Runner.currentPlayer.position.x + Runner.ResetPointDeath.position.x - Runner.ResetPoint.position.x, line.position.y, line.position.z);
				// ChangeLives checks CanContinue, so the price is paid after the respawn.
				CurrentRunner.SendMessage ("ChangeLives", 1);
				CurrentRunner.SendMessage ("ResetDeathLine");
				TempCoins -= CurrentPriceForContinues ();
				SaveEconomy ();
				ContinuesUsed++;
				Singleton<GUIManager>.Instance.SetTimer.gameObject.SetActive (false);
				Runner.CanRun = true;
		}

		void EndRun ()
		{
				Singleton<ConstantMessages>.Instance.SetAdds ();
				CurrentRunner.SendMessage ("GameOver", 0f);
				Runner.CanRun = true;
				// The record buttons share the run's recording, so they work only when it was recorded.
				ExtraManager extra = Singleton<ExtraManager>.Instance;
				bool recorded = extra.EveryplayUse && extra.Everyplay.IsRecording ();
				if (recorded) {
						extra.Everyplay.StartRecording (false);
				}
				Singleton<GUIManager>.Instance.SetRecord (recorded);
				SimpleSetWinLose ();
		}

		public void SimpleSetWinLose ()
		{
				bool isNew = TempScore > PlayerPrefs.GetInt ("Record");
				if (isNew) {
						PlayerPrefs.SetInt ("Record", TempScore);
				}
				SaveEconomy ();
				GUIManager gui = Singleton<GUIManager>.Instance;
				foreach (UILabel label in gui.ScoreLabels) {
						label.text = TempScore.ToString ();
				}
				foreach (UILabel label in gui.CoinsLabels) {
						label.text = TempCoins.ToString ();
				}
				foreach (UILabel label in gui.AcornsLabels) {
						label.text = TempAccorns.ToString ();
				}
				gui.WinLoseScreen.SetActive (true);
				gui.IsNewDistance (isNew);
				if (isNew) {
						gui.WinLoseRecordGUIAction.SendAction ();
				} else {
						gui.WinLoseGUIAction.SendAction ();
				}
				Singleton<MissionManager>.Instance.ResetMissions ();
				Singleton<MissionManager>.Instance.SaveMissions ();
				ShowMenuMessages ();
		}

		public void AddCoinEconomy (int coins)
		{
				TempCoins += coins;
				SaveEconomy ();
		}

		/// <summary>
		/// The base price, doubled for each continue already used in this run.
		/// </summary>
		public int CurrentPriceForContinues ()
		{
				return PriceForContinues << ContinuesUsed;
		}

		public bool CanContinue ()
		{
				return TempCoins >= CurrentPriceForContinues ();
		}

		public void BuyChar (string id)
		{
				if (!DicAllChar.ContainsKey (id)) {
						return;
				}
				CustomChar newchar = DicAllChar [id];
				if (newchar.isAvailable || newchar.Price > TempCoins) {
						return;
				}
				TempCoins -= newchar.Price;
				newchar.checkAv = 1;
				PlayerPrefs.SetInt ("Char_" + id, 1);
				SaveEconomy ();
				Singleton<GUIManager>.Instance.CharSelector.Unlock (id);
		}

		public bool CanBuyGift ()
		{
				foreach (CustomChar newchar in AllChar) {
						if (!newchar.isAvailable && newchar.Price <= TempCoins) {
								return true;
						}
				}
				return false;
		}

		public void InitAllChar ()
		{
				LoadChars ();
				Singleton<GUIManager>.Instance.SetCurrentAction (Singleton<GUIManager>.Instance.CharSelectAction);
		}

}
