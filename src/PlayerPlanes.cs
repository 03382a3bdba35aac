/*
 * Runs the hangar and plane shop screen: it shows one plane model at hangarPos, either an owned
 * plane picked by pIndex or a shop plane picked by sIndex from the nation's prefab array, and
 * fills the name, state, price and stats text for it. Start picks the nation array and colour,
 * then LoadPlayerPlane and LoadShopPlane each destroy the shown model before building the next
 * one. Buttons change plane state, the default flag, the loadout and purchases through Player, and
 * inShop decides whether next and previous browse owned or shop planes. Static fields expose the
 * shown plane and this instance to other code. BoosterTag and BoosterWindow show a booster icon
 * with its time and, after a click, its details.
 */
using UnityEngine;
using System.Collections;

public class PlayerPlanes : MonoBehaviour 
{
	public Transform hangarPos;
	/// <summary>
	/// Static and shared by every instance; it stays unset until Start has run its nation switch,
	/// and the static shop accessors below read it.
	/// </summary>
	static GameObject[] plane;

	public GameObject[] planeEN;
	public GameObject[] planeGER;
	public GameObject[] planeRUS;
	public GameObject[] planeUS;
	public GameObject[] planeJAP;

	public TextMesh tm;
	public TextMesh tmState;
	public CloudSave_Checkbox checkboxDefaultPlane;
	public TextMesh paramsTM;
	public TextMesh paramsListTM;

	public GameObject buttonInfo;

	public TextMesh tmP;

	public GameObject purchaseLoadout;
	public TextMesh purchaseLoadoutText;
	public GameObject purchaseLoadoutBkg;
	public IAP_click_Purchase iapPrice;

	public GameObject[] bombButtons;

	/// <summary>
	/// Model now standing in the hangar, owned or shop; each load destroys it before making the
	/// next one.
	/// </summary>
	public static GameObject currentPlane;
	int pIndex;
	int sIndex;
	public static PlayerPlane playerPlane;
	public static PlaneBody planeBody;

	public static PlayerPlanes instance;
	/// <summary>
	/// Four entries per nation: nation n uses entries n*4 to n*4+3, from smallest to largest bomb,
	/// as GetBombName indexes them.
	/// </summary>
	public static string[] bombName = {"100 lbs", "250 lbs", "500 lbs", "1000 lbs",
		"100 lbs", "250 lbs", "500 lbs", "1000 lbs",
		"FAB-100", "FAB-250", "FAB-500", "FAB-1000",
		"SC 100", "SC 250", "SC 500", "SC 1000",
		"No.3 (70 lb)", "No.6 (139 lb)", "No.25 (550 lb)", "No.50 (1100 lb)"
	};
	[HideInInspector]
	public int newPlaneColorID = 3; // при создании новых игроков (стадия tut00), чтобы цвет сохранялся в коде, как и положено

	bool inShop;

	Vector3 purchaseLoadBkgInitialPos = Vector3.zero;
	Vector3 purchaseLoadBkgInitialScale = Vector3.zero;

	public IEnumerator Start()
	{
		// Set before the waits so the static LoadPlane(int) and PrintState can reach this object.
		instance = this;

		// Three frames pass before the nation is read and the first owned plane is shown.
		yield return null; yield return null; yield return null;
		switch(Player.GetNation())
		{
			case Player.RUSSIA: 
				plane = planeRUS; 
				newPlaneColorID = 230;
				break;
			case Player.GERMANY: 
				plane = planeGER; 
				newPlaneColorID = 300;
				break;
			case Player.ENGLAND: 
				plane = planeEN; 
				newPlaneColorID = 100;
				break;
			case Player.USA: 
				plane = planeUS; 
				newPlaneColorID = 1;
				break;
			case Player.JAPAN: 
				plane = planeJAP; 
				newPlaneColorID = 400;
				break;
			default: // или нет самолётов игрока (новый игрок). тогда по умолчанию цвет английский
				plane = planeEN; 
				newPlaneColorID = 100;
				break;
		}
		// pIndex is still 0 here, so the first plane in the player's list is shown.
		LoadPlayerPlane();
	}

	public static int GetShopPlanesCount()
	{
		return plane.Length;
	}

