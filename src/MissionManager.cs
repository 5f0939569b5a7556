/*
 * Keeps mission templates and the player's active missions, saving both as JSON in PlayerPrefs.
 * Start loads or seeds the saved lists, GenerateRandomMission turns an unlocked template into a
 * RunningMission, AugmentMission advances progress up to the target, and ResetMissions drops
 * missions flagged by SetToRemoveMission. ResetMissions changes only memory; the other mutators
 * rewrite their key at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Serialization;

/// <summary>
/// Template for a mission; its ranges are sampled once when a RunningMission is generated from it.
/// </summary>
[System.Serializable]
public class TypeMission
{
	public string MissionID;
	public string LocalizationID;
	public int MinFor;
	public int MaxFor;
	public bool Acomulative;
	//No se genera que no esté desbloqueada
	public bool Locked;
	//Multiplica por el factor
	public int CoinsToMultiplie;
	//Estos precios se darán de acuerdo a lo que pida.
	public int MinCoins;
	public int MaxCoins;

	public TypeMission ()
	{

	}

	/// <summary>
	/// Unity's integer Random.Range excludes the maximum, so MinCoins 10, MaxCoins 20 and
	/// multiplier 2 yield an even amount from 20 to 38.
	/// </summary>
	public int GiveCoins()
	{
		int CoinToRet = UnityEngine.Random.Range(MinCoins, MaxCoins);
		CoinToRet = CoinToRet * CoinsToMultiplie;
		return CoinToRet;
	}

}

/// <summary>
/// A generated mission with its own target and progress; the type stored under the CurrentMissions
/// key.
/// </summary>
[System.Serializable]
public class RunningMission
{
	public string MissionID;
	public string LocalizationID;
	public int TotalFor;
	public int CurrentFor;
	public int CoinsToGive;
	public int IndexMission;
	public bool Acomulative;
	public bool CanBeDeleted;
	public bool Complete;
	public bool Locked;

	public RunningMission ()
	{

	}

}

public class MissionManager : Singleton<MissionManager> {

	public List<TypeMission> TypeOfMissions = new List<TypeMission>();
	/// <summary>
	/// Working copy of the templates whose Locked flags change at runtime; this, not
	/// TypeOfMissions, is saved and drawn from.
	/// </summary>
	private List<TypeMission> TakeTypeOfMissions = new List<TypeMission>();

	//Se guarda en las PlayerPrefs
	public List<RunningMission> CurrentMissions = new List<RunningMission>();

	public int TotalOfMissions = 1;

	public void SaveMissions()
	{
		string DataSave = UnitySerializer.JSONSerialize(CurrentMissions);
		PlayerPrefs.SetString("CurrentMissions", DataSave);
		PlayerPrefs.Save();
	}

	// Use this for initialization
	void Start () 
	{
		// With no save yet, the in-memory list is written out so the key exists for later loads.
		if(PlayerPrefs.HasKey("CurrentMissions"))
		{
			string MissionsSave = PlayerPrefs.GetString("CurrentMissions");
			CurrentMissions = UnitySerializer.JSONDeserialize<List<RunningMission>>(MissionsSave);
		}
		else
		{
			string PlayerData = UnitySerializer.JSONSerialize(CurrentMissions);
			
			PlayerPrefs.SetString("CurrentMissions", PlayerData);
			PlayerPrefs.Save();
		}

		if(PlayerPrefs.HasKey("TakeTypeOfMissions"))
		{
			string MissionsSave = PlayerPrefs.GetString("TakeTypeOfMissions");
			TakeTypeOfMissions = UnitySerializer.JSONDeserialize<List<TypeMission>>(MissionsSave);
		}
		else
		{
			// Seeded from TypeOfMissions only when no save exists; afterwards the saved copy wins,
			// so later edits to TypeOfMissions do not reach a player who already has the key. The
			// copy is shallow until reloaded.
			TakeTypeOfMissions = new List<TypeMission>(TypeOfMissions);
			string PlayerData = UnitySerializer.JSONSerialize(TakeTypeOfMissions);
			
			PlayerPrefs.SetString("TakeTypeOfMissions", PlayerData);
			PlayerPrefs.Save();
		}
	}

	public void UnlockMission(string IDMission)
	{
		foreach(TypeMission TypeToSearch in TakeTypeOfMissions)
		{
			if(TypeToSearch.MissionID == IDMission)
			{
				TypeToSearch.Locked = false;
			}
		}
		TakeTypeOfMissions = new List<TypeMission> (TakeTypeOfMissions);
		
		string DataSave = UnitySerializer.JSONSerialize(TakeTypeOfMissions);
		PlayerPrefs.SetString("TakeTypeOfMissions", DataSave);
		PlayerPrefs.Save();
	}

	//No se generan misiones si ya se tienen todas las posibles
	public bool CanGenerateMission()
	{
		// For example TotalOfMissions 1 with one active mission returns false.
		if(TotalOfMissions <= CurrentMissions.Count || TakeTypeOfMissions.Count == 0)
		{
			return false;
		}
		else return true;
	}

	public void GenerateRandomMission()
	{
		//Siempre se tendrá que preguntar, porque ahora se pueden eliminar misiones.
		if(CanGenerateMission() == false)
		{
			return;
		}

		//Se comprueba que no están bloqueadas
		List<TypeMission> ToDraw = new List<TypeMission>();
		foreach(TypeMission TypeToAdd in TakeTypeOfMissions)
		{
			if(TypeToAdd.Locked == false)
			{
				ToDraw.Add(TypeToAdd);
			}
		}
		// Even when CanGenerateMission passes, every template may still be locked, and then
		// nothing is generated.
		if(ToDraw.Count == 0)
		{
			return;
		}
		int IndexRandom = UnityEngine.Random.Range(0, ToDraw.Count);

		//Se calcula random con lo posible
		TypeMission TypeGet = ToDraw[IndexRandom];

		RunningMission NewMission = new RunningMission();
		NewMission.MissionID = TypeGet.MissionID;
		NewMission.LocalizationID = TypeGet.LocalizationID;
		NewMission.Acomulative = TypeGet.Acomulative;
		// Integer Range excludes MaxFor: MinFor 5 and MaxFor 10 give a target from 5 to 9.
		NewMission.TotalFor = UnityEngine.Random.Range(TypeGet.MinFor, TypeGet.MaxFor);
		NewMission.CoinsToGive = TypeGet.GiveCoins();
		NewMission.Complete = false;
		NewMission.IndexMission = CurrentMissions.Count;

		//Se añade y se guarda en el JSON

		CurrentMissions.Add(NewMission);

		string PlayerData = UnitySerializer.JSONSerialize(CurrentMissions);
		//Se guarda todo.
		PlayerPrefs.SetString("CurrentMissions", PlayerData);
		PlayerPrefs.Save();
	}

	public void RemoveThisMission(int index)
	{
		CurrentMissions.RemoveAt(index);

		string PlayerData = UnitySerializer.JSONSerialize(CurrentMissions);
		//Se guarda todo.
		PlayerPrefs.SetString("CurrentMissions", PlayerData);
		PlayerPrefs.Save();
	}

	//Se presiona el boton de coger
	public void SetToRemoveMission(int index)
	{
		// Only flags the mission; ResetMissions removes flagged entries, while RemoveThisMission
		// removes at once.
		CurrentMissions[index].CanBeDeleted = true;

		string PlayerData = UnitySerializer.JSONSerialize(CurrentMissions);
		//Se guarda todo.
		PlayerPrefs.SetString("CurrentMissions", PlayerData);
		PlayerPrefs.Save();
	}

	public int CoinsForMission(int index)
	{
		return CurrentMissions[index].CoinsToGive;
	}

	public bool HaveAvailableMission()
	{
		if(CurrentMissions.Count > 0)
		{
			//Misión disponible
			return true;
		}
		else
		{
			return false;
		}
	}

	public void ResetMissions()
	{
		for(int i = 0; i < CurrentMissions.Count; i++)
		{
			if(CurrentMissions[i].CanBeDeleted == true)
			{
				// Stepping i back after RemoveAt re-examines the element that shifted into index
				// i, so consecutive flagged missions are all removed.
				CurrentMissions.RemoveAt(i);
				i--;
			}
			else
			{
				// Non-accumulative missions restart their progress at each reset; accumulative and
				// completed ones keep CurrentFor.
				if(CurrentMissions[i].Acomulative == false && !CurrentMissions[i].Complete)//Sólo se reinicia si no se ha completado
				{
					CurrentMissions[i].CurrentFor = 0;
				}
			}
		}
	}

	public void AugmentMission(string MissionID, int AugmentThis)
	{
		foreach(RunningMission MissionGet in CurrentMissions)
		{
			if(MissionGet.MissionID == MissionID && MissionGet.Complete == false)
			{
				MissionGet.CurrentFor += AugmentThis;
				// Progress is clamped to the target: TotalFor 10, CurrentFor 8 and AugmentThis 5
				// give 10 and Complete; every active mission with this ID advances, and completed
				// ones are skipped on later calls.
				if(MissionGet.CurrentFor >= MissionGet.TotalFor)
				{
					MissionGet.CurrentFor = MissionGet.TotalFor;
					MissionGet.Complete = true;
				}
			}
		}

		string PlayerData = UnitySerializer.JSONSerialize(CurrentMissions);
		//Se guarda todo.
		PlayerPrefs.SetString("CurrentMissions", PlayerData);
		PlayerPrefs.Save();
	}
}
