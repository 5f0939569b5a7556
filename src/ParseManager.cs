using UnityEngine;
using System.Collections.Generic;
using Parse;

/// <summary>
/// This is serializable so the default list can be edited in the inspector. DefaultValue also
/// carries fetched values.
/// </summary>
[System.Serializable]
public class ParseVariable {
	public string VariableID = string.Empty;
	public string DefaultValue = string.Empty;
}

/// <summary>
/// Esta clase se comunica con el plugin de Parse
/// </summary>

public class ParseManager : MonoBehaviour {


	private bool ParseDebug;
	private bool ParseCanGetData = false;
	private List<ParseVariable>  ParseVariables = new List<ParseVariable>();

	/// <summary>
	/// The device id is the username, so each device maps to one Parse account. The password is a
	/// random secret kept on the device, so knowing the id alone doesn't open the account.
	/// </summary>
	private string internalDUI = string.Empty;
	private string internalPassword = string.Empty;

	/// <summary>
	/// Login is asynchronous. Until it or the sign-up succeeds, ParseCanGetData stays false and
	/// every read or save below is skipped.
	/// </summary>
	public void InitParseUser() {
		internalDUI = SystemInfo.deviceUniqueIdentifier;
		// An account made when the password was the device id logs in with it once and is then
		// moved to the secret.
		string loginPassword = PlayerPrefs.GetString("ParsePassword");
		if(loginPassword == string.Empty) {
			byte[] secret = new byte[16];
			System.Security.Cryptography.RandomNumberGenerator.Create().GetBytes(secret);
			PlayerPrefs.SetString("ParsePassword",System.Convert.ToBase64String(secret));
			PlayerPrefs.Save();
			loginPassword = internalDUI;
		}
		internalPassword = PlayerPrefs.GetString("ParsePassword");
		ParseDebug = Singleton<AnalyticsManager>.Instance.ParseDebug;
		ParseVariables = Singleton<AnalyticsManager>.Instance.ParseVariables;
		// Any failed or cancelled login, not only a missing account, leads to creating a new user.
		ParseUser.LogInAsync(internalDUI,loginPassword).ContinueWith(t => {
			if (t.IsFaulted || t.IsCanceled) {
				if(ParseDebug) {
					Debug.Log("LogIn fail, IsFaulted: " + t.IsFaulted + " IsCanceled: "+ t.IsCanceled);
				}
				CreateNewUser();
			} else {
				if(loginPassword != internalPassword) {
					t.Result.Password = internalPassword;
					t.Result.SaveAsync();
				}
				ParseCanGetData = true;
				if(ParseDebug) {
					Debug.Log("LogIn Succes");
				}
			}
		});
	}

	/// <summary>
	/// The new user starts with every configured variable at its default, so later reads find those
	/// keys.
	/// </summary>
	private void CreateNewUser() {

		var user = new ParseUser{
            Username = internalDUI,
            Password = internalPassword
        };

        foreach(var p in ParseVariables) {
        	user[p.VariableID] = p.DefaultValue;
        }

		// If sign-up also fails, ParseCanGetData stays false for the rest of the session.
		user.SignUpAsync().ContinueWith(t => {
			if (t.IsFaulted || t.IsCanceled) {
				if(ParseDebug) {
					Debug.Log("SignUpAsync fail, IsFaulted: " + t.IsFaulted + " IsCanceled: "+ t.IsCanceled);
				}
			} else {
				ParseCanGetData = true;
				if(ParseDebug) {
					Debug.Log("SignUpAsync Succes");
				}
			}
		});
	}

	/// <summary>
	/// Retorna varios datos del server de parse
	/// </summary>
	public List<ParseVariable> ReturnMultipleData(List<string> dataIDs) {
		// Before login this returns an empty list. Missing keys are skipped, not filled with
		// defaults.
		List<ParseVariable> returnedData = new List<ParseVariable>();
		if(ParseCanGetData) {
			foreach(var data in dataIDs) {
				if(ParseUser.CurrentUser.ContainsKey(data)) {
					ParseVariable variable = new ParseVariable();
					variable.VariableID = data;
					variable.DefaultValue = ParseUser.CurrentUser.Get<string>(data);
					returnedData.Add(variable);
				}
			}
			return returnedData;
		}
		return returnedData;
	}

