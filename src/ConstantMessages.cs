/*
 * Runs the menu's reward messages and keeps their state in PlayerPrefs: a gift that becomes
 * claimable after a timer that grows on each claim, rate-us and video rewards, a character prompt,
 * mission entries, and the notification and audio toggles. Start loads all stored state only when
 * CurrentTimesForGifts has entries, then adds the wall-clock time since SavedDate to the gift
 * timer. OnApplicationFocus repeats that when focus returns, and on losing focus it stamps the
 * date and schedules a local notification. Update counts the timer up until it reaches
 * NextGiftTime, and SetMyCurrentMessage pushes the entries to MessageScreen, whose buttons lead to
 * the Did* and SetGift payouts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Parse;

public class ConstantMessages : Singleton<ConstantMessages>
{

	public CustomShowData	RateUsData;
	public string			CompleteRateUsLocalizationDataShow;
	public string			RateUsLocalizationDataShow;
	public string			RateUsLocalizationTitle;
	public string			RateUsLocalizationDesc;
	public string			RateUSLocalizationOk;
	public string			RateUSLocalizationCancel;
	/// <summary>
	/// Coins paid by DidRate.
	/// </summary>
	public int				CoinsForRate	= 10; 
	private bool			CanRate			= false;
	
	public CustomShowData	WatchData;
	public string			WatchLocalizationDataShow;
	public string			CompleteWatchLocalizationDataShow;
	public int				TotalTimesForShowCLAds;
	public int				TotalDeathsToShowCLAds;
	public int				CoinsForWatch 				= 20; 
	/// <summary>
	/// Deaths counted since the last ad; SetAdds resets it to 0 whenever an ad is triggered.
	/// </summary>
	private int				CurrentDeathForAd;
	/// <summary>
	/// Ads shown so far, capped by TotalTimesForShowCLAds; neither counter is persisted, so both
	/// restart at 0 with each new instance.
	/// </summary>
	private int				CurrentTimeForShowAds;

	public CustomShowData	GiftData;
	public CustomShowData	GiftTimeForData;
	public string			GiftLocalizationTitleNot;
	public string			GiftLocalizationDescNot;
	public string			GiftLocalizationDataShow;
	public string			CompleteGiftLocalizationDataShow;
	/// <summary>
	/// 0 means the gift timer is running, 1 means the gift is waiting to be claimed; stored under
	/// "CanReciveGift".
	/// </summary>
	private int				CanReciveGift;
	/// <summary>
	/// Seconds counted toward NextGiftTime, including time spent with the app unfocused.
	/// </summary>
	private float 			CurrentSecondsForGift;
	/// <summary>
	/// Threshold in seconds for the current gift; SetGift grows it, and CheckTimerToUse may reset
	/// or clamp it.
	/// </summary>
	private float			NextGiftTime;
	[NonSerialized]
	public List<TimeForGift>		CurrentTimesForGifts 				= new List<TimeForGift>();
	private Dictionary<string,TimeForGift>		DicCurrentTimesForGifts			= new Dictionary<string,TimeForGift>();
	/// <summary>
	/// IDOfTimer of the active tier, persisted under "CurrentTimer".
	/// </summary>
	private string 			CurrentTimer 				= string.Empty;
	/// <summary>
	/// UTC moment the app last lost focus, or first ran; the gap from it to now counts as timer
	/// progress.
	/// </summary>
	private DateTime 		SavedDate;

	public string			CharacterLocalizationDataShow;
	public CustomShowData	CharacterData;

	public CustomShowData	RunningMissionData;
	public CustomShowData	CompleteMissionData;
	public string			CompleteMissionLocalization;
	[NonSerialized]
	public Dictionary<int, MissionCustomInfo> MissionsCompleteIndex				= new Dictionary<int, MissionCustomInfo>();

	public ButtonSwitcher	SwtitcherForNot;
	public ButtonSwitcher	SwtitcherForAudio;
	public AudioListener	AudioTuTurnOff;
	/// <summary>
	/// 1 enables gift notifications, 0 disables them; stays 1 when nothing is stored.
	/// </summary>
	private int 			CanSendNot = 1;
	/// <summary>
	/// 1 or 0 for the audio switch, with the same default of 1.
	/// </summary>
	private int 			SetAudio = 1;
	public string		ShareScreenMessage;


	private void Start()
	{
	
		// With an empty list nothing is loaded and NextGiftTime stays 0, so the first Update marks
		// the gift claimable.
		if(CurrentTimesForGifts.Count > 0)
		{
			if(PlayerPrefs.HasKey("CanReciveGift"))
			{
				CanReciveGift		= PlayerPrefs.GetInt("CanReciveGift");
			}
			else
			{
				CanReciveGift		= 0;
				PlayerPrefs.SetInt("CanReciveGift",CanReciveGift);
			}
			
				
			foreach(TimeForGift TempGift in CurrentTimesForGifts)
			{
				// Lets the timer logic find a tier by ID in one lookup.
				DicCurrentTimesForGifts.Add(TempGift.IDOfTimer,TempGift);
			}
			
			//para los not
			if(PlayerPrefs.HasKey("CanSendNot"))
			{
				CanSendNot		= PlayerPrefs.GetInt("CanSendNot");
			}
			else
			{
				PlayerPrefs.SetInt("CanSendNot",CanSendNot);
			}
			
			if(CanSendNot == 1)
			{
				// Sets the switch to match the stored value, so the UI shows the saved choice at
				// launch.
				SwtitcherForNot.SetButton1();
			}
			else
			{
				SwtitcherForNot.SetButton2();
			}
			
			
			if(PlayerPrefs.HasKey("SetAudio"))
			{
				SetAudio		= PlayerPrefs.GetInt("SetAudio");
			}
			else
			{
				PlayerPrefs.SetInt("SetAudio",SetAudio);
			}
			
			if(SetAudio == 1)
			{
				SwtitcherForAudio.SetButton1();
			}
			else
			{
				SwtitcherForAudio.SetButton2();
			}
			
			if(PlayerPrefs.HasKey("CurrentTimer"))
			{
				CurrentTimer		= PlayerPrefs.GetString("CurrentTimer");
				NextGiftTime		= PlayerPrefs.GetFloat("NextGiftTime");
				
				
			}
			else{
				// First run starts at the first tier's FirstGiftTime.
				CurrentTimer		= CurrentTimesForGifts[0].IDOfTimer;
				NextGiftTime		= CurrentTimesForGifts[0].FirstGiftTime;
				PlayerPrefs.SetFloat("NextGiftTime",NextGiftTime);
				PlayerPrefs.SetString("CurrentTimer",CurrentTimer);
			}
			
			
			if(PlayerPrefs.HasKey("CurrentSecondsForGift"))
			{
				CurrentSecondsForGift		= PlayerPrefs.GetFloat("CurrentSecondsForGift");
			}
			else
			{
				CurrentSecondsForGift		= 0;
				PlayerPrefs.SetFloat("CurrentSecondsForGift",CurrentSecondsForGift);
			}
			
			
			if(PlayerPrefs.HasKey("SavedDate"))
			{
				string DateString		= PlayerPrefs.GetString("SavedDate");
				
			 	// Parses the text that SavedDate.ToString() wrote, under the current culture.
			 	SavedDate				= DateTime.Parse(DateString);
			}
			else
			{
			 	// On first launch the date starts now, so no offline gap is counted.
			 	SavedDate				= DateTime.UtcNow;
			 	string	CreatedDate		= SavedDate.ToString();
				PlayerPrefs.SetString("SavedDate",CreatedDate);
				PlayerPrefs.Save();
			}
			
			
			//aqui hace los calculos de tiempo
			TimeSpan 				Difference			= DateTime.UtcNow	- SavedDate;
			
			
			// Offline time counts only while the timer runs; a gift already claimable gains
			// nothing. Example: a 1800-second gap with 300 seconds stored gives 2100. Update then
			// settles the threshold check on the next frame.
			if(CanReciveGift == 0)
			{
				CurrentSecondsForGift				+= (float)Difference.TotalSeconds;
			}
			PlayerPrefs.Save();
		}

	}
	
	/// <summary>
	/// Grows the next threshold by the active tier's multiplier, for example 600 × 1.5 = 900, and
	/// lets CheckTimerToUse move to another tier or clamp the value. The write here is only saved
	/// by the caller's PlayerPrefs.Save.
	/// </summary>
	private void GetCurrentTimeForGift()
	{
		
		NextGiftTime		*=	DicCurrentTimesForGifts[CurrentTimer].MultiplierForTime;
		
		PlayerPrefs.SetFloat("NextGiftTime",NextGiftTime);
		
		CheckTimerToUse(NextGiftTime);
	}
	
	
	public void SetNotFalse()
	{
		SetNot(false);
	}
	
	public void SetNotTrue()
	{
		SetNot(true);
	}
	
	public void SetNot(bool doit)
	{
		if(doit)
		{
			PlayerPrefs.SetInt("CanSendNot",1);
			
			CanSendNot		= 1;
		}
		else
		{
			PlayerPrefs.SetInt("CanSendNot",0);
			CanSendNot		= 0;
		}
		PlayerPrefs.Save();
	}
	
	public void SetAudFalse()
	{
		SetAud(false);
	}
	
	public void SetAudTrue()
	{
		SetAud(true);
	}
	
	public int GetAud()
	{
		return SetAudio;
	}
	
	public void SetAud(bool doit)
	{
		if(doit)
		{
			PlayerPrefs.SetInt("SetAudio",1);
			SetAudio		= 1;
		}
		else
		{
			PlayerPrefs.SetInt("SetAudio",0);
			SetAudio		= 0;
		}
		PlayerPrefs.Save();
		
	}
	
	/// <summary>
	/// Its only caller passes NextGiftTime. The first other tier whose open range (TimeToStart,
	/// TimeToStop) holds the value becomes current, and the threshold restarts at that tier's
	/// FirstGiftTime. If no tier matches and the value passes the current tier's TimeToStop, it is
	/// clamped there. Example: stop 3600 and value 4000, with no other tier matching, gives 3600.
	/// </summary>
	private void CheckTimerToUse(float TimeToCheck)
	{
		//mira si el tiempo esta entre algun time for gift
		foreach(TimeForGift TempTimeForGift in CurrentTimesForGifts)
		{
			if(TempTimeForGift.IDOfTimer != CurrentTimer)
			{
				if(TempTimeForGift.TimeToStart < NextGiftTime)
				{
					if(TempTimeForGift.TimeToStop > NextGiftTime)
					{
						
						CurrentTimer		= TempTimeForGift.IDOfTimer;
						NextGiftTime		= TempTimeForGift.FirstGiftTime;
						
						PlayerPrefs.SetFloat("NextGiftTime",NextGiftTime);
						PlayerPrefs.SetString("CurrentTimer",CurrentTimer);
						
						PlayerPrefs.Save();
						return;
					}
				}
			}
		}
		
		//ve si se pasa
		if(DicCurrentTimesForGifts[CurrentTimer].TimeToStop < TimeToCheck)
		{
			NextGiftTime		= DicCurrentTimesForGifts[CurrentTimer].TimeToStop;
			PlayerPrefs.SetFloat("NextGiftTime",NextGiftTime);
			PlayerPrefs.Save();
		}
		
		
	}
	
	/// <summary>
	/// Focus gained reloads the saved seconds and adds the time away. Focus lost saves the date and
	/// the seconds, then schedules a notification for the time still left.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{

		if(focus)
		{
			
			if(PlayerPrefs.HasKey("CurrentSecondsForGift"))
			{
				CurrentSecondsForGift		= PlayerPrefs.GetFloat("CurrentSecondsForGift");
			}
			else
			{
				CurrentSecondsForGift		= 0;
				PlayerPrefs.SetFloat("CurrentSecondsForGift",CurrentSecondsForGift);
			}
			
			if(PlayerPrefs.HasKey("SavedDate"))
			{
				string DateString		= PlayerPrefs.GetString("SavedDate");
				SavedDate				= DateTime.Parse(DateString);
			}
			else
			{
			 	SavedDate				= DateTime.UtcNow;
			 	string	CreatedDate		= SavedDate.ToString();
				PlayerPrefs.SetString("SavedDate",CreatedDate);
				PlayerPrefs.Save();
			}


			TimeSpan 				Difference			= DateTime.UtcNow	- SavedDate;
			
			// Same rule as in Start: unfocused time counts only while the gift is not yet
			// claimable.
			if(CanReciveGift == 0)
			{
				CurrentSecondsForGift				+= (float)Difference.TotalSeconds;
			}
		}
		else
		{
			SavedDate					= DateTime.UtcNow;
			string 	CreatedDate			= SavedDate.ToString();
			PlayerPrefs.SetString("SavedDate",CreatedDate);

			PlayerPrefs.SetFloat("CurrentSecondsForGift",CurrentSecondsForGift);
			PlayerPrefs.Save();


			if(CanReciveGift == 0)
			{
				string		NotTitle			= Localization.Get(GiftLocalizationTitleNot);
				string 		NotMessage			= Localization.Get(GiftLocalizationDescNot);
				// Example: threshold 900 and 300 seconds counted, so the notification fires in 600
				// seconds.
				float 		TimeToSend			= NextGiftTime - CurrentSecondsForGift;

				if(CanSendNot == 1)
				{
					Singleton<ExtraManager>.Instance.Notifications.SendNotification(string.Empty,NotMessage, TimeToSend,1,NotTitle,NotTitle);	
				}
				
			}


		}
		
	}
	
	/// <summary>
	/// Progress is saved only on focus loss or when the threshold is reached. Reaching it resets
	/// the count to 0 and saves the claimable flag at once, so a restart keeps it.
	/// </summary>
	private void Update()
	{
		if(CanReciveGift == 0)
		{
			CurrentSecondsForGift			+= Time.deltaTime;

			if(CurrentSecondsForGift >= NextGiftTime)
			{
				CurrentSecondsForGift		= 0;
				CanReciveGift				= 1;
				PlayerPrefs.SetInt("CanReciveGift",CanReciveGift);
				PlayerPrefs.SetFloat("CurrentSecondsForGift",CurrentSecondsForGift);
				PlayerPrefs.Save();
			}
		}
	}
	
	
	public void SetRateUsMessage()
	{
		string	Title	= Localization.Get(RateUsLocalizationTitle);
		string	Desc	= Localization.Get(RateUsLocalizationDesc);
		string	OK		= Localization.Get(RateUSLocalizationOk);
		string	Cancel	= Localization.Get(RateUSLocalizationCancel);
		// DidRate is passed as the callback that pays the reward; the other callback is null.
		Singleton<ExtraManager>.Instance.RateUs.CustomltWindowRateUs(Title,Desc,OK,Cancel,DidRate,null);
	}
	
	/// <summary>
	/// Pays the rate-us coins and turns its entry into a payout text without a button, under the
	/// label ID taken from GiftTimeForData. Every reward callback below uses that same label ID.
	/// </summary>
	public void DidRate()
	{
		Singleton<GameManager>.Instance.AddCoinEconomy(CoinsForRate);
		string	DataToShow		= CoinsForRate.ToString() + Localization.Get(CompleteRateUsLocalizationDataShow);
		
		//ya se puede quitar esta cosa supongo
		Singleton<MessageScreen>.Instance.DeactiveTexts(RateUsData.ID);
		Singleton<MessageScreen>.Instance.SetNewtextInID(RateUsData.ID ,GiftTimeForData.CustomLabelID, DataToShow);
		Singleton<MessageScreen>.Instance.DestroyButton(RateUsData.ID );
		
	}
	
	
	public void WatchVideo()
	{
		// Plays the "noskip" placement with DidWatchVideo as the first callback.
		Singleton<AdsManager>.Instance.UnityAds.ShowAd(DidWatchVideo,null,null, true , "noskip");
	}
	
	/// <summary>
	/// index is a position key built by SetMyCurrentMessage; any key it did not store returns
	/// without paying.
	/// </summary>
	public void DidMission(int index)
	{
		if(!MissionsCompleteIndex.ContainsKey(index))  return;
		
		int 	CoinsForCollect		= Singleton<MissionManager>.Instance.CoinsForMission(MissionsCompleteIndex[index].IndexMission);
		Singleton<GameManager>.Instance.AddCoinEconomy(CoinsForCollect);
		string	DataToShow			= CoinsForCollect+ Localization.Get(CompleteMissionLocalization);
		
		//ya se puede quitar esta cosa supongo
		Singleton<MessageScreen>.Instance.DeactiveTexts(MissionsCompleteIndex[index].IDData);
		Singleton<MessageScreen>.Instance.SetNewtextInID(MissionsCompleteIndex[index].IDData ,GiftTimeForData.CustomLabelID, DataToShow);
		Singleton<MessageScreen>.Instance.DestroyButton(MissionsCompleteIndex[index].IDData);
		
		//tengo que quitar lo de la misio activa
		Singleton<MissionManager>.Instance.SetToRemoveMission(MissionsCompleteIndex[index].IndexMission);
		
	}
	
	
	public void DidWatchVideo()
	{

		
		Singleton<GameManager>.Instance.AddCoinEconomy(CoinsForWatch);
	
		string	DataToShow		= CoinsForWatch + Localization.Get(CompleteWatchLocalizationDataShow);
		
		//ya se puede quitar esta cosa supongo
		Singleton<MessageScreen>.Instance.DeactiveTexts(WatchData.ID);
		Singleton<MessageScreen>.Instance.SetNewtextInID(
			WatchData.ID,
			GiftTimeForData.CustomLabelID,
			DataToShow);

		Singleton<MessageScreen>.Instance.DestroyButton(WatchData.ID);
		
	}
	
	//El metodo principal para pedir el regalo
	public void SetGift()
	{
		
		//guardo el tiempo
		GetCurrentTimeForGift();
		
		//muestro el mensaje
		CanReciveGift				= 0;
		// Restarts the timer; Update already set the count to 0 when the gift became claimable.
		PlayerPrefs.SetInt("CanReciveGift",CanReciveGift);
		
		// Read after GetCurrentTimeForGift, so if the tier changed, the coins come from the new
		// tier.
		int		CoinsForCollect		= 	DicCurrentTimesForGifts[CurrentTimer].GiveCoins();
		
		string	DataToShow			= CoinsForCollect + Localization.Get(CompleteWatchLocalizationDataShow);
		
		
		Singleton<MessageScreen>.Instance.DeactiveTexts(GiftData.ID);
		Singleton<MessageScreen>.Instance.SetNewtextInID(
			GiftData.ID,
			GiftTimeForData.CustomLabelID,
			DataToShow);
		
		
		Singleton<MessageScreen>.Instance.DestroyButton(GiftData.ID);
		
		Singleton<GameManager>.Instance.AddCoinEconomy(CoinsForCollect);

		//ok refresco la not
		Singleton<ExtraManager>.Instance.Notifications.RegisterNotifications();
		
		// Saves NextGiftTime and CanReciveGift, which were set above without their own Save.
		PlayerPrefs.Save();
	}
	
	public void DidCloseChartboost()
	{
		// Hands control to GameManager when the interstitial closes.
		Singleton<GameManager>.Instance.SimpleSetWinLose();
	}
	
	/// <summary>
	/// Call once per death. Every TotalDeathsToShowCLAds deaths it shows an ad, at most
	/// TotalTimesForShowCLAds times. Example: with 3 and 2, ads come on deaths 3 and 6, then no
	/// more.
	/// </summary>
	public void SetAdds()
	{
		//si quedan adds para este level
		if(CurrentTimeForShowAds < TotalTimesForShowCLAds)
		{
			//sumo los fallos
			CurrentDeathForAd++;
			
			//si supero los fallos
			if(CurrentDeathForAd >= TotalDeathsToShowCLAds)
			{
				//recojo
				CurrentDeathForAd		= 0;
				
				//sumo el tiempo de show
				CurrentTimeForShowAds++;
				
				// Uses a Chartboost interstitial when one is loaded, and a Unity ad otherwise.
				if(Singleton<AdsManager>.Instance.Chartboost.HasInterstitial(AdsManager.TypeOfLocAds.Default))
				{
					Singleton<AdsManager>.Instance.Chartboost.ShowInterstitial(AdsManager.TypeOfLocAds.Default,null,null);
				}
				else
				{
					Singleton<AdsManager>.Instance.UnityAds.ShowAd(null,null,null, true, null);
				}
				
				
			}
		}
		
	}
	
	/// <summary>
	/// Each entry is added only when its condition holds; the gift shows either as claimable or as
	/// a countdown entry.
	/// </summary>
	public void SetMyCurrentMessage()
	{
	
		//este no tiene tiempo, asi que solo se hace un objeto que te pagan
		if(Singleton<ExtraManager>.Instance.RateUs.CanShowRateUs())
		{
			RateUsData.TextToChange		= Localization.Get(RateUsLocalizationDataShow);
	 		Singleton<MessageScreen>.Instance.SetNewMessage(RateUsData, false, string.Empty);
		}

		//este no tiene tiempo, asi que solo se hace un objeto que te pagan
		if(Singleton<AdsManager>.Instance.UnityAds.IsAdReady("noskip"))
		{
			WatchData.TextToChange		= Localization.Get(WatchLocalizationDataShow);
	 		Singleton<MessageScreen>.Instance.SetNewMessage(WatchData, false, string.Empty);
		}
		
		if(Singleton<GameManager>.Instance.CanBuyGift() == true)
		{
			CharacterData.TextToChange		= Localization.Get(CharacterLocalizationDataShow);
	 		Singleton<MessageScreen>.Instance.SetNewMessage(CharacterData, false, string.Empty);
		}

		
		
		//esta es la que tiene Timer, vamos neh, y es paja porque se van sumando
		if(CanReciveGift == 1)
		{
			GiftData.TextToChange		= Localization.Get(GiftLocalizationDataShow);
	 		Singleton<MessageScreen>.Instance.SetNewMessage(GiftData, false, string.Empty);
		}
		else
		{
	   		// Remaining time split into its parts, with zero parts left out. Example: 3725 seconds
	   		// gives 1 hour, 2 minutes, 5 seconds. At zero or below the time string is empty.
	   		float TimeForEvent		= NextGiftTime - CurrentSecondsForGift;
			TimeSpan timeSpan 				= TimeSpan.FromSeconds(TimeForEvent);
			
			string TempString		= string.Empty;
			
			if(timeSpan.Hours > 0)
			{
				TempString		+= timeSpan.Hours + Localization.Get("Hour") + " ";
			}
			
			if(timeSpan.Minutes > 0)
			{
				TempString		+= timeSpan.Minutes + Localization.Get("Minute") + " ";
			}

			if(timeSpan.Seconds > 0)
			{
				TempString		+= timeSpan.Seconds + Localization.Get("Second") + " ";
			}
			
			string	DataToShow			= Localization.Get(CompleteGiftLocalizationDataShow) + "\n" + TempString;
			
			GiftTimeForData.TextToChange	= DataToShow;
	 		Singleton<MessageScreen>.Instance.SetNewMessage(GiftTimeForData, false, string.Empty);
			
		}
		
		
		//valoro las misiones
		int 	TempCont		= 0;
		// A fresh map, so keys from an earlier listing no longer pay out.
		MissionsCompleteIndex	= new Dictionary<int, MissionCustomInfo>();
		
		//First get the running missions
		foreach(RunningMission CurrentMission in Singleton<MissionManager>.Instance.CurrentMissions)
		{
			// Adding the position keeps IDs unique even when two missions share a MissionID.
			string TempID			= CurrentMission.MissionID + "_" + TempCont;
			
			if(CurrentMission.Complete == true)
			{
				//Show the complete mission
				string	TempSend	= CurrentMission.CurrentFor + "/" + CurrentMission.TotalFor + Localization.Get(CurrentMission.LocalizationID);
				CompleteMissionData.TextToChange		= TempSend;
				
				MissionCustomInfo	TempInfo	= new MissionCustomInfo();
				TempInfo.IndexMission			= CurrentMission.IndexMission;
				TempInfo.IDData					= TempID;
				
				// The same position is passed as the message's string argument below, which
				// matches the key DidMission expects.
				MissionsCompleteIndex.Add(TempCont,TempInfo);
				
				Singleton<MessageScreen>.Instance.SetNewMessage(TempID,CompleteMissionData, true, TempCont.ToString());
			}
			else
			{
				//Show the running mission
				string	TempSend	= CurrentMission.CurrentFor + "/" + CurrentMission.TotalFor + Localization.Get(CurrentMission.LocalizationID);
				RunningMissionData.TextToChange		= TempSend;
				Singleton<MessageScreen>.Instance.SetNewMessage(TempID,RunningMissionData, false, string.Empty);
			}
			TempCont++;
		}
	}
	
}
