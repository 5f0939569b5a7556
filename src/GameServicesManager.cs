using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Adds the play and store components to its own GameObject during Awake, so they share the
/// manager's lifetime.
/// </summary>
public class GameServicesManager : Singleton<GameServicesManager>
{
    public PlayServicesFuncs PlayServices;
    public StoreFuncs Store;

    [Serializable]
    public class StoreServicesCurrency
    {
        public string Name = string.Empty;
        public string Description = string.Empty;
        public string ItemID = string.Empty;
    }
    [Serializable]
    public class StoreServicesCurrencyPack
    {
        public string Name = string.Empty;
        public string Description = string.Empty;
        public string ItemID = string.Empty;
        
        public string CurrencyAssociated = string.Empty;

        public int AmountInPack;

        public string ItemIDInStore = "is_local_virtual";
        public string PurchaseCurrency = "real_money";
        public double Price;
    }

    [Serializable]
    public class StoreServicesVirtualGood
    {
        public string Name = string.Empty;
        public string Description = string.Empty;
        public string ItemID = string.Empty;
    
        public string ItemIDInStore ="is_local_virtual";
        public string PurchaseCurrency ="real_money";
        public double Price;
    }
    [Serializable]
    public class StoreServicesLifeTime
    {
        public string Name = string.Empty;
        public string Description = string.Empty;
        public string ItemID = string.Empty;

        public string ItemIDInStore = "is_local_virtual";
        public string PurchaseCurrency = "real_money";
        public double Price;
    }

    public bool PlayServicesUse = true;
    public bool PlayServicesDebug = true;
    public string PlayServicesAndroidID = string.Empty;
    public string PlayServicesiOSID = string.Empty;
    /// <summary>
    /// Still serialized; Awake overwrites it only when PlayServicesUse is on.
    /// </summary>
    [HideInInspector]
    public string PlayServicesID = string.Empty;

    public GPGToastPlacement PlayServiceAchivementPlace = GPGToastPlacement.BOTTOM_CENTER;
    public int PlayServiceAchivementOffset = 50;

    public bool StoreServicesUse = true;
    public bool StoreServicesDebug = true;

    public List<StoreServicesCurrency> StoreServicesLocalCurrencys = new List<StoreServicesCurrency>();
    public List<StoreServicesCurrencyPack> StoreServicesCurrencysPacks = new List<StoreServicesCurrencyPack>();
    public List<StoreServicesVirtualGood> StoreServicesVirtualGoods = new List<StoreServicesVirtualGood>();
    public List<StoreServicesLifeTime> StoreServicesLifeTimes = new List<StoreServicesLifeTime>();

    void Awake()
    {

    // When a flag is off, the matching field is not assigned here, so callers of PlayServices or
    // Store may get null.
    if (PlayServicesUse) 
    {
#if UNITY_IOS
        PlayServicesID = PlayServicesiOSID;
#else
        PlayServicesID = PlayServicesAndroidID;
#endif
        PlayServices = gameObject.AddComponent<PlayServicesFuncs>();
        // Placement is set in the same Awake that creates the component, so it comes before any
        // achievement shown from Start.
        PlayServices.SetAchivementsPlace(PlayServiceAchivementPlace, PlayServiceAchivementOffset);
    }
    if (StoreServicesUse) 
    {
        Store = gameObject.AddComponent<StoreFuncs>();
        // Unity deserializes the four catalogue lists before Awake, so they are already filled
        // when Init runs.
        Store.Init();
    }
    }
}
