/*
 * Builds the premium store window. Each time it is enabled it rebuilds a vertical list of purchase
 * entries for the selected category by cloning hidden templates. A pack's info button swaps that
 * list for a single entry plus one row per booster and token in the pack. OnSelectCategory and
 * OnViewBoosterTokenPackPreview both start with ClearCurrentItems, so currentSku and currentItems
 * are rebuilt in step, index for index. currentBoosterTokenPackPreviewSku records whether a
 * preview is showing, which decides whether OnClickClose goes back to the list or hides the
 * window. The planes category rotates through unowned planes of the player's nation.
 */
using UnityEngine;
using System.Collections.Generic;


public class IAPShopWindow : MonoBehaviour
{
	public GameObject itemTemplate;
	public GameObject itemTemplateMulti;
	/// <summary>
	/// Vertical step between list entries before MUI_data.scale is applied; each clone is placed
	/// this far below or above the previous one, as its sign gives.
	/// </summary>
	public float itemsOffsetY;

	public GameObject boosterTokenTemplate;
	public float boosterOffsetY;

	public GameObject noMorePlanesInfo;

	/// <summary>
	/// Indexed by the integer value of eCategory, so slot 0 belongs to none and the array must be
	/// longer than the highest category used.
	/// </summary>
	public GameObject[] categoryButtons;
	public GameObject selectCategoryButton;

	public GameObject anchorTop;
	public GameObject anchorBottom;


	/// <summary>
	/// Non-empty only while a pack preview is shown; OnSelectCategory resets it to empty.
	/// </summary>
	private string currentBoosterTokenPackPreviewSku;



	public enum eCategory
	{
		none 		 = 0,

		bestsellers  = 1,
		goldAndPremium = 2,
		planes 		 = 3,
		boostersAndTokens = 4
	}
	/// <summary>
	/// Kept across disable and enable, so reopening the window shows the last chosen category.
	/// </summary>
	private eCategory currentCategory 			= eCategory.bestsellers;
	private List<string> currentSku 		 	= new List<string>();
	private List<GameObject> currentItems 	 	= new List<GameObject>();

	/// <summary>
	/// Fixed order for the bestsellers tab; OnSelectCategory may drop remove_ads from it and put an
	/// active promo sku in front.
	/// </summary>
	public static string[] bestsellersItems 	= { IAPSku.sku_warplanes_gold_2800,
													IAPSku.sku_warplanes_premium_14d,
													IAPSku.sku_warplanes_remove_ads,
													IAPSku.sku_warplanes_pack_2
												};



	/// <summary>
	/// The templates stay hidden so that only their clones appear in the list.
	/// </summary>
	void Awake()
	{
		itemTemplate.SetActive(false);
		itemTemplateMulti.SetActive(false);
		boosterTokenTemplate.SetActive(false);
		noMorePlanesInfo.SetActive(false);
	}

    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
	{

	}


	void OnEnable()
	{
		// Rebuilding on every enable picks up purchases and promotions that changed while the
		// window was closed.
		OnSelectCategory((int)currentCategory);

		if(BaseMenu.instance != null)
			BaseMenu.instance.OnOpenedPremiumStore();
    }


