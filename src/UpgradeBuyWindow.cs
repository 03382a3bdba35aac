/*
 * Shows one plane upgrade in the hangar and sells it. SetUpgrade chooses the upgrade and its icon,
 * hides the hangar window and calls Print. OnEnable caches the current player plane and its
 * PlaneBody, Hull and Cannon20mm components, which Print, Click and UpgradeByToken then read.
 * Print refreshes the buttons, the progress alpha, the price and the next-step stat text. Both
 * purchase paths raise the level, call Print again and save.
 */
using UnityEngine;

public class UpgradeBuyWindow : MonoBehaviour {

	public eUpgrade upgrade;

	public Renderer icon;
	public Renderer progress;

	public TextMesh tm;
	public TextMesh tmD;
	public TextMesh tmP;
	public TextMesh tmPs;

	public GameObject hangarWindow;

	public GameObject buyForTokenButton;
	public GameObject buyButton;

	/// <summary>
	/// Filled in OnEnable from PlayerPlanes; if there is no player plane they keep whatever values
	/// they held before.
	/// </summary>
	PlayerPlane playerPlane;
	PlaneBody planeBody;
	Hull hull;
	Cannon20mm canon20mm;



	public void OnEnable() {

		playerPlane = PlayerPlanes.playerPlane;
		if(playerPlane == null)return;
		planeBody = PlayerPlanes.currentPlane.GetComponent<PlaneBody>();
		hull = PlayerPlanes.currentPlane.GetComponent<Hull>();
		canon20mm = PlayerPlanes.currentPlane.GetComponent<Cannon20mm>();

		Print();

	}



	public void Print () {
		bool allow = playerPlane.CanUpgrade( (int) upgrade );
		buyForTokenButton.SetActive( Premium.HasToken( eToken.upgrade ) && allow);
		buyButton.SetActive(allow);


		int u = (int) upgrade;
		Color c = progress.material.GetColor("_Color");
		// Alpha is level × 0.2, so level 3 gives 0.6.
		c.a = playerPlane.GetUpgrade((int) upgrade) * 0.2f;
		progress.material.SetColor("_Color", c);

		// With no text meshes assigned, only the buttons and the progress bar are updated.
		if(tm==null)return;

		int lvl = playerPlane.GetUpgrade((int) upgrade);
		tm.text = Trl.Get("tUpgrade_"+u);
		tmD.text = Trl.Get("tUpgradeD_"+u)+"\n";



		int price = UseGold() ? PriceGold() : PriceSilver();
		tmP.text = "" + price;
		tmPs.text = "" + price;

		// tmP holds the gold price and tmPs the silver price; both get the same number, but only
		// the one for the current currency stays active.
		tmP.gameObject.SetActive( UseGold() );
		tmPs.gameObject.SetActive( !tmP.gameObject.activeSelf );



		int value = 0;
		int step = 0;

		// Each case shows the current value after lvl steps, plus one step. For example,
		// enginePower with climbAngle 20 at level 2 shows "26° + 3°".
		if(playerPlane.CanUpgrade((int) upgrade))switch(upgrade) {
			case eUpgrade.enginePower:
				step = 3;
				value = (int) (planeBody.climbAngle + lvl * step);
				tmD.text += value+"° + "+step+"°";
				break;
			case eUpgrade.engineCooling:
				step = 1;
				value = planeBody.overdrive + lvl * step;
				tmD.text += value+"s + "+step+"s";
				break;
			case eUpgrade.armor:
				value = (hull.armor+lvl)*10;
				step = 10;
				tm.text += " " + value + "%";
				tmD.text += Trl.Get("tNextUpgrade")+" +"+step+"%";
				break;
			case eUpgrade.handling:
				// The step is half of turnSpeed, truncated: turnSpeed 10 gives a step of 5 and a
				// value of 50 + lvl × 5 °/s.
				step = (int) (0.5f * planeBody.turnSpeed);
				value = planeBody.turnSpeed * 5 + lvl * step;
				tmD.text += value + "°/s + " +step+"°/s";
				break;
			case eUpgrade.cannonAmmp20mm:
				if(canon20mm == null) break;
				// The step is 30% of the base ammo, truncated: 100 ammo at level 2 shows "160 +
				// 30".
				step = (int) (canon20mm.ammo * 0.3f);
				value = canon20mm.ammo + step * lvl;
				tmD.text += ""+value + " + " + step+"";
				break;
			case eUpgrade.cannonCooling:
				if(planeBody.cannon == null) break;
				value = (int) (planeBody.cannon.shotsInSeries * planeBody.cannon.shootDelay + lvl);
				step = 1;
				tmD.text += value+"s + "+step+"s";
				break;
		}


		tm.gameObject.SendMessage("TextChanged");
		tmD.gameObject.SendMessage("TextChanged");

	}