	public static GameObject GetShopPlane(int i)
	{
		return plane[i];
	}

	public static void Log(string l)
	{
	}

	public static void LoadPlane(GameObject p)
	{
		// Searches from the last owned plane down, so if two entries share the prefab the later
		// one is loaded; with no match nothing changes.
		int c = Player.GetPlanesCount();	
		
		Log("LoadPlane "+p+c);
		while(c-->0)
		{
			if(Player.GetPlayerPlane(c).GetPrefab()==p)
			{ 
				LoadPlane(c);
				return;
			}	
		}
	}

	public static void LoadPlane(int i)
	{
		Log("LoadPlane "+i);
		instance.pIndex = i;
		instance.LoadPlayerPlane();
	}

	void LoadPlayerPlane()
	{
		if(currentPlane!=null) Destroy(currentPlane);
		playerPlane = Player.GetPlayerPlane(pIndex);

		// Owned planes are built from the Resources folder by prefabID, while shop planes are
		// built straight from the nation array.
		currentPlane = (GameObject)Instantiate(Resources.Load("Planes/"+playerPlane.prefabID), hangarPos.position, hangarPos.rotation);

		Log("playerPlane.colorID ="+playerPlane.colorID);
		// A positive colorID selects a preset colour; zero or less falls back to the plane's own
		// colorSetup.
		if (playerPlane.colorID > 0)
			currentPlane.SendMessage("SetColorID", playerPlane.colorID);
		else
			currentPlane.SendMessage("SetColorSetup", playerPlane.colorSetup);

		Log("PPs ColorID "+playerPlane.colorID + " csetup :" +  playerPlane.colorSetup);
		planeBody = currentPlane.GetComponent<PlaneBody>();

		// Only planes with a BombBay get the saved loadout, since the default SendMessage reports
		// an error when no component receives it.
		if(currentPlane.GetComponent<BombBay>()!=null)
			currentPlane.SendMessage("LoadBombs", playerPlane.loadoutID);

		if(paramsTM) paramsTM.text = GetPlaneParamText(planeBody, playerPlane);
		PrintName();
		BaseCamera.UpdateViewParams();
		StartCoroutine(SetHPLater());
	}

	// если в Start сделать HP player.hp , то при starts упадёт забудет
	IEnumerator SetHPLater() // для new players
	{
		// HP is applied one frame after the model is created rather than at once.
		yield return null;
		currentPlane.GetComponent<Hull>().SetHP(playerPlane.HP);
	}

	public void PrintStats()
	{	
		if (paramsTM)
			paramsTM.text = GetPlaneParamText(planeBody, playerPlane);
	}

	public void ShowNextPlane()
	{
		// Wraps to the first plane after the last, for example index 3 of 4 planes goes to 0.
		pIndex = (pIndex+1)%Player.GetPlanesCount();
		LoadPlayerPlane();
	}

	public void ShowPrewPlane()
	{
		if(pIndex>0) pIndex--;
		else pIndex = Player.GetPlanesCount()-1;
		LoadPlayerPlane();
	}

	// как предыдущие для работающих самолётов
	public void ShowNextReadyToFlyPlane(int dir)
	{
		// At most one full lap: with dir 1 and 4 planes, four steps bring pIndex back to its
		// start, and if no plane is ready (state 1 with pilots) nothing is loaded while pIndex
		// keeps the moved value.
		for(int i = 0; i< Player.GetPlanesCount(); i++)
		{
			pIndex += dir;
			
			if(pIndex >= Player.GetPlanesCount()) 
			{
				pIndex = 0;
			} else if(pIndex < 0) 
			{
				pIndex = Player.GetPlanesCount()-1;
			}
			
			if(Player.GetPlayerPlane(pIndex).state != 1 || 
			   !Player.GetPlayerPlane(pIndex).HasPilots()) continue;
			
			LoadPlayerPlane();
			break;
		}
	}

	public void ChangePlaneState()  // fly / repair button press
	{
		// States are 0 not ready, 1 ready to fly, 2 needs repair; a ready plane goes back to 0
		// with no checks.
		switch(playerPlane.state)
		{
		case 0: TrySetFly(); break;
		case 1: playerPlane.state=0; break;
		case 2: TryStartRepair(); break;
		}
		PrintName();
	}

