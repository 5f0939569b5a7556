/*
 * Demo column of buttons that drives ParseManager and FacebookAnalyticsFuncs through
 * AnalyticsManager, logging results to the console.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParseUIDemo : Prime31.MonoBehaviourGUI
{

    void OnGUI()
    {
		beginColumn();
		if( GUILayout.Button( "Retrive Score" ) ) {
			// Before login finishes, this prints the ERROR_NODATA placeholder rather than a stored
			// score.
			Debug.Log("Score: " + Singleton<AnalyticsManager>.Instance.Parse.ReturnData("Score"));
		}
		if( GUILayout.Button( "Retrive Score and CurrentLevel" ) ) {
			List<string> datas = new List<string>();
			datas.Add("Score");
			datas.Add("CurrentLevel");
			// Keys the user doesn't hold are left out, so fewer lines than requested may print.
			List<ParseVariable> parseVariables = Singleton<AnalyticsManager>.Instance.Parse.ReturnMultipleData(datas);
			foreach(var p in parseVariables) {
				Debug.Log(p.VariableID + ": " + p.DefaultValue);
			}
		}
		if( GUILayout.Button( "Set Score Random" ) ) {
			Singleton<AnalyticsManager>.Instance.Parse.SaveData("Score",Random.Range(0,600).ToString());
		}
		if( GUILayout.Button( "Register Buy" ) ) {
			// Each service keeps its own first-purchase flag, so the first press logs a first
			// purchase to both.
			Singleton<AnalyticsManager>.Instance.Parse.AnalyticsRegisterPurchase("CrazyCat");
			Singleton<AnalyticsManager>.Instance.Facebook.AnalyticsRegisterPurchase("CrazyCat",100,"USD");
		}
		if( GUILayout.Button( "Custom event" ) ) {
			Dictionary<string,object> dimensions = new Dictionary<string,object>{{"LevelEnter","WelsavoLevel"}};
			Singleton<AnalyticsManager>.Instance.Facebook.AnalyticsCustomEven("fb_mobile_level_achieved",0,dimensions);
		}

		endColumn();

    }

}