    void OnSelectCategory(int category)
	{
		// Also the handler for the category buttons; category must be a valid eCategory value and
		// a valid index into categoryButtons.
		currentCategory = (eCategory)category;

		currentBoosterTokenPackPreviewSku = string.Empty;

		// Moves the highlight onto the chosen tab and tints it when the UI is driven by a
		// joystick.
		if(selectCategoryButton != null && categoryButtons[(int)currentCategory] != null)
		{
			selectCategoryButton.transform.position = categoryButtons[(int)currentCategory].transform.position;
            selectCategoryButton.GetComponent<Renderer>().material.color = ControllerInput.HaveUIInputFromJoystick() ?
                BaseMenu.selectorColorWithController : Color.white;
        }

		int i;
		ControllerSelectionWindow controllerScript = this.gameObject.GetComponent<ControllerSelectionWindow>();
		if(controllerScript != null)
			controllerScript.defaultFirstSelected = categoryButtons[(int)currentCategory];

        
        ClearCurrentItems();



        noMorePlanesInfo.SetActive(false);
        IAPSkuItem[] itemsList = IAPSku.GetAllItems();

        switch (currentCategory)
		{
			case eCategory.bestsellers:
				
				// Only the first remove_ads match is checked; it is removed when ads are already
				// off, and the loop stops either way.
				currentSku.AddRange(bestsellersItems);
				for(i = 0; i < currentSku.Count; i++)
					if(currentSku[i] == IAPSku.sku_warplanes_remove_ads)
					{
						if(Player.HasRemovedAds())
							currentSku.RemoveAt(i);
						break;
					}


                // check active promo item
                    int  cntActiveGoldPromo;
                  string skuActiveGoldPromo;
                  string pseudoActiveGoldPromo;
                     int goldActiveGoldPromo;
                System.DateTime finishTimeActiveGoldPromo;
                // An active promotion moves its sku to the front, or inserts it there if it was
                // not in the list. Given A, B, P, C with promo P, the result is P, A, B, C.
                if (IAPManager.Instance().GetActiveIAPPromotion(out cntActiveGoldPromo, out skuActiveGoldPromo, out pseudoActiveGoldPromo, out goldActiveGoldPromo, out finishTimeActiveGoldPromo))
                {
                    // set sku promo item on first item in Bestsellers
                    for(i = 0; i < currentSku.Count; i++)
                        if(currentSku[i] == skuActiveGoldPromo)
                            break;
                    if (i < currentSku.Count)
                        currentSku.RemoveAt(i);
                    currentSku.Insert(0, skuActiveGoldPromo);
                }
                break;

			case eCategory.planes:
				List<string> currentSkuAll = new List<string>();

				for(i = 0; i < itemsList.Length; i++)
				{
					// Candidates are planes of the player's nation that the player does not own
					// yet.
					if(itemsList[i].uiCategory == currentCategory)
					{
						if(itemsList[i].customValObj != null && itemsList[i].customValObj is IAPPlaneInfo)
						{
							IAPPlaneInfo planeInfo = (IAPPlaneInfo)itemsList[i].customValObj;


							if((int)planeInfo.nation == Player.GetNation() && Player.GetPlayerPlane(planeInfo.prefabID) == null)
								currentSkuAll.Add(itemsList[i].sku);
						}
					}
				}

				if(currentSkuAll.Count > planesIAPMaxCnt)
				{
					// The start index advances once per window instance, so switching tabs inside
					// one instance keeps the same planes.
					if(firstPlaneFill)
					{
						firstPlaneFill = false;

                        // The static index is reused only for the same nation; otherwise the last
                        // value saved for this nation is read and advanced, or 0 is used the first
                        // time.
                        if (startPlaneIndex >= 0 && startPlaneIndexNation == Player.GetNation())
                        	startPlaneIndex += planesIAPMaxCnt;
                    	else
                    	{
                    		if(PlayerPrefs.HasKey("IAPShop_StartPlaneIndex_" + Player.GetNation()))
	                    	{
	                    		startPlaneIndex = PlayerPrefs.GetInt("IAPShop_StartPlaneIndex_" + Player.GetNation());
	                    		startPlaneIndex += planesIAPMaxCnt;
	                    	}
	                    	else
	                    		startPlaneIndex = 0;

                        	startPlaneIndexNation = Player.GetNation();
                    	}
					}


                    // Worked example with 5 candidates and a saved index of 4: it is advanced to
                    // 6, wrapped to 1, and planes 1 and 2 are shown.
                    if(startPlaneIndex >= currentSkuAll.Count)
                    	startPlaneIndex %= currentSkuAll.Count;
                    
					// The modulo wraps past the end. With start 4 of 5 candidates, planes 4 and 0
					// are shown.
					for(i = 0; i < planesIAPMaxCnt; i++)
						currentSku.Add(currentSkuAll[(startPlaneIndex + i) % currentSkuAll.Count]);

                    PlayerPrefs.SetInt("IAPShop_StartPlaneIndex_" + Player.GetNation(), startPlaneIndex);
				}
				else
					currentSku.AddRange(currentSkuAll);

				// The note appears only when the player already owns every plane of their nation.
				noMorePlanesInfo.SetActive(currentSku.Count == 0);
				break;


			case eCategory.goldAndPremium:
			case eCategory.boostersAndTokens:
				for(i = 0; i < itemsList.Length; i++)
				{
					if(itemsList[i].uiCategory == currentCategory)
						currentSku.Add(itemsList[i].sku);
				}
				break;
		}



		// Entries are laid out from the template's position, one scaled itemsOffsetY step apart.
		Vector3 itemPos = itemTemplate.transform.position;
		float fromScrollY = itemPos.y - (itemsOffsetY * MUI_data.scale) / 2;
		for(i = 0; i < currentSku.Count; i++)
		{
			GameObject newItem = CreateItem( currentSku[i], itemPos, false );
			currentItems.Add(newItem);
			itemPos.y += itemsOffsetY * MUI_data.scale;
		}

		float toScrollY = itemPos.y - (itemsOffsetY * MUI_data.scale) / 2;
		UpdateScroll(fromScrollY - toScrollY);
	}