	public void OnSwitchIsDefaultPlane()  // default plane checkbox change
	{
		if (playerPlane == null)
			return;
		// Keeps at most one default plane: unticking only clears this one, ticking first clears
		// every owned plane.
		if (playerPlane.isDefaultPlane) {
			playerPlane.isDefaultPlane = false;
		} else {
			for(int i = 0; i < Player.GetPlanesCount(); i ++){
				PlayerPlane pp = Player.GetPlayerPlane(i);
				if (pp != null) {
					pp.isDefaultPlane = false;
				}
			}
			playerPlane.isDefaultPlane = true;
		}
		PrintName();
	}

	public void TrySetFly()
	{
		if(!playerPlane.HasPilots())
		{
			Radio.MessageBase("NoPilots");
			MessageBox.Show(Trl.Get("t_NoPilots"));
			return;
		}
		// State is set to ready first and put back to 0 if fuel is short; for example 120 fuel
		// needed with 100 held reports 20 missing.
		playerPlane.state=1;

		int needFuel = Player.GetFuelAmountForPlanes() - Player.GetFuel();
		if (needFuel > 0)
		{
			Radio.MessageBase("MechanicNoFuelForPlane");
			MessageBox.ShowMechanic(Trl.GetFormat("t_MechanicNoFuelForPlane", "" + needFuel));
			playerPlane.state=0;
		}
	}

	public void TryStartRepair()
	{
		// Checks run in order workshops, then silver, and silver is only taken after both pass.
		if(!Player.HasFreeWorkshops())
		{
			Radio.MessageBase("NoFreeWorkshops");
			MessageBox.ShowMechanic(Trl.Get("t_NoFreeWorkshops"));
			return;
		}

		if(Player.GetSilver() < playerPlane.RepairCost())
		{
			Radio.MessageBase("NoSilverForRepairs");
			MessageBox.ShowMechanic(Trl.Get("t_NoSilverForRepairs"));
			return;
		}

		Player.AddSilver(-playerPlane.RepairCost());
		Player.repairsDone++;

		playerPlane.FinishRepair();
		Radio.MessageBase("MechanicPlaneRepaired");
		MessageBox.ShowMechanic(Trl.Get("t_MechanicPlaneRepaired"));
		Radio.Message(eRadio.planeRepaired);

		// The model's hull is repaired too, so the shown plane matches the repaired data.
		currentPlane.SendMessage("RepairHull");
	}

    public void SaveGameNow()
    {
        Player.Save();
    }

	public static void PrintState()
	{
		instance.PrintName();
	}
	
	void PrintName()
	{
		if(!tm) return;
		tm.text = planeBody.GetPlaneName();
		if (buttonInfo != null)
			buttonInfo.SetActive (Trl.HasTranslated(planeBody.myName + "_D"));

		if (tm.gameObject.activeInHierarchy)
			tm.gameObject.SendMessage ("TextChanged");

		// Missing pilots override states 0 and 1 but not state 2, whose text carries the repair
		// cost.
		if(playerPlane.state<2 && !playerPlane.HasPilots())
			tmState.text = Trl.Get("tPlaneState_noPilots");
		else
			tmState.text = Trl.GetFormat("tPlaneState_"+playerPlane.state, ""+playerPlane.RepairCost());
		if(tmState.gameObject.activeInHierarchy)
			tmState.gameObject.SendMessage ("TextChanged");

		if(!playerPlane.HasPilots() && playerPlane.state != 2) tmState.color = new Color(1, 0.9f, 0.5f, 1);
		else switch(playerPlane.state)
		{
			case 0: tmState.color = new Color(1, 1, 1, 1); break;  // not ready for air mission
			case 2: tmState.color = new Color(1, 0.7f, 0.7f, 1); break;  // need repair
			case 1: tmState.color = new Color(0.7f, 1, 0.7f, 1); break;  // ready to fly
		}
		// The default checkbox shows only for a ready plane with pilots once the tutorial step is
		// 100 or more.
		checkboxDefaultPlane.gameObject.SetActive(playerPlane.state == 1 && playerPlane.HasPilots() && !(Tutorial.GetStep()<100));
		checkboxDefaultPlane.isChecked = playerPlane.isDefaultPlane;
	}

