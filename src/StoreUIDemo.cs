/*
 * Draws a debug panel of buttons that buy or grant store items through GameServicesManager.Store,
 * shows three balances, and plays an ad through AdsManager. Every call reads Store without a null
 * check, and Awake assigns it only when StoreServicesUse is on.
 */
using UnityEngine;
using Prime31;

public class StoreUIDemo : Prime31.MonoBehaviourGUI
{
	
	
	void OnGUI()
	{
        beginColumn();

        if (GUILayout.Button("Buy Item"))
        {
            // The three handlers are passed by position, so their order must match the parameters
            // BuyItem declares.
            Singleton<GameServicesManager>.Instance.Store.BuyItem("com.android.catnip", NotFound, NoMoney, Succes);
        }
        if (GUILayout.Button("Give Item"))
        {
            Singleton<GameServicesManager>.Instance.Store.GiveItem("com.android.tequilago", 1, NotFound, Succes);
        }
        if (GUILayout.Button("Buy LifeTime"))
        {
            Singleton<GameServicesManager>.Instance.Store.BuyItem("com.android.ultimatecat", NotFound, NoMoney, Succes);
        }
        
        // OnGUI can run several times a frame, so these balance lookups repeat on every pass.
        GUILayout.TextArea("Current Currency: "+Singleton<GameServicesManager>.Instance.Store.GetBalance("tequila_currency"));
        GUILayout.TextArea("Current CatNip: "+Singleton<GameServicesManager>.Instance.Store.GetBalance("com.android.catnip"));
        GUILayout.TextArea("Current UltimateCat: " + Singleton<GameServicesManager>.Instance.Store.GetBalance("com.android.ultimatecat"));
        endColumn(true);

        if (GUILayout.Button("Vungle"))
        {
            Singleton<AdsManager>.Instance.Vungle.PlayVideo();
        }
        
        endColumn();
	}
    private void Succes()
    {
        Debug.Log("You did this good");
    }
    private void NoMoney()
    {
        Debug.Log("You dont have mooney ese");
    }
    private void NotFound()
    {
        Debug.Log("I dont have that item here ese");
    }
}