	public void SetUpgrade(eUpgrade u, Material m) {
		upgrade = u;
		icon.material = m;
		gameObject.SetActive(true);
		hangarWindow.SetActive(false);
		Print();
	}



	public void Click() {
		// These checks match the null checks in Print, so nothing is charged for a cannon upgrade
		// on a plane that lacks that cannon.
		if(! playerPlane.CanUpgrade( ( int ) upgrade ) )return;

		if(upgrade == eUpgrade.cannonAmmp20mm && canon20mm == null) return;
		if(upgrade == eUpgrade.cannonCooling && planeBody.cannon == null) return;

		int price = 0;
		if(UseGold()) {
			price = PriceGold();
			if( Player.GetGold() < price){ 
				Radio.MessageBase("NotEnoughGold");
				MessageBox.ShowGoldInApp( Trl.Get("t_NotEnoughGold") );
				return; 
			}
			Player.AddGold(- price);
		} else {
			price = PriceSilver();
			// During the upgradePlanes tutorial step, a shortfall is covered by adding the price,
			// so the check below passes and the net silver change is zero.
			if(Player.GetSilver() < price && Tutorial.GetStep() == (int) eTutorial.upgradePlanes)Player.AddSilver( price );
			if(Player.GetSilver() < price){ 
				Radio.MessageBase("NoSilver");
				MessageBox.Show( Trl.Get("t_NoSilver") );
				return; 
			}
			Player.AddSilver(- price);
		}

		// The level rises only after payment; Print then recomputes the price and text for the new
		// level.
		playerPlane.AddUpgrade( ( int ) upgrade );
		Radio.Message(eRadio.planeUpgraded);
		Print();
		Premium.MakeUpgrade();
		Player.Save();
	}



	public void UpgradeByToken() {
		if(! playerPlane.CanUpgrade( ( int ) upgrade ) )return;

		if(upgrade == eUpgrade.cannonAmmp20mm && canon20mm == null) return;
		if(upgrade == eUpgrade.cannonCooling && planeBody.cannon == null) return;

		
		Premium.RemoveToken(eToken.upgrade);
		playerPlane.AddUpgrade( ( int ) upgrade );
		Radio.Message(eRadio.planeUpgraded);
		Print();
		Premium.MakeUpgrade();
		Player.Save();
	}



	/// <summary>
	/// Levels 0 to 2 are bought with silver, level 3 and above with gold.
	/// </summary>
	public bool UseGold() {
		return playerPlane.GetUpgrade((int) upgrade) > 2;
	}

	public int PriceGold(){
		if(playerPlane.GetUpgrade((int) upgrade) < 3) return 0;

		float boosterPrice = 1;
		// 2 is eBooster.mechanic's value; the booster halves the price before it is truncated to
		// int.
		if(Premium.HasBooster(2))boosterPrice = 0.5f;

		// Level 3 costs 15 gold, or 7 with the booster (7.5 truncated).
		return (int) (playerPlane.GetUpgrade((int) upgrade) * 5 * boosterPrice);
	}


	public int PriceSilver(){
		if(playerPlane.GetUpgrade((int) upgrade) > 2) return 0;
		
		float boosterPrice = 1;
		if(Premium.HasBooster(2))boosterPrice = 0.5f;

		// Levels 0, 1 and 2 cost 50, 70 and 90 silver, or 25, 35 and 45 with the booster.
		return (int) ( (50 + playerPlane.GetUpgrade((int) upgrade) * 20) * boosterPrice);
	}

}