	public void StartPlaneShop(GameObject p)
	{
		sIndex = 0;
		inShop = true;

		// If p is null or not in the array, sIndex stays 0.
		int i = plane.Length;
		while(i-->0)
		{
			if(plane[i]==p && p!=null) sIndex = i;
		}
		// An already owned plane is not shown for sale; ShowNextShopPlane moves on to the next one
		// the player lacks.
		if(Player.GetPlayerPlane(plane[sIndex])==null) LoadShopPlane();
		else { tmP.text = ""; ShowNextShopPlane(); }
	}

	public void EndPlaneShop()
	{
		if(inShop)
		{
			inShop = false;
			// Runs only if the shop was open, then returns to owned planes at the end of the list.
			pIndex = Player.GetPlanesCount()-1; // показать только что купленный самолёт (они в конце списка)
			LoadPlayerPlane();
		}
	}

	public void ResetIsShop () {
		inShop = false;
	}

	// магазин
	public void ShowNextShopPlane()
	{
		// Outside the shop the same button browses owned planes.
		if(!inShop)
		{
			ShowNextPlane();
			return;
		}

		// s keeps the start index so a full lap with nothing to buy leaves the shown plane
		// unchanged.
		int s = sIndex;
		sIndex = (sIndex+1)%plane.Length;
		int t=0;
		// This skips shop planes the player already owns and empty slots. The limit of 25 steps
		// stops the loop when every plane is owned and would otherwise circle for ever. The list is
		// assumed to be shorter than 25, or some planes would be skipped.
		while ((plane[sIndex]==null || Player.GetPlayerPlane(plane[sIndex])!=null) && t<25)
		{
			sIndex=(sIndex+1)%plane.Length;
			t++;
		}
		if (t>24) // no new plane available
		{
			sIndex=s;
			return ;
		}
		// The loop above passes the empty slots of the nation array too, so the slot reached here
		// holds a plane.
		if(plane[sIndex]!=null)
			LoadShopPlane();
		else 
			ShowNextShopPlane();
	}

	public void ShowPrewShopPlane()
	{
		if(!inShop)
		{
			ShowPrewPlane();
			return;
		}
		int s = sIndex;
		// Mirrors ShowNextShopPlane, stepping backwards and wrapping from 0 to the last index.
		if(sIndex>0) sIndex--;
		else sIndex = plane.Length-1;
		int t = 0;
		while ((plane[sIndex]==null || Player.GetPlayerPlane(plane[sIndex])!=null) && t<25)
		{
			if(sIndex>0) sIndex--;
			else sIndex = plane.Length-1;
			t++;
		}
		if (t>24) 
		{
			sIndex=s;
			return;
		}

		if(plane[sIndex]!=null)
			LoadShopPlane();
		else 
			ShowPrewShopPlane();
	}

	public static bool IsFreePlanePurchaseNow(int price)
	{
		// All three must hold: price at most 150, tutorial step exactly 56, and no more than two
		// non-premium planes owned.
		if(price<=150 && Tutorial.GetStep()==56 && Player.GetNonPremiumPlanesCount()<=2) // at start and after obtained first plane in the tutorial
		{
			return true;
		}
		return false;
	}