	/// <summary>
	/// Must run before any list is refilled, since currentSku and currentItems are expected to
	/// match by index.
	/// </summary>
	void ClearCurrentItems()
	{
		currentSku.Clear();

		for(int i = 0; i < currentItems.Count; i++)
			if(currentItems[i] != null)
			{
				currentItems[i].SetActive(false);
				// Deactivating first hides the clone right away, because Destroy only takes effect
				// at the end of the frame.
				Destroy(currentItems[i]);
			}

		currentItems.Clear();

		MUI_Scroll scroll = gameObject.GetComponent<MUI_Scroll>();
		if(scroll == null)
			scroll = gameObject.GetComponentInChildren<MUI_Scroll>();
		if(scroll != null)
			scroll.AutoCalculateSize();
	}


	/// <summary>
	/// Finds the MUI_Scroll on this object or on a child and recalculates its size from the entries
	/// that now exist.
	/// </summary>
	void UpdateScroll(float height)
	{
		MUI_Scroll scroll = gameObject.GetComponent<MUI_Scroll>();
		if(scroll == null)
			scroll = gameObject.GetComponentInChildren<MUI_Scroll>();
		if(scroll != null)
			scroll.AutoCalculateSize();
	}


	void OnScrollDown()
	{
		MUI_Scroll scroll = gameObject.GetComponent<MUI_Scroll>();
		if(scroll == null)
			scroll = gameObject.GetComponentInChildren<MUI_Scroll>();
		if(scroll != null)
			scroll.ScrollToBottom();
	}


	/// <summary>
	/// Replaces the list with a preview of one pack: the pack's purchase entry first, then a row
	/// for each booster and each token.
	/// </summary>
	void OnViewBoosterTokenPackPreview(string sku)
	{
		ClearCurrentItems();

		currentBoosterTokenPackPreviewSku = sku;

		currentSku.Add(sku);
		Vector3 itemPos = itemTemplate.transform.position;
		float fromScrollY = itemPos.y - (itemsOffsetY * MUI_data.scale) / 2;
		GameObject simpleItem = CreateItem(sku, itemPos, true);

		currentItems.Add(simpleItem);


		IAPSkuItem skuInfo = IAPSku.FindItem(sku);

		// A sku with no pack data still shows its purchase entry, but gets no detail rows.
		if(skuInfo == null || skuInfo.customValObj == null || !(skuInfo.customValObj is IAPBoostersTokensPack))
			return;


		itemPos = boosterTokenTemplate.transform.position;


		IAPBoostersTokensPack pack = (IAPBoostersTokensPack)skuInfo.customValObj;

		GameObject child;
		for(int i = 0; i < pack.boosters.Length; i++)
		{
			// Whole days by integer division, for example 4320 minutes gives "3" and 1000 minutes
			// gives "0".
			child = CreateBoosterTokenItem(Trl.GetFormat("tIAPBoosterNameDaysFormat", Premium.GetBoosterName((int)pack.boosters[i]), (pack.boostersTimeMinutes / 60 / 24).ToString()),
										   Premium.GetBoosterDescription((int)pack.boosters[i], false),
										   Premium.GetBoosterMaterial((int)pack.boosters[i]), 
										   itemPos);

			currentItems.Add(child);

			itemPos.y += boosterOffsetY * MUI_data.scale;
		}

		for(int i = 0; i < pack.tokens.Length; i++)
		{
			// A count above 1 uses the format that shows the count; a single token uses the plain
			// name format.
			child = CreateBoosterTokenItem(Trl.GetFormat(pack.tokens[i].count > 1 ? "tIAPTokenNameMultipleCountFormat" : "tIAPTokenNameFormat", 
														 Premium.GetTokenName((int)pack.tokens[i].token), 
														 pack.tokens[i].count.ToString()),
										   Premium.GetTokenDescription((int)pack.tokens[i].token),
										   Premium.GetTokenMaterial((int)pack.tokens[i].token), 
										   itemPos);

			currentItems.Add(child);
			
			itemPos.y += boosterOffsetY * MUI_data.scale;
		}


		float toScrollY = itemPos.y - (boosterOffsetY * MUI_data.scale) / 2;
		UpdateScroll(fromScrollY - toScrollY);

		// Gives controller focus to the pack's purchase button so it can be bought straight away.
		ControllerSelectionWindow controllerScript = this.gameObject.GetComponent<ControllerSelectionWindow>();
		if(controllerScript != null)
		{
			Transform buttonTransform = simpleItem.transform.Find("ButtonPurchase");
			if(buttonTransform != null)
			{
				ControllerSelectable btnPurchase = buttonTransform.gameObject.GetComponent<ControllerSelectable>();
				if(btnPurchase != null)
					controllerScript.SelectObject(btnPurchase.gameObject);
			}
		}
	}

