using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Buys the SKUs of IAPSku from the store and delivers what the store reports paid, through each
/// item's purchaseItemCallback. One instance lives across scene loads, made on first use.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
	static IAPManager instance;

	bool storeInitialized;
	Action<string> purchasedCallback;
	bool showPurchasedMessage;


	public static IAPManager Instance()
	{
		if(instance == null)
		{
			GameObject go = new GameObject("IAPManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<IAPManager>();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;

		Dictionary<string, ProductType> products = new Dictionary<string, ProductType>();
		foreach(IAPSkuItem item in IAPSku.GetAllItems())
			products[item.sku] = item.consumable ? ProductType.Consumable : ProductType.NonConsumable;
		Store.Initialize(this, products);
	}

	public void OnInitialized()
	{
		storeInitialized = true;
	}

	/// <summary>
	/// The callback runs only when the store reports the SKU paid, after its contents are given.
	/// </summary>
	public void BuySku(string sku, Action<string> callback, bool showMessage)
	{
		purchasedCallback = callback;
		showPurchasedMessage = showMessage;
		Store.Purchase(sku);
	}

	public void OnPurchased(string sku)
	{
		Deliver(sku);

		if(showPurchasedMessage)
			MessageBox.Show(Trl.Get("tIAPPurchased"));

		Action<string> callback = purchasedCallback;
		purchasedCallback = null;
		showPurchasedMessage = false;
		if(callback != null)
			callback(sku);
	}

	public void OnPurchaseFailed(string sku, PurchaseFailureReason reason)
	{
		Debug.Log("IAP: purchase of " + sku + " failed: " + reason);
		purchasedCallback = null;
		showPurchasedMessage = false;

		// A purchase the player cancelled needs no message.
		if(reason != PurchaseFailureReason.UserCancelled)
			MessageBox.Show(Trl.Get("tIAPPurchaseFailed"));
	}

	/// <summary>
	/// A non-consumable is given once, however often the store reports it (a restore reports it
	/// again). A gold SKU under an active promotion gives the promotion's gold instead.
	/// </summary>
	void Deliver(string sku)
	{
		IAPSkuItem item = IAPSku.FindItem(sku);
		if(item == null || (!item.consumable && Player.HasInAppPurchase(sku)))
			return;

		int cnt;
		string promoSku;
		string pseudo;
		int gold;
		DateTime finishTime;
		if(GetActiveIAPPromotion(out cnt, out promoSku, out pseudo, out gold, out finishTime) && promoSku == sku)
			Player.AddGold(gold);
		else if(item.purchaseItemCallback != null)
			item.purchaseItemCallback(item);

		Player.AddInAppPurchase(sku);
		Player.Save();
	}

	public bool GetActiveIAPPromotion()
	{
		int cnt;
		string sku;
		string pseudo;
		int gold;
		DateTime finishTime;
		return GetActiveIAPPromotion(out cnt, out sku, out pseudo, out gold, out finishTime);
	}

	/// <summary>
	/// Promotions come from the game config, one line each: "IAPGoldPromo = name sku gold end", the
	/// end a date (e.g. 2030-12-31 or 2030-12-31T18:00). One is active until its end when its SKU
	/// is sold; cnt counts the active ones and the rest describes the first of them.
	/// </summary>
	public bool GetActiveIAPPromotion(out int cnt, out string sku, out string pseudo, out int gold, out DateTime finishTime)
	{
		cnt = 0;
		sku = string.Empty;
		pseudo = string.Empty;
		gold = 0;
		finishTime = DateTime.MinValue;

		foreach(string line in GameConfig.GetConfigValues("IAPGoldPromo"))
		{
			string[] p = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int promoGold;
			DateTime end;
			if(p.Length < 4 || IAPSku.FindItem(p[1]) == null || !int.TryParse(p[2], out promoGold) ||
			   !DateTime.TryParse(p[3], CultureInfo.InvariantCulture, DateTimeStyles.None, out end) || end <= DateTime.Now)
				continue;

			if(cnt == 0)
			{
				pseudo = p[0];
				sku = p[1];
				gold = promoGold;
				finishTime = end;
			}
			cnt++;
		}
		return cnt > 0;
	}

	/// <summary>
	/// Only the Apple stores ask the player for a restore of purchases.
	/// </summary>
	public bool CanShowManualRestoreButton()
	{
		return storeInitialized && (Platform.iOS || Platform.macOsStandalone);
	}

	public void OnManualRestore()
	{
		Store.RestorePurchases();
	}
}
