// Stand-in for the Facebook SDK's init and app events: nobody is logged in; events are logged.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);

public static class FB
{
    /// <summary>
    /// Always false here, unlike the SDK, where it becomes true once a user logs in.
    /// </summary>
    public static bool IsLoggedIn { get { return false; } }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
    {
        if (onInitComplete != null) onInitComplete();
    }

    public static void ActivateApp() { Debug.Log("Facebook: app activated"); }

    public static class AppEvents
    {
        public static void LogEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            Debug.Log("Facebook event: " + logEvent + " " + valueToSum + " " + JsonConvert.SerializeObject(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
            Debug.Log("Facebook purchase: " + logPurchase + " " + currency + " " + JsonConvert.SerializeObject(parameters));
        }
    }
}