	/// <summary>
	/// Clones a list entry, ties its purchase script to sku and sets its flags. In a pack preview
	/// there is no info button.
	/// </summary>
	GameObject CreateItem(string sku, Vector3 itemPos, bool packPreview)
	{
        bool multi = false;

        IAPSkuItem skuItem = IAPSku.FindItem(sku);
        if (skuItem != null)
        {
            // Only the 5-unit bomber and fighter sku use the multi template, which offers three
            // sizes in one entry.
            if (skuItem.sku == IAPSku.sku_warplanes_bombers_5 || skuItem.sku == IAPSku.sku_warplanes_fighters_5)
                multi = true;
        }

        GameObject newItem = (GameObject)Instantiate(multi ? itemTemplateMulti : itemTemplate,
													 itemPos,
													 itemTemplate.transform.rotation);

		IAP_click_Purchase scp = newItem.GetComponent<IAP_click_Purchase>();
		if(scp == null)
			scp = newItem.GetComponentInChildren<IAP_click_Purchase>();
		if(scp != null)
		{
			scp.SetSku(sku);
			scp.boostersTokensPreview = packPreview;

            scp.setPurchasedTextOnPrice = true;
			scp.haveInfoButton = !packPreview && IAPSku.GetInfo(sku, true) != string.Empty;

			if(IAPSku.IsPremiumModeSku(sku) && Premium.IsPremiumMode())
			{
				scp.disablePurchaseConsumable = true;
				scp.disableConsumablePriceText = Trl.Get("tIAPPremiumModeActiveLabel");
			}


            if (multi)
            {
                // The labels become "x" plus each sku's customValInt, for example "x5 - {0}" where
                // {0} takes the price. They are applied only when the template has exactly two
                // extra purchase slots, which are given the 12 and 20 sku.
                if (scp.otherMultiPurchase.Length == 2)
                {
                    scp.priceTextFormat = "x" + skuItem.customValInt + " - {0}";

                    if (skuItem.sku == IAPSku.sku_warplanes_bombers_5)
                    {
                        skuItem = IAPSku.FindItem(IAPSku.sku_warplanes_bombers_12);
                        scp.otherMultiPurchase[0].SetSku(skuItem.sku);
                        scp.otherMultiPurchase[0].priceTextFormat = "x" + skuItem.customValInt + " - {0}";

                        skuItem = IAPSku.FindItem(IAPSku.sku_warplanes_bombers_20);
                        scp.otherMultiPurchase[1].SetSku(skuItem.sku);
                        scp.otherMultiPurchase[1].priceTextFormat = "x" + skuItem.customValInt + " - {0}";
                    }
                    else
                    {
                        skuItem = IAPSku.FindItem(IAPSku.sku_warplanes_fighters_12);
                        scp.otherMultiPurchase[0].SetSku(skuItem.sku);
                        scp.otherMultiPurchase[0].priceTextFormat = "x" + skuItem.customValInt + " - {0}";

                        skuItem = IAPSku.FindItem(IAPSku.sku_warplanes_fighters_20);
                        scp.otherMultiPurchase[1].SetSku(skuItem.sku);
                        scp.otherMultiPurchase[1].priceTextFormat = "x" + skuItem.customValInt + " - {0}";
                    }
                }
            }
        }

		// Parenting the clone to the template's parent keeps it inside the same scroll content,
		// and it is named after its sku.
		newItem.transform.parent = itemTemplate.transform.parent;
		newItem.name = scp.sku;
		newItem.SetActive(true);
		newItem.transform.localScale = itemTemplate.transform.localScale;

		return newItem;
	}

