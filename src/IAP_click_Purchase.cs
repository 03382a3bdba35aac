using UnityEngine;

/// <summary>
/// A store button: shows its SKU's name, description, icon and price, and a click buys the SKU
/// through IAPManager. Once bought, purchasedMessage goes up to the window that holds the button
/// (IAPShopWindow.OnPurchasedItem, BankWindow.OnPurchasedBankWithdraw) with the button.
/// </summary>
public class IAP_click_Purchase : MonoBehaviour
{
	public string sku = string.Empty;
	public string purchasedMessage = "OnPurchasedItem";

	public TextMesh textName;
	public TextMesh textDescription;
	public TextMesh textPrice;
	public Renderer icon;
	public GameObject infoButton;

	/// <summary>
	/// A Trl key or a format, {0} being the price.
	/// </summary>
	public string priceTextFormat = "{0}";
	public bool setPurchasedTextOnPrice;
	public bool haveInfoButton;
	/// <summary>
	/// In a pack's preview the contents are listed below the row, so the row leaves out its
	/// description.
	/// </summary>
	public bool boostersTokensPreview;
	public bool disablePurchaseConsumable;
	public string disableConsumablePriceText = string.Empty;
	public IAP_click_Purchase[] otherMultiPurchase = new IAP_click_Purchase[0];


	void OnEnable()
	{
		UpdatePurchasedNonConsumable();
	}

	public void SetSku(string _sku)
	{
		sku = _sku;
		UpdatePurchasedNonConsumable();
	}

	bool CanPurchase(IAPSkuItem item)
	{
		return item != null && !disablePurchaseConsumable && (item.consumable || !Player.HasInAppPurchase(sku));
	}

	/// <summary>
	/// Refreshes the texts; a SKU that cannot be bought again shows the purchased text on its price
	/// when setPurchasedTextOnPrice is set.
	/// </summary>
	public void UpdatePurchasedNonConsumable()
	{
		IAPSkuItem item = IAPSku.FindItem(sku);
		if(item == null)
			return;

		if(textName != null)
			textName.text = Trl.Get("tIAP_" + sku);
		if(textDescription != null)
			textDescription.text = boostersTokensPreview ? string.Empty : IAPSku.GetInfo(sku, false);
		if(icon != null)
			icon.material = Resources.Load(item.materialPath) as Material;
		if(infoButton != null)
			infoButton.SetActive(haveInfoButton);

		if(textPrice != null)
		{
			if(setPurchasedTextOnPrice && disablePurchaseConsumable)
				textPrice.text = disableConsumablePriceText;
			else if(setPurchasedTextOnPrice && !CanPurchase(item))
				textPrice.text = Trl.Get("tIAPPurchased");
			else
				textPrice.text = string.Format(Trl.Has(priceTextFormat) ? Trl.Get(priceTextFormat) : priceTextFormat, item.price);
			textPrice.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
		}
	}

	void Click()
	{
		if(CanPurchase(IAPSku.FindItem(sku)))
			IAPManager.Instance().BuySku(sku, OnPurchased, true);
	}

	void OnPurchased(string purchasedSku)
	{
		UpdatePurchasedNonConsumable();
		SendMessageUpwards(purchasedMessage, this, SendMessageOptions.DontRequireReceiver);
	}
}
