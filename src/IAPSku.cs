using System;
using UnityEngine;

/// <summary>
/// The store's items: each SKU with its price as the store shows it, its shop category and what a
/// purchase gives. IAPManager calls an item's purchaseItemCallback once the store reports it paid.
/// </summary>
public class IAPSku {
	public const string sku_warplanes_gold_2800 = "sku_warplanes_gold_2800";
	public const string sku_warplanes_premium_14d = "sku_warplanes_premium_14d";
	public const string sku_warplanes_remove_ads = "sku_warplanes_remove_ads";
	public const string sku_warplanes_pack_2 = "sku_warplanes_pack_2";
	public const string sku_warplanes_bombers_5 = "sku_warplanes_bombers_5";
	public const string sku_warplanes_bombers_12 = "sku_warplanes_bombers_12";
	public const string sku_warplanes_bombers_20 = "sku_warplanes_bombers_20";
	public const string sku_warplanes_fighters_5 = "sku_warplanes_fighters_5";
	public const string sku_warplanes_fighters_12 = "sku_warplanes_fighters_12";
	public const string sku_warplanes_fighters_20 = "sku_warplanes_fighters_20";
	public const string sku_warplanes_bank_withdraw = "sku_warplanes_bank_withdraw";

	/// <summary>
	/// Items of category none are not listed by the shop: the 12 and 20 token counts are offered on
	/// the row of the 5, and the bank withdraw on the bank window.
	/// </summary>
	static IAPSkuItem[] items = new IAPSkuItem[] {
		new IAPSkuItem(sku_warplanes_gold_2800, true, "$4.99", "IAP/Gold", IAPShopWindow.eCategory.goldAndPremium, AddGold, 2800),
		new IAPSkuItem(sku_warplanes_premium_14d, true, "$2.99", "IAP/Premium", IAPShopWindow.eCategory.goldAndPremium, AddPremiumDays, 14),
		// What it gives is its purchase record in IAPManager.
		new IAPSkuItem(sku_warplanes_remove_ads, false, "$1.99", "IAP/RemoveAds", IAPShopWindow.eCategory.goldAndPremium, null),
		new IAPSkuItem(sku_warplanes_pack_2, true, "$3.99", "IAP/Pack", IAPShopWindow.eCategory.boostersAndTokens, AddPack,
			new IAPBoostersTokensPack(3 * 24 * 60, 100, new eBooster[] { eBooster.merchant, eBooster.mechanic, eBooster.builder },
				new TokenCount[] { new TokenCount(eToken.healAll), new TokenCount(eToken.fixAll), new TokenCount(eToken.upgrade, 2) })),
		new IAPSkuItem(sku_warplanes_bombers_5, true, "$0.99", "IAP/Bombers", IAPShopWindow.eCategory.boostersAndTokens, AddBomberTokens, 5),
		new IAPSkuItem(sku_warplanes_bombers_12, true, "$1.99", "IAP/Bombers", IAPShopWindow.eCategory.none, AddBomberTokens, 12),
		new IAPSkuItem(sku_warplanes_bombers_20, true, "$2.99", "IAP/Bombers", IAPShopWindow.eCategory.none, AddBomberTokens, 20),
		new IAPSkuItem(sku_warplanes_fighters_5, true, "$0.99", "IAP/Fighters", IAPShopWindow.eCategory.boostersAndTokens, AddFighterTokens, 5),
		new IAPSkuItem(sku_warplanes_fighters_12, true, "$1.99", "IAP/Fighters", IAPShopWindow.eCategory.none, AddFighterTokens, 12),
		new IAPSkuItem(sku_warplanes_fighters_20, true, "$2.99", "IAP/Fighters", IAPShopWindow.eCategory.none, AddFighterTokens, 20),
		new IAPSkuItem(sku_warplanes_bank_withdraw, true, "$0.99", "IAP/Bank", IAPShopWindow.eCategory.none, WithdrawBank),
		new IAPSkuItem("sku_warplanes_plane_tempest", false, "$1.99", "IAP/Plane", IAPShopWindow.eCategory.planes, AddPlane, new IAPPlaneInfo("Es__Tempest", eNation.en, 1000)),
		new IAPSkuItem("sku_warplanes_plane_la_5fn", false, "$1.99", "IAP/Plane", IAPShopWindow.eCategory.planes, AddPlane, new IAPPlaneInfo("Rs__La_5FN", eNation.rus, 1000)),
		new IAPSkuItem("sku_warplanes_plane_me262", false, "$1.99", "IAP/Plane", IAPShopWindow.eCategory.planes, AddPlane, new IAPPlaneInfo("Gs__Me262", eNation.ger, 1000))
	};