	public void TryPurchasePlane()
	{
		// Nothing happens if no model is shown or the shown shop plane is already owned.
		if(planeBody == null || Player.GetPlayerPlane(plane[sIndex])!=null) return; // player has no any planes, or the shop has none to sell

		string withCurrency = string.Empty;

		// A premium plane with a matching store SKU is bought through the in-app store, and the
		// rest of this method is skipped; the callback then finishes the purchase.
		if(planeBody.premiumOnly && Platform.useIAP)
		{
			withCurrency = IAPSku.FindSkuOfPlane(planeBody);
		}

		if(withCurrency.Length > 0)
		{
			IAPManager.Instance().BuySku(withCurrency, CallbackAfterPremiumPlanePurchase, false);
			return;
		}

		tm.text = planeBody.GetPlaneName();
		if (buttonInfo != null)
			buttonInfo.SetActive (Trl.HasTranslated(planeBody.myName + "_D"));

		// free plane
		bool bought = false;

		if(IsFreePlanePurchaseNow(Price())) 
		{
			bought = true;
		}

		if(!bought && Player.GetGold() < Price())
		{
			Radio.MessageBase("NotEnoughGoldToBuyPlane");
			MessageBox.ShowGoldInApp(Trl.GetFormat(Platform.paidGame ? 
			                                       "t_NotEnoughGoldToBuyPlane_paid" : "t_NotEnoughGoldToBuyPlane", planeBody.GetPlaneName(), ""+Price()));
			return;
		}

		// too many planes ?
		if(Player.GetPlanesCount()>=Player.structures[0] * Player.planesInHangar)
		{
			Radio.MessageBase("NotEnoughHangars");
			MessageBox.Show(Trl.Get("t_NotEnoughHangars"));
			BaseMenu.instance.menuButtonPlanes.SendMessage("Click");
			return;
		}

		// Gold is taken only after the free, gold and hangar checks have all passed.
		if(!bought) Player.AddGold(-Price());

		// The new plane gets the nation colour and fresh pilots, upgrades and HP before it joins
		// the player's list.
		playerPlane = new PlayerPlane();
		playerPlane.prefabID = plane[sIndex].name;
		playerPlane.colorID = newPlaneColorID;
		playerPlane.InitPilots();
		playerPlane.InitUpgrades();
		playerPlane.InitHP();
		Player.AddPlayerPlane(playerPlane);

		Radio.MessageBase("PlanePurchased");
		MessageBox.Show(Trl.GetFormat("t_PlanePurchased", playerPlane.GetName()));
		Radio.Message(eRadio.planePurchased);

		if(bought)Tutorial.AfterPurchasedFreePlane();

		Player.Save();
		tmP.text = ""+Price();
		BaseMenu.instance.menuButtonPlanes.SendMessage("Click");
	}

	void CallbackAfterPremiumPlanePurchase(string sku)
	{
		// Looks the bought plane up by the prefab ID tied to the SKU; if the player does not own
		// it yet nothing else happens.
		playerPlane = Player.GetPlayerPlane(IAPSku.GetPlanePrefabID(sku));  // показать купленный самолёт

		if(playerPlane == null) return;

		Radio.MessageBase("PlanePurchased");
		Radio.Message(eRadio.planePurchased);

		Player.Save();

		BaseMenu.instance.menuButtonPlanes.SendMessage("Click");
	}

	void LoadShopPlane()
	{
		if(currentPlane!=null) Destroy(currentPlane);

		currentPlane = (GameObject)Instantiate(plane[sIndex], hangarPos.position, hangarPos.rotation);

		// Shop planes always show in the nation's default colour.
		currentPlane.SendMessage("SetColorID", newPlaneColorID);
		planeBody = currentPlane.GetComponent<PlaneBody>();

		if (tm)
			tm.text = planeBody.GetPlaneName();

		if (buttonInfo != null)
			buttonInfo.SetActive (Trl.HasTranslated(planeBody.myName + "_D"));

		if(tmP)  // price or purchase with premium sku
		{
			string withCurrency = string.Empty;

			if(planeBody.premiumOnly && Platform.useIAP)
			{
				withCurrency = IAPSku.FindSkuOfPlane(planeBody);
			}
			
			// With a SKU the store price widget replaces the gold price text.
			if(withCurrency.Length > 0)
			{
				tmP.gameObject.SetActive(false);
				iapPrice.gameObject.SetActive(true);
				iapPrice.SetSku(withCurrency);
			} else
			{
				iapPrice.gameObject.SetActive(false);
				tmP.gameObject.SetActive(true);

				if(IsFreePlanePurchaseNow(Price()))
				{
					tmP.text = Trl.Get("tPlanePriceFree");
				} else
				{
					tmP.text = ""+Price();
				}
				if(tmP.gameObject.activeInHierarchy)
					tmP.gameObject.SendMessage("TextChanged");
			}
		}

		if (paramsTM)
			paramsTM.text = GetPlaneParamText(planeBody, null);

		BaseCamera.UpdateViewParams();
	}

