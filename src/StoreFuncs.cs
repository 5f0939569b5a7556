/*
 * Runs a store over the item lists of GameServicesManager. Init gathers the four lists into one
 * catalogue keyed by ItemID; until it runs, BuyItem and GiveItem find nothing and call NotFound.
 * Balances live in PlayerPrefs under "Store_Balance_" plus an item or currency ID, saved on every
 * change. BuyItem first takes payment, either through StoreBilling for real money or from a saved
 * currency balance, and then credits the item through Give.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Clase interna que lleva la tienda: el catalogo de GameServicesManager y los saldos guardados
/// </summary>
public class StoreFuncs : MonoBehaviour {

	private Dictionary<string,object> Catalogue = new Dictionary<string,object>();

	public void Init() {
		// A new table, so a second Init drops items no longer listed. An ID found in several lists
		// keeps the entry from the last loop, with lifetimes winning over goods, packs and local
		// currencies.
		Catalogue = new Dictionary<string,object>();
		GameServicesManager manager = Singleton<GameServicesManager>.Instance;
		foreach(var item in manager.StoreServicesLocalCurrencys) Catalogue[item.ItemID] = item;
		foreach(var item in manager.StoreServicesCurrencysPacks) Catalogue[item.ItemID] = item;
		foreach(var item in manager.StoreServicesVirtualGoods) Catalogue[item.ItemID] = item;
		foreach(var item in manager.StoreServicesLifeTimes) Catalogue[item.ItemID] = item;
	}

	public int GetBalance(string itemID) {
		// An ID never saved reads as 0.
		return PlayerPrefs.GetInt("Store_Balance_" + itemID);
	}

	private void SetBalance(string itemID, int balance) {
		PlayerPrefs.SetInt("Store_Balance_" + itemID, balance);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// A pack adds its amount to its currency, a good adds one, a lifetime item is owned once.
	/// </summary>
	private void Give(object item) {
		var pack = item as GameServicesManager.StoreServicesCurrencyPack;
		var good = item as GameServicesManager.StoreServicesVirtualGood;
		var lifeTime = item as GameServicesManager.StoreServicesLifeTime;
		var currency = item as GameServicesManager.StoreServicesCurrency;
		if(pack != null) {
			SetBalance(pack.CurrencyAssociated, GetBalance(pack.CurrencyAssociated) + pack.AmountInPack);
		} else if(good != null) {
			SetBalance(good.ItemID, GetBalance(good.ItemID) + 1);
		} else if(lifeTime != null) {
			SetBalance(lifeTime.ItemID, 1);
		} else if(currency != null) {
			SetBalance(currency.ItemID, GetBalance(currency.ItemID) + 1);
		}
	}

	public void BuyItem(string itemID, Action NotFound = null, Action NoMoney = null, Action Success = null) {
		if(!Catalogue.ContainsKey(itemID)) {
			if(NotFound != null) NotFound();
			return;
		}
		object item = Catalogue[itemID];
		string purchaseCurrency = "real_money";
		string itemIDInStore = string.Empty;
		double price = 0;
		var pack = item as GameServicesManager.StoreServicesCurrencyPack;
		var good = item as GameServicesManager.StoreServicesVirtualGood;
		var lifeTime = item as GameServicesManager.StoreServicesLifeTime;
		// An item of none of these three types, such as a local currency, keeps the defaults: real
		// money, an empty store ID and price 0.
		if(pack != null) { purchaseCurrency = pack.PurchaseCurrency; itemIDInStore = pack.ItemIDInStore; price = pack.Price; }
		if(good != null) { purchaseCurrency = good.PurchaseCurrency; itemIDInStore = good.ItemIDInStore; price = good.Price; }
		if(lifeTime != null) { purchaseCurrency = lifeTime.PurchaseCurrency; itemIDInStore = lifeTime.ItemIDInStore; price = lifeTime.Price; }

		if(purchaseCurrency == "real_money") {
			if(!StoreBilling.Purchase(itemIDInStore, price)) {
				if(Singleton<GameServicesManager>.Instance.StoreServicesDebug) {
					Debug.Log("Purchase not paid: " + itemIDInStore);
				}
				if(NoMoney != null) NoMoney();
				return;
			}
		} else {
			int balance = GetBalance(purchaseCurrency);
			if(balance < price) {
				if(NoMoney != null) NoMoney();
				return;
			}
			// The double price is compared whole but cut to an int for the deduction. A price of
			// 2.5 fails with a balance of 2 and leaves 1 from a balance of 3.
			SetBalance(purchaseCurrency, balance - (int)price);
		}
		Give(item);
		if(Success != null) Success();
	}

	public void GiveItem(string itemID, int amount, Action NotFound = null, Action Success = null) {
		if(!Catalogue.ContainsKey(itemID)) {
			if(NotFound != null) NotFound();
			return;
		}
		// An amount of zero or less gives nothing but still calls Success.
		for(int i = 0; i < amount; i++) {
			Give(Catalogue[itemID]);
		}
		if(Success != null) Success();
	}
}
