/*
 * Tracks hit points and party for a damageable plane, balloon, building, bridge, ship or vehicle,
 * which stays registered with HullManager from Awake until it dies or is destroyed. Hit applies
 * armor, may send radio and WasHit notices, then calls HitNoArmor to lower HP. Below 1 HP, Bum
 * reports enemy kills, spawns the explosion and wreck, and ends the object through the plane's
 * death coroutine, a sinking coroutine or Destroy. Start resets HP to maxHP, so a SetHP call made
 * before Start is overwritten.
 */
using System.Collections;
using UnityEngine;

public class Hull : MonoBehaviour
{
	public eParty party = eParty.enemy;
	public eHull type;
	public int maxHP = 100;
	int HP = 100;
	public string myName;
	public bool immune;
	public eRadarType radarType;
	public int armor = 0;
	public eFX expl;
	public GameObject destroyedObject;
	public bool hideWreck;
	public bool fallDownBuilding;
	public bool scaleDestroyed;
	public eRadio radioOnDestroyed;
	private PlaneBody plane;
	[HideInInspector]
	public bool isObjective = false;
	[HideInInspector]
	public int flakAdd = 0;
	int attackersCnt;
	bool isPlayerTeam = false;
	public void Awake()
	{
		// In the inspector myName holds a translation key, replaced here by its translation;
		// GetName builds a key from the type when it is null.
		if (myName != null) myName = Trl.Get(myName);
		plane = GetComponent<PlaneBody>();
		HullManager.Add(this);
		// The wreck template stays hidden; Bum instantiates a copy and activates that copy.
		if (hideWreck && destroyedObject != null) destroyedObject.SetActive(false);
	}
	public bool IsBuildingOrShip() { return type == eHull.building || type == eHull.bridge || type == eHull.ship; }
	public bool IsBuilding() { return type == eHull.building || type == eHull.bridge; }
	public bool IsVehicle() { return type == eHull.vehicle || type == eHull.ship; }
	public bool IsShip() { return type == eHull.ship; }
	public bool IsPlane() { return type == eHull.plane || type == eHull.baloon; }
	public void OnEnable()
	{
	}
	public void OnDestroy()
	{
		HullManager.Remove(this);
	}
	//----------------------------------------------------
	public void SetObjective(bool b) { isObjective = b; }
	public void SetParty(eParty p) { party = p; }
	public void ResetPartyIfEnemy()
	{
		if (party == eParty.enemy) party = eParty.none;
	}
	GameObject destroyCallbackGO;
	public void SetDestroyCallback(GameObject go) { destroyCallbackGO = go; }
	//---------------------------------------------
	public float GetDamage() { return 1f - ((float)HP / maxHP); }
	public int GetHP() { return HP; }
	public void RepairHull() { HP = maxHP; }
	//---------------------------------------------
	public void SetHP(int i)
	{
		HP = i;
	}
	public IEnumerator Start()
	{
		HP = maxHP;
		if (party == eParty.all)
		{
			Debug.LogError("Wrong party: " + party + " on model" + gameObject);
		}
		if (radarType > eRadarType.none && Mission.on)
		{
			// Radar registration waits five frames and reads isObjective only afterwards, so a
			// SetObjective call made during that wait is what the radar receives.
			yield return null; yield return null; yield return null; yield return null; yield return null;
			Radar.Add(transform, party, radarType, isObjective);
		}
		if (!Mission.on && type == eHull.baloon)
		{
			Vector3 v = transform.position;
			v.y = UnityEngine.Random.Range(45, 85);
			transform.position = v;
		}
	}
	public void AddToRadar()
	{
		Radar.Add(transform, party, radarType, isObjective);
	}
	public void AddAttacker(AIPilot p)
	{
		attackersCnt++;
	}
	public void RemoveAttacker(AIPilot p)
	{
		attackersCnt--;
	}
	public int GetAttackersCnt()
	{
		return attackersCnt;
	}
	public bool IsOnGround()
	{
		return type != eHull.plane && type != eHull.baloon;
	}
	public bool IsAlive() { return HP > 0; }
	public void Hit(float dam)
	{
		// Armor can reduce a hit only down to 1: dam 5 against armor 10 still deals 1.
		dam = Mathf.Max(1f, dam - armor);
		if (immune || HP < 1) return;
		RadioMsg();
		if (dam > 0) gameObject.SendMessage("WasHit", SendMessageOptions.DontRequireReceiver);
		HitNoArmor(dam);
	}
	public void HitNoArmor(float dam)
	{
		if (immune || HP < 1 || dam < 1) return;
		// The cast truncates, so HP 100 hit for 2.7 becomes 97.
		HP = (int)(HP - dam);
		// Smoke is requested on every hit while HP is below 40 percent, which is under 40 for
		// maxHP 100.
		if (plane != null && HP < maxHP * 0.4f) plane.Smoke();
		if (plane != null && plane == PlaneSteering.GetPlane())
		{
			PlaneCamera.Shake(8);
			ControllerInput.OnPlaneHit();
		}
		if (HP < 1)
		{
			if (party == eParty.enemy)
			{
				Premium.HullDestroyed(this);
				Achievements.HullDestroyed(this);
			}
			Bum();
		}
	}
	//---------------------------------------------
	public void SetPlayerTeam() { isPlayerTeam = true; }
	public bool IsPlayerTeam() { return isPlayerTeam; }
	/// <summary>
	/// The cooldowns are static, so all hulls share one message per window: 30 seconds for
	/// protected objectives, 20 for player-team hits.
	/// </summary>
	private static float radioTime1 = 0;
	private static float radioTime2 = 0;
	private void RadioMsg()
	{
		if (party != eParty.friend) return;
		if (isPlayerTeam)
		{
			if (radioTime2 < Time.time)
			{
				if (PlaneSteering.GetHull() == this) Radio.Message(eRadio.playerAttacked);
				else Radio.Message(eRadio.friendlyPlaneAttacked);
				radioTime2 = Time.time + 20;
			}
		}
		else
		{
			if (!isObjective) return;
			if (radioTime1 < Time.time)
			{
				// RadioMsg runs before HitNoArmor, so this choice uses the damage from before the
				// current hit.
				if (GetDamage() < 0.5f) Radio.Message(eRadio.protectTargetAttacked);
				else Radio.Message(eRadio.protectTargetNearFail);
				radioTime1 = Time.time + 30;
			}
		}
	}
	public void Bum()
	{
		if(party == eParty.enemy)
		{
			if (plane != null) Tutorial.destroyedEnemyPlanesCount++;
			// Integer Range(0, 2) returns 0 or 1, so each message choice has an even chance.
			if (Random.Range(0, 2) < 1) Radio.MessageD(radioOnDestroyed);
			else Radio.MessageD(type == eHull.plane ? eRadio.planeDestroyed : eRadio.targetDestroyed);
		}
		// The hull is unregistered here because a plane or a falling building stays alive while
		// its coroutine runs.
		HullManager.Remove(this);
		if (destroyCallbackGO != null) destroyCallbackGO.SendMessage("Destroyed");
		if (expl != eFX.none) FX_Manager.Get(expl, transform.position, plane != null ? plane.speed * plane.transform.forward : Vector3.zero);
		//-------
		if (destroyedObject != null)
		{
			GameObject go = GameObject.Instantiate(destroyedObject, transform.position, transform.rotation);
			if (scaleDestroyed) go.transform.localScale = transform.localScale;
			if (go != null) go.SetActive(true);
		}
		//-------
		if (plane != null) StartCoroutine(plane.Dead());
		else if (fallDownBuilding) StartCoroutine(FallDown());
		else Destroy(gameObject);
	}
	public IEnumerator FallDown()
	{
		float fallSpeed = 8f;
		// The building sinks at a speed that starts at 8 and grows by 25 per second until y
		// reaches -50, and is then destroyed.
		while (transform.position.y > -50)
		{
			fallSpeed += Time.deltaTime * 25f;
			Vector3 pos = transform.position;
			pos.y -= fallSpeed * Time.deltaTime;
			transform.position = pos;
			yield return null;
		}
		Destroy(gameObject);
	}
	public string GetName()
	{
		if (myName == null) myName = Trl.Get("t" + type);
		return myName;
	}
	public string GetInfoText()
	{
		return Trl.Get("tHull") + ":     " + HP;
	}
	//----------------------------------------
	public float GetHPPercent()
	{
		return 1f * HP / maxHP;
	}
	//----------------------------------------
	public static Hull Get(Transform t)
	{
		Hull h = null;
		// Walks up from t through its parents and returns the first Hull found, or null when none
		// has one, so a child transform resolves to its owning hull.
		while (t != null && h == null)
		{
			h = t.GetComponent<Hull>();
			t = t.parent;
		}
		return h;
	}
	//----------------------------------------
	public void OnDrawGizmos()
	{
		if (party == eParty.enemy)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(transform.position, transform.position + Vector3.up * 50);
		}
	}
}