	/// <summary>
	/// Clones a detail row for a pack preview and fills in its name, description and icon.
	/// </summary>
	GameObject CreateBoosterTokenItem(string name, string description, Material iconMat, Vector3 itemPos)
	{
		GameObject newItem = (GameObject)Instantiate(boosterTokenTemplate,
													 itemPos,
													 boosterTokenTemplate.transform.rotation);

		IAPBoosterTokenItem itemScp = newItem.GetComponent<IAPBoosterTokenItem>();

		itemScp.textName.text = name;
		itemScp.textDescription.text = description;
		itemScp.icon.material = iconMat;

		newItem.transform.parent = boosterTokenTemplate.transform.parent;
		newItem.name = name;
		newItem.SetActive(true);
		newItem.transform.localScale = boosterTokenTemplate.transform.localScale;

		return newItem;
	}


	/// <summary>
	/// Handler for an entry's info button: it opens the pack preview for that entry's sku.
	/// </summary>
	void OnClickInfo(GameObject obj)
	{
		IAP_click_Purchase scp = obj.GetComponent<IAP_click_Purchase>();
		if(scp == null)
			scp = obj.GetComponentInChildren<IAP_click_Purchase>();
		if(scp != null)
			OnViewBoosterTokenPackPreview(scp.sku);
	}


	void OnClickClose()
	{
		// While a preview is showing, close goes back to the category list instead of hiding the
		// window.
		if(currentBoosterTokenPackPreviewSku != string.Empty)
		{
			// The sku is copied first because OnSelectCategory clears the preview field.
			string skuToCache = currentBoosterTokenPackPreviewSku;

			OnSelectCategory((int)currentCategory);

			ControllerSelectionWindow controllerScript = this.gameObject.GetComponent<ControllerSelectionWindow>();
			if(controllerScript != null)
			{
				// Index i in currentSku matches index i in currentItems, because OnSelectCategory
				// fills them in the same order.
				for(int i = 0; i < currentSku.Count; i++)
					if(currentSku[i] == skuToCache &&
					   i < currentItems.Count && currentItems[i] != null)
					{
						Transform buttonTransform = currentItems[i].transform.Find("ButtonPurchase");
						if(buttonTransform != null)
						{
							ControllerSelectable btnPurchase = buttonTransform.gameObject.GetComponent<ControllerSelectable>();
							if(btnPurchase != null)
								controllerScript.SelectObject(btnPurchase.gameObject);
						}
						break;
					}
			}
		}
		else
			this.gameObject.SetActive(false);
	}


	/// <summary>
	/// Once a premium-mode purchase has turned premium mode on, every premium-mode entry in the
	/// list is shown as active and can no longer be bought.
	/// </summary>
	void OnPurchasedItem(IAP_click_Purchase purchase)
	{
		if(IAPSku.IsPremiumModeSku(purchase.sku) && Premium.IsPremiumMode())
		{
			for(int i = 0; i < currentItems.Count; i++)
			{
				purchase = currentItems[i].GetComponent<IAP_click_Purchase>();
				if(purchase != null && IAPSku.IsPremiumModeSku(purchase.sku))
				{
					purchase.setPurchasedTextOnPrice = true;

					purchase.disablePurchaseConsumable = true;
					purchase.disableConsumablePriceText = Trl.Get("tIAPPremiumModeActiveLabel");
					purchase.UpdatePurchasedNonConsumable();
				}
			}
		}
	}


    /// <summary>
    /// At most this many planes are listed at once when more candidates exist.
    /// </summary>
    public static int planesIAPMaxCnt = 2;
    /// <summary>
    /// Static, so the rotation carries over between window instances; -1 means it has not been set
    /// in this session.
    /// </summary>
    private static int startPlaneIndex = -1;
    private static int startPlaneIndexNation = -1;
    private bool firstPlaneFill = true;
}

/// <summary>
/// Pack contents stored as an IAPSkuItem's customValObj. The preview reads the booster list, the
/// shared booster duration in minutes and the token counts.
/// </summary>
class IAPBoostersTokensPack
{
	public int boostersTimeMinutes;
	public int addExperiencePoints;

	public eBooster[] boosters;
	public TokenCount[] tokens;


	public IAPBoostersTokensPack()
	{

	}

	public IAPBoostersTokensPack(int _boostersTimeMinutes, int _addExperiencePoints, 
								 eBooster[] _boosters, TokenCount[] _tokens)
	{
		boostersTimeMinutes = _boostersTimeMinutes;
		addExperiencePoints = _addExperiencePoints;
		boosters = _boosters;
		tokens = _tokens;
	}
}


class TokenCount
{
	public eToken token;
	public int count;

	/// <summary>
	/// A token given without a count stands for one token.
	/// </summary>
	public TokenCount(eToken _token)
	{
		token = _token;
		count = 1;
	}

	public TokenCount(eToken _token, int _count)
	{
		token = _token;
		count = _count;
	}
}