	public int Price()
	{
		float k = 1;
		// The merchant booster halves the price. The result is cut down to a whole number, so
		// 301 becomes 150.
		if(Premium.HasBooster((int)eBooster.merchant)) k = 0.5f;
		// Uses the shown model's price, so it is only valid while a model is loaded.
		return (int)(planeBody.price *k);
	}

	public void Loadout(int id)
	{
		if (playerPlane != null) {
			// The radio message plays only when the loadout really changes, yet bombs and rockets
			// are reloaded either way.
			if (playerPlane.loadoutID != id) {
				Radio.Message(eRadio.bombsLoaded);
			}
			playerPlane.loadoutID = id;
			currentPlane.SendMessage ("LoadBombs", id);
			// DontRequireReceiver lets planes without rockets ignore this message without an
			// error.
			currentPlane.SendMessage ("FillRockets", null, SendMessageOptions.DontRequireReceiver);
			PrintStats ();
		}
	}

	string GetBombName(eMissile m)
	{
		if(m == eMissile.torpedo)
			return Trl.Get("tTorpedo");

		// Torpedoes have their own text; any other missile type not listed here uses the smallest
		// bomb entry, t = 0.
		int t=0;
		switch(m)
		{ 
			case eMissile.bombMed: t=1; break;
			case eMissile.bombBig: t=2; break;
			case eMissile.bombHuge: t=3; break;
		}

		int nation = Player.GetNation();
		// For example nation 2 with bombBig gives entry 10.
		return bombName[nation*4+t];
	}

