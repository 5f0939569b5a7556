using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Esta clase contiene la informacion para poder comunicarse con los servicios de Analitica 
/// </summary>

public class AnalyticsManager : Singleton<AnalyticsManager> {

	/// <summary>
	/// Configuracion del servicio de Parse
	/// </summary>
	public bool ParseUse = true;
	public ParseManager Parse;
	public bool ParseDebug = false;
	public bool ParseUseAnalytics = true;
	public bool ParseUseUser = true;
	public List<ParseVariable> ParseVariables = new List<ParseVariable>();

	/// <summary>
	/// Configuracion del servicio de Facebook
	/// </summary>
	public bool FacebookUse = true;
	public FacebookAnalyticsFuncs Facebook;
	public bool FacebookDebug = false;

	/// <summary>
	/// The services are added as components here, so Parse and Facebook stay null when their Use
	/// flag is off.
	/// </summary>
	void Awake() {
		if(ParseUse) {
			Parse = gameObject.AddComponent<ParseManager>();
			// Each Parse step has its own flag, so analytics can run without a user.
			if(ParseUseUser) {
				Parse.InitParseUser();
			}
			if(ParseUseAnalytics) {
				Parse.AnalyticsFirstTrack();
			}
		}
		if(FacebookUse) {
			Facebook = gameObject.AddComponent<FacebookAnalyticsFuncs>();
			Facebook.Init();
		}
	}
}
