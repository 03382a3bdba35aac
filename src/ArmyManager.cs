/*
 * Loads one ArmyManager prefab from Resources on first use, keeps it across scene loads, and
 * serves equipment prefabs by nation and equipment type. Every static query calls Init if needed.
 * It then scans the EquipmentList components cached from the prefab's direct children, in child
 * order, so the first matching list wins.
 */
using System;
using UnityEngine;

public class ArmyManager : MonoBehaviour
{
	public void OnDestroy()
	{
	}

	public static void Init()
	{
		if (ArmyManager.instance != null)
		{
			return;
		}
		if (ArmyManager.destroyed)
		{
			Debug.LogError("ArmyManager.Init called after destroyed");
			return;
		}
		GameObject obj = UnityEngine.Object.Instantiate<GameObject>(Resources.Load("_PARAMETERS/ArmyManager") as GameObject);
		UnityEngine.Object.DontDestroyOnLoad(obj);
		ArmyManager.instance = obj.GetComponent<ArmyManager>();
		ArmyManager.instance.InitLocal();
	}

	/// <summary>
	/// Makes two passes over the direct children. The first counts EquipmentList components so data
	/// is sized exactly, and the second fills it in the same order. With no such children, data is
	/// an empty array and every lookup misses.
	/// </summary>
	private void InitLocal()
	{
		int count = 0;
		foreach (Transform child in base.transform)
		{
			if (child.GetComponent<EquipmentList>() != null)
			{
				count++;
			}
		}
		if (count == 0)
		{
			Debug.LogError("Missing EquipmentList children in ArmyManager object");
		}
		this.data = new EquipmentList[count];
		int index = 0;
		foreach (Transform child in base.transform)
		{
			if (child.GetComponent<EquipmentList>() != null)
			{
				this.data[index] = child.GetComponent<EquipmentList>();
				index++;
			}
		}
	}

	public static bool HasNation(eNation nation)
	{
		if (ArmyManager.instance == null)
		{
			ArmyManager.Init();
		}
		foreach (EquipmentList equipmentList in ArmyManager.instance.data)
		{
			if (equipmentList != null && equipmentList.nation == nation)
			{
				return true;
			}
		}
		return false;
	}

	public static bool Has(eNation nation, eqType type)
	{
		if (ArmyManager.instance == null)
		{
			ArmyManager.Init();
		}
		foreach (EquipmentList equipmentList in ArmyManager.instance.data)
		{
			if (equipmentList != null && equipmentList.Fit(nation, type))
			{
				return true;
			}
		}
		return false;
	}

	public static GameObject Get(eNation nation, eqType type)
	{
		if (ArmyManager.instance == null)
		{
			ArmyManager.Init();
		}
		foreach (EquipmentList equipmentList in ArmyManager.instance.data)
		{
			if (equipmentList != null && equipmentList.Fit(nation, type))
			{
				return equipmentList.Get();
			}
		}
		// On a miss the error is logged, MissionGenerator is told, and the caller gets null;
		// BaseVehicle checks for that before instantiating.
		Debug.LogError("ArmyManager.NotFound " + nation + " " + type);
		MissionGenerator.MissingObjectForMission();
		return null;
	}

	public static ArmyManager instance = null;

	public EquipmentList[] data;

	private static bool destroyed;
}