	/// <summary>
	/// Besides returning the value column, this sets paramsListTM to the labels, toggles
	/// bombButtons and, in the shop, starts the loadout panel; pp is null for shop planes.
	/// </summary>
	public string GetPlaneParamText(PlaneBody pb, PlayerPlane pp)
	{
		if(pb==null) return string.Empty;
		Hull h = pb.GetComponent<Hull>();
		if(h==null) return string.Empty;

		int maxSpeed = pb.maxSpeed;
		string climbAngle = ""+pb.climbAngle+"°";
		int upgradeValue = 0;
		if(pp!=null)
		{
			if(pp.GetUpgrade(ePU.climb)!=0)
			{
				// Each climb upgrade level adds 3 degrees, so level 2 shows as "+6°".
				upgradeValue = pp.GetUpgrade(ePU.climb) * 3;
				climbAngle = climbAngle + "+" + upgradeValue + "°";
			}
		}

		string s_overdrive = ""+pb.overdrive;
		if(pp!=null)
		{
			if(pp.GetUpgrade(ePU.overdrive)!=0)
			{
				upgradeValue = pp.GetUpgrade(ePU.overdrive);
				s_overdrive = s_overdrive + "+" + upgradeValue;
			}
		}


		string dmg = null;
		// An owned damaged plane shows current over max HP, such as 40/100; full health and shop
		// planes show max only.
		if(pp!=null)
		{
			if(pp.HP < h.maxHP)
			{
				dmg = ""+pp.HP+"/"+h.maxHP;
			} else
			{
				dmg = ""+h.maxHP;
			}
		} else
		{
			dmg = ""+h.maxHP;
		}

		string armor = ""+h.armor;
		if(pp!=null)
		{
			if(pp.GetUpgrade(ePU.armor)!=0)
			{
				armor = armor + "+" + pp.GetUpgrade(ePU.armor);
			}
		}

		// This string starts as the dash shared by every missing weapon and is then reused for the
		// cannon barrel count.
		string userDefinedEnergyDamage_mgCaliber = "-";

		string rocketsCount = userDefinedEnergyDamage_mgCaliber;
		string explosiveBombKg = userDefinedEnergyDamage_mgCaliber;
		string cannonAmmunitionCountBarrells = userDefinedEnergyDamage_mgCaliber;

		string torpedosCount = userDefinedEnergyDamage_mgCaliber;

		if(pb.cannon!=null)
		{
			userDefinedEnergyDamage_mgCaliber = "" + pb.cannon.barrelsCount + "x";
		}

		RocketBay rb = pb.GetComponent<RocketBay>();
		if(rb!=null)
		{
			rocketsCount = ""+rb.rockets;
		}

		BombBay bb = pb.GetComponent<BombBay>();


		// All five buttons are hidden first, so planes with fewer loadouts leave no stale buttons.
		for(int k=0; k<5; k++)
		{
			bombButtons[k].SetActive(false);
		}


		if(bb!=null && bb.loadout.Length > 0)
		{
			string pdescr = string.Empty;

			for(int j=0; j<bb.loadout.Length; j++)
			{
				int bs = bb.loadout[j].bombs;
				int r = bb.loadout[j].rockets;
				
				string option = string.Empty;
				
				if(bs>0)
				{
					option += ""+bs+"x "+GetBombName(bb.loadout[j].bombType);
				}
				
				if(r>0 && bs>0) option += "\n";

				if(r>0)
				{
					option += ""+r+"x "+Trl.Get("tRocket");
				}

				// In the hangar each loadout gets its own button; in the shop all options are
				// joined with blank lines into one text.
				if(!inShop)
				{
					bombButtons[j].SetActive(true);
					bombButtons[j].GetComponent<TextMesh>().text = option;
				} else
				{
					if(pdescr.Length>0) pdescr+="\n\n";
					pdescr+= option;
				}
			 
			}

			if(!inShop)
			{
				bombButtons[4].SetActive(true);
				// Button 4 serves as a marker placed just in front of the selected loadout's
				// button.
				bombButtons[4].transform.position = bombButtons[pp.loadoutID].transform.position + new Vector3(0, 0, -0.2f);
			} else
			{
				StartCoroutine(ShowPurchaseLoadout(pdescr));
			}


		} else purchaseLoadout.SetActive(false);

		if(bb!=null)
		{
			explosiveBombKg = ""+bb.kg+" kg";
		}

		Cannon20mm c20 = pb.GetComponent<Cannon20mm>();
		string cannonCaliber = "20";
		if(c20!=null)
		{
			cannonCaliber = ""+c20.caliber;
			cannonAmmunitionCountBarrells = ""+c20.barrelsCount+"x "+c20.ammo;
			if(pp!=null)
			{
				if(pp.GetUpgrade(ePU.rounds)!=0)
				{
					// Each rounds upgrade level adds 30% of base ammo, cut to a whole number:
					// level 2 with 100 rounds shows "+60".
					upgradeValue = (int)(pp.GetUpgrade(ePU.rounds)*c20.ammo*0.3f);
					cannonAmmunitionCountBarrells += "+"+upgradeValue;
				}
			}
		}

		TorpedoBay tb = pb.GetComponent<TorpedoBay>();

		if(tb!=null)
		{
			torpedosCount = ""+tb.torpedos;
		}

		paramsListTM.text = Trl.GetFormat("tPlaneParams", cannonCaliber);

		string tCrew = ""+pb.pilotType.Length;  // uses pilotType instead of pilots

		int fuel;
		// Owned planes report their own fuel; shop planes use the prefab's value for argument 0.
		if (pp != null)
			fuel = pp.GetFuel();
		else 
			fuel = pb.GetFuel (0);
		
		// Converts metres per second to km/h: 100 becomes 360.
		maxSpeed=(int)(maxSpeed * 3.6f);
		// Values are one per line in a fixed order, with blank lines between the groups.
		string paramsListTM_value = tCrew+"\n"+ fuel + "\n\n" + maxSpeed + "km/h\n" + climbAngle + "\n" + s_overdrive+"s\n" + dmg + "\n" + armor + "\n\n" + 
			userDefinedEnergyDamage_mgCaliber+"\n"+cannonAmmunitionCountBarrells+"\n"+rocketsCount+"\n"+explosiveBombKg+"\n"+torpedosCount;
		
		return paramsListTM_value;
	}