	/// <summary>
	/// Retorna un dato del server de parse
	/// </summary>
	public string ReturnData(string dataID) {

		// Before login, or for a key the user doesn't hold, this placeholder, built from the device
		// id, is returned instead of a stored value.
		string returnData = "ERROR_NODATA_" + SystemInfo.deviceUniqueIdentifier;

		if(ParseCanGetData && ParseUser.CurrentUser.ContainsKey(dataID)) {
			// Values are read as strings, so every stored field is expected to hold a string.
			returnData = ParseUser.CurrentUser.Get<string>(dataID);
			return returnData;
		}

		return returnData;
	}


	/// <summary>
	/// Guarda un dato en el server de parse
	/// </summary>
	public void SaveData(string dataID,string dataValue) {
		if(ParseCanGetData) {
			// The field is set locally first. The save runs in the background, and a failure is
			// only logged when ParseDebug is on.
			ParseUser.CurrentUser[dataID] = dataValue;
			ParseUser.CurrentUser.SaveAsync().ContinueWith(t => {
				if (t.IsFaulted || t.IsCanceled) {
					if(ParseDebug) {
						Debug.Log("SaveAsync fail, IsFaulted: " + t.IsFaulted + " IsCanceled: "+ t.IsCanceled);
					}
				} else {
					if(ParseDebug) {
						Debug.Log("SaveAsync Succes");
					}
				}
			});
		}
	}

	/// <summary>
	/// Guarda varios datos en el server de parse
	/// </summary>
	public void SaveMultipleData(List<ParseVariable> VariablesToSave) {
		if(ParseCanGetData) {
			foreach(var p in VariablesToSave) {
				// All fields are written before a single save call.
				ParseUser.CurrentUser[p.VariableID] = p.DefaultValue;
			}
			ParseUser.CurrentUser.SaveAsync().ContinueWith(t => {
				if (t.IsFaulted || t.IsCanceled) {
					if(ParseDebug) {
						Debug.Log("SaveAsync fail, IsFaulted: " + t.IsFaulted + " IsCanceled: "+ t.IsCanceled);
					}
				} else {

					if(ParseDebug) {
						Debug.Log("SaveAsync Succes");
					}
				}
			});
		}
	}

	/// <summary>
	/// Guarda la primera apertura de la aplicacion fundamental para usar Analytics 
	/// </summary>
	public void AnalyticsFirstTrack() {
		ParseAnalytics.TrackAppOpenedAsync();
	}

	/// <summary>
	/// Registra custom Event  
	/// </summary>
	public void AnalyticsCustomEvent(string EventName,Dictionary<string,string> Dimensions) {
		ParseAnalytics.TrackEventAsync(EventName,Dimensions);
	}

	public void AnalyticsRegisterPurchase(string ItemName) {

		// This follows the same first-purchase rule as the Facebook helper but with its own
		// PlayerPrefs key, so each service counts its first purchase separately.
		if(PlayerPrefs.HasKey("Parse_First_Purchase_Analytics")) {
			if(PlayerPrefs.GetInt("Parse_First_Purchase_Analytics") == 0) {
				PlayerPrefs.SetInt("Parse_First_Purchase_Analytics",1);
				Dictionary<string,string> dimensions = new Dictionary<string,string>{{"ItemBought",ItemName}};
				ParseAnalytics.TrackEventAsync("FirstPurchase",dimensions);
			} else {
				Dictionary<string,string> dimensions = new Dictionary<string,string>{{"ItemBought",ItemName}};
				ParseAnalytics.TrackEventAsync("Purchases",dimensions);
			}
		} else {
			PlayerPrefs.SetInt("Parse_First_Purchase_Analytics",1);
			Dictionary<string,string> dimensions = new Dictionary<string,string>{{"ItemBought",ItemName}};
			ParseAnalytics.TrackEventAsync("FirstPurchase",dimensions);
		}
		PlayerPrefs.Save();
	}
}
