using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every live hull, added in Hull.Awake and removed when destroyed, and the enemy queries of the AI,
/// the guns and the player's aim. Friend and enemy are each other's enemies; a hull of no party has
/// none and is no one's.
/// </summary>
public class HullManager
{
	static List<Hull> hulls = new List<Hull>();

	public static void Add(Hull h)
	{
		hulls.RemoveAll(x => x == null);
		if (!hulls.Contains(h)) hulls.Add(h);
	}

	public static void Remove(Hull h)
	{
		hulls.Remove(h);
	}

	static eParty EnemyOf(eParty p)
	{
		if (p == eParty.friend) return eParty.enemy;
		if (p == eParty.enemy) return eParty.friend;
		return eParty.none;
	}

	static bool IsEnemy(Hull h, eParty enemy)
	{
		return h != null && enemy != eParty.none && h.party == enemy && h.IsAlive();
	}

	/// <summary>
	/// The nearest live enemy of me that passes the filter, or null.
	/// </summary>
	static Hull GetNearest(Hull me, System.Predicate<Hull> fits)
	{
		eParty enemy = EnemyOf(me.party);
		Vector3 pos = me.transform.position;
		Hull best = null;
		float bestD = float.MaxValue;
		foreach (Hull h in hulls)
		{
			if (!IsEnemy(h, enemy) || !fits(h)) continue;
			float d = (h.transform.position - pos).sqrMagnitude;
			if (d < bestD)
			{
				bestD = d;
				best = h;
			}
		}
		return best;
	}

	public static Hull GetNearestEnemyHull(Hull me) { return GetNearest(me, h => true); }
	public static Hull GetNearestEnemyAirHull(Hull me) { return GetNearest(me, h => h.IsPlane()); }
	public static Hull GetNearestEnemyGroundHull(Hull me) { return GetNearest(me, h => h.IsOnGround()); }

	public static float GetNearestEnemyAirHullDistSqr(Hull me)
	{
		Hull h = GetNearestEnemyAirHull(me);
		return h == null ? float.MaxValue : (h.transform.position - me.transform.position).sqrMagnitude;
	}

	/// <summary>
	/// The nearest enemy plane shown with the given radar symbol (triangle fighters, diamond bombers).
	/// </summary>
	public static Hull GetEnemyPlane(Hull me, eRadarType radarType)
	{
		return GetNearest(me, h => h.type == eHull.plane && h.radarType == radarType);
	}

	/// <summary>
	/// The nearest enemy of the kinds asked for: planes (and balloons), vehicles (and ships),
	/// structures (buildings and bridges).
	/// </summary>
	public static Hull GetEnemyHullForAI(Hull me, bool planes, bool vehicles, bool structures)
	{
		return GetNearest(me, h => (planes && h.IsPlane()) || (vehicles && h.IsVehicle()) || (structures && h.IsBuilding()));
	}

	public static int GetEnemyBaloonsCount(Hull me)
	{
		eParty enemy = EnemyOf(me.party);
		int n = 0;
		foreach (Hull h in hulls) if (IsEnemy(h, enemy) && h.type == eHull.baloon) n++;
		return n;
	}

	/// <summary>
	/// Live enemies of the player's side shown on the radar.
	/// </summary>
	public static int CountEnemy()
	{
		int n = 0;
		foreach (Hull h in hulls) if (IsEnemy(h, eParty.enemy) && h.radarType != eRadarType.none) n++;
		return n;
	}

	public static int CountNonObjectiveEnemy()
	{
		int n = 0;
		foreach (Hull h in hulls) if (IsEnemy(h, eParty.enemy) && h.radarType != eRadarType.none && !h.isObjective) n++;
		return n;
	}

	/// <summary>
	/// The enemy in front of the main camera, no further than maxDist, nearest to the screen centre.
	/// </summary>
	public static Hull GetEnemyNearScreenCenter(float maxDist)
	{
		Camera cam = Camera.main;
		if (cam == null) return null;
		Vector2 center = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		Hull best = null;
		float bestD = float.MaxValue;
		foreach (Hull h in hulls)
		{
			if (!IsEnemy(h, eParty.enemy)) continue;
			Vector3 s = cam.WorldToScreenPoint(h.transform.position);
			if (s.z <= 0 || s.z > maxDist || s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height) continue;
			float d = (new Vector2(s.x, s.y) - center).sqrMagnitude;
			if (d < bestD)
			{
				bestD = d;
				best = h;
			}
		}
		return best;
	}

	/// <summary>
	/// Splash: every live hull within range takes the damage, whatever its party, except the one
	/// hit directly.
	/// </summary>
	public static void HitAllInRange(Vector3 pos, float damage, float range, Hull except)
	{
		foreach (Hull h in hulls.ToArray())
		{
			if (h == null || h == except || !h.IsAlive()) continue;
			if ((h.transform.position - pos).sqrMagnitude < range * range) h.Hit(damage);
		}
	}
}