	IEnumerator ShowPurchaseLoadout(string purchaseDescr)
	{
		// A hidden panel is switched off and the code waits one frame before showing it, so the
		// text sizes are worked out again.
		if(!purchaseLoadoutText.gameObject.activeInHierarchy)
		{
			purchaseLoadout.SetActive(false); // hide & show & recalcute sizes next frame
			yield return null;
		}
		purchaseLoadout.SetActive(true);
		// A zero height marks that the background's first position and scale have not been stored
		// yet; they are stored once and reused.
		if(purchaseLoadBkgInitialScale.y == 0)
		{
			purchaseLoadBkgInitialPos = purchaseLoadoutBkg.transform.localPosition;
			purchaseLoadBkgInitialScale = purchaseLoadoutBkg.transform.localScale;
		}

		purchaseLoadout.SetActive(true);
		purchaseLoadoutText.text = purchaseDescr;
		MUI_setup_TextArea sta = purchaseLoadoutText.GetComponent<MUI_setup_TextArea>();
		if(sta!=null)
			sta.Calculate();

		Vector3 scale = purchaseLoadoutBkg.transform.localScale;
		// Height follows the text height in UI units plus 0.1, and never falls below the first
		// height.
		scale.y = ((purchaseLoadoutText.GetComponent<Renderer>().bounds.size.y/ MUI_data.scale) + 0.1f);
		if(scale.y < purchaseLoadBkgInitialScale.y) scale.y = purchaseLoadBkgInitialScale.y;
		purchaseLoadoutBkg.transform.localScale = scale;

		Vector3 pos = purchaseLoadoutBkg.transform.localPosition;
		// topmost position mustbe the same
		pos.y = purchaseLoadBkgInitialPos.y - (purchaseLoadoutBkg.transform.localScale.y - purchaseLoadBkgInitialScale.y)/2;
		purchaseLoadoutBkg.transform.localPosition = pos;
	}
	
	public void Update()
	{


		// Controller prev and next go through the shop methods, which browse owned planes when the
		// shop is closed.
		if(tm.gameObject.activeInHierarchy && !ControllerInput.HaveUIInputFromJoystick())
		{
			if (ControllerInput.GetUIActionPrev())
				ShowPrewShopPlane ();
			if (ControllerInput.GetUIActionNext())
				ShowNextShopPlane ();
		}
	}
}

/// <summary>
/// Shows a booster's icon and remaining time while Premium reports the booster active, and hides
/// both otherwise.
/// </summary>
public class BoosterTag : MonoBehaviour
{
	public eBooster booster;
	public Renderer icon;
	public TextMesh tm;
	
	/// <summary>
	/// True while the icon is shown, so OnEnable refreshes the time only for an active booster.
	/// </summary>
	protected bool visible;
	
	// Use this for initialization
	public void Start () 
	{
		Hide();
		icon.material = Premium.GetBoosterMaterial((int)booster);
	}
	
	public void OnEnable()
	{
		if(visible)
		{
			UpdateTime();
		}
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// The booster is checked every frame, so the tag appears or hides as soon as the booster
		// starts or ends.
		Check();
	}

	public void Check()
	{
		if(Premium.HasBooster((int)booster)) Show(); else
			Hide();
	}

	public void Hide()
	{
		icon.gameObject.SetActive(false);
		tm.gameObject.SetActive(false);
		visible = false;
	}
	
	public void Show()
	{
		// Returns at once when already shown, so the time text is refreshed only on first show and
		// on OnEnable.
		if(tm.gameObject.activeInHierarchy) return;

		icon.gameObject.SetActive(true);
		tm.gameObject.SetActive(true);
		UpdateTime();
		visible = true;
	}
	
	void UpdateTime()
	{
		tm.text = Premium.GetBoosterTimeText(booster, false);
		tm.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
	}
	
	public void Click()
	{
		// Stores the chosen booster where BoosterWindow reads it when it is enabled.
		Tokens.booster = booster;
	}
}

/// <summary>
/// Fills a details window with the name, description and icon of the booster last stored in
/// Tokens.booster.
/// </summary>
public class BoosterWindow : MonoBehaviour
{
	public Renderer icon;
	public TextMesh tm;
	public TextMesh tmD;
	public void OnEnable()
	{
		// Reads Tokens.booster each time it opens, so it shows the booster clicked most recently.
		Print();
	}
	
	public void Print()
	{
		tm.text = Premium.GetBoosterName((int)Tokens.booster);
		tm.gameObject.SendMessage("TextChanged");
		tmD.text = Premium.GetBoosterDescription((int)Tokens.booster, true);
		tmD.gameObject.SendMessage("TextChanged");
		icon.material = Premium.GetBoosterMaterial((int)Tokens.booster);
	}
}
