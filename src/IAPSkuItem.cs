/*
 * Describes one shop SKU: its identifier, whether it is consumable, a display price, a material
 * path, an IAPShopWindow category and a callback that receives the item itself. The four
 * constructors differ only in which custom value (int, string or object) they set, and they reset
 * the other two to 0, empty or null. The raw price argument is kept in priceOrg, while price holds
 * the part of it before any slash, as worked out by GetPlatformPrice during construction.
 */
using System;
using UnityEngine;

public class IAPSkuItem
{
	public IAPSkuItem(string _sku, bool _consumable, string _price, string _materialPath, IAPShopWindow.eCategory _uiCategory, Action<IAPSkuItem> _purchaseItemCallback) {
		this.sku = _sku;
		this.consumable = _consumable;
		this.priceOrg = _price;
		this.price = IAPSkuItem.GetPlatformPrice(_price);
		this.materialPath = _materialPath;
		this.uiCategory = _uiCategory;
		this.purchaseItemCallback = _purchaseItemCallback;
		this.customValInt = 0;
		this.customValStr = string.Empty;
		this.customValObj = null;
	}

	public IAPSkuItem(string _sku, bool _consumable, string _price, string _materialPath, IAPShopWindow.eCategory _uiCategory, Action<IAPSkuItem> _purchaseItemCallback, int _customValInt) {
		this.sku = _sku;
		this.consumable = _consumable;
		this.priceOrg = _price;
		this.price = IAPSkuItem.GetPlatformPrice(_price);
		this.materialPath = _materialPath;
		this.uiCategory = _uiCategory;
		this.purchaseItemCallback = _purchaseItemCallback;
		this.customValInt = _customValInt;
		this.customValStr = string.Empty;
		this.customValObj = null;
	}

	public IAPSkuItem(string _sku, bool _consumable, string _price, string _materialPath, IAPShopWindow.eCategory _uiCategory, Action<IAPSkuItem> _purchaseItemCallback, string _customValStr) {
		this.sku = _sku;
		this.consumable = _consumable;
		this.priceOrg = _price;
		this.price = IAPSkuItem.GetPlatformPrice(_price);
		this.materialPath = _materialPath;
		this.uiCategory = _uiCategory;
		this.purchaseItemCallback = _purchaseItemCallback;
		this.customValInt = 0;
		this.customValStr = _customValStr;
		this.customValObj = null;
	}

	public IAPSkuItem(string _sku, bool _consumable, string _price, string _materialPath, IAPShopWindow.eCategory _uiCategory, Action<IAPSkuItem> _purchaseItemCallback, object _customValObj) {
		this.sku = _sku;
		this.consumable = _consumable;
		this.priceOrg = _price;
		this.price = IAPSkuItem.GetPlatformPrice(_price);
		this.materialPath = _materialPath;
		this.uiCategory = _uiCategory;
		this.purchaseItemCallback = _purchaseItemCallback;
		this.customValInt = 0;
		this.customValStr = string.Empty;
		this.customValObj = _customValObj;
	}
	
	public string sku = string.Empty;
	public string price = string.Empty;
	/// <summary>
	/// This is the unmodified price argument. Because both fields are public and are set only in
	/// the constructors, changing one of them later does not update the other.
	/// </summary>
	public string priceOrg = string.Empty;
	public string materialPath = string.Empty;
	public bool consumable;
	public IAPShopWindow.eCategory uiCategory;
	/// <summary>
	/// Because the callback receives the item itself, one handler can serve several SKUs and read
	/// their custom values.
	/// </summary>
	public Action<IAPSkuItem> purchaseItemCallback;
	public int customValInt;
	public string customValStr = string.Empty;
	public object customValObj;
	
	/// <summary>
	/// Returns the text before the first slash, so "0.99/1.99" gives "0.99". Input without a slash
	/// comes back unchanged. A null argument throws, because IndexOf is called on it.
	/// </summary>
	private static string GetPlatformPrice(string _price) {
		int slash = _price.IndexOf("/");
		if (slash < 0) {
			return _price;
		}
		return _price.Substring(0, slash);
	}
}