	public static IAPSkuItem[] GetAllItems() {
		return items;
	}

	public static IAPSkuItem FindItem(string sku) {
		for (int i = 0; i < items.Length; i++) {
			if (items[i].sku == sku) {
				return items[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The SKU that sells this plane, or empty. The plane is matched by its prefab's name, so a
	/// copy named "(Clone)" matches too.
	/// </summary>
	public static string FindSkuOfPlane(PlaneBody planeBody) {
		string prefabID = planeBody.gameObject.name.Replace("(Clone)", string.Empty);
		for (int i = 0; i < items.Length; i++) {
			IAPPlaneInfo info = items[i].customValObj as IAPPlaneInfo;
			if (info != null && info.prefabID == prefabID) {
				return items[i].sku;
			}
		}
		return string.Empty;
	}

	public static string GetPlanePrefabID(string sku) {
		IAPSkuItem item = FindItem(sku);
		IAPPlaneInfo info = item != null ? item.customValObj as IAPPlaneInfo : null;
		return info != null ? info.prefabID : string.Empty;
	}

	public static bool IsPremiumModeSku(string sku) {
		IAPSkuItem item = FindItem(sku);
		return item != null && item.purchaseItemCallback == (Action<IAPSkuItem>)AddPremiumDays;
	}

	/// <summary>
	/// A pack gives the list of its boosters and tokens. Any other item gives its description, or
	/// empty when only contents are asked for.
	/// </summary>
	public static string GetInfo(string sku, bool onlyContents) {
		IAPSkuItem item = FindItem(sku);
		if (item == null) {
			return string.Empty;
		}
		IAPBoostersTokensPack pack = item.customValObj as IAPBoostersTokensPack;
		if (pack == null) {
			return onlyContents ? string.Empty : Trl.Get("tIAP_" + sku + "_D");
		}
		string text = string.Empty;
		for (int i = 0; i < pack.boosters.Length; i++) {
			text += Premium.GetBoosterName((int)pack.boosters[i]) + "\n";
		}
		for (int i = 0; i < pack.tokens.Length; i++) {
			text += Premium.GetTokenName((int)pack.tokens[i].token, false) + (pack.tokens[i].count > 1 ? " x" + pack.tokens[i].count : string.Empty) + "\n";
		}
		return text.TrimEnd('\n');
	}

	// ---- what a purchase gives

	static void AddGold(IAPSkuItem item) {
		Player.AddGold(item.customValInt);
	}

	static void AddPremiumDays(IAPSkuItem item) {
		Premium.AddPremiumModeDays(item.customValInt);
	}

	static void WithdrawBank(IAPSkuItem item) {
		Premium.WithdrawGoldFromTheBank();
	}

	static void AddBomberTokens(IAPSkuItem item) {
		for (int i = 0; i < item.customValInt; i++) {
			Premium.AddToken(eToken.callBombers);
		}
	}

	static void AddFighterTokens(IAPSkuItem item) {
		for (int i = 0; i < item.customValInt; i++) {
			Premium.AddToken(eToken.callFighters);
		}
	}

	static void AddPack(IAPSkuItem item) {
		IAPBoostersTokensPack pack = (IAPBoostersTokensPack)item.customValObj;
		for (int i = 0; i < pack.boosters.Length; i++) {
			Premium.AddBooster(pack.boosters[i], pack.boostersTimeMinutes);
		}
		for (int i = 0; i < pack.tokens.Length; i++) {
			for (int j = 0; j < pack.tokens[i].count; j++) {
				Premium.AddToken(pack.tokens[i].token);
			}
		}
		Player.AddExp(pack.addExperiencePoints);
	}

	/// <summary>
	/// The plane joins the player's planes as a bought one does in PlayerPlanes, marked fromIAP,
	/// with the silver that comes with it.
	/// </summary>
	static void AddPlane(IAPSkuItem item) {
		IAPPlaneInfo info = (IAPPlaneInfo)item.customValObj;
		PlayerPlane plane = new PlayerPlane();
		plane.prefabID = info.prefabID;
		plane.fromIAP = true;
		if (PlayerPlanes.instance != null) {
			plane.colorID = PlayerPlanes.instance.newPlaneColorID;
		}
		plane.InitPilots();
		plane.InitUpgrades();
		plane.InitHP();
		Player.AddPlayerPlane(plane);
		Player.AddSilver(info.addSilver);
	}
}
