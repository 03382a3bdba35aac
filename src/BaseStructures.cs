/*
 * Keeps one static BArray per eBuilding value and lets scene objects register with Add. Four
 * frames after Start, it switches each list on or off to match the player's building counts, so
 * registrations made during those frames are included.
 */
using System.Collections;
using UnityEngine;

public class BaseStructures : MonoBehaviour
{
	public void Awake()
	{
		BaseStructures.data = new BArray[(int)eBuilding.num];
		int i = 0;
		while (i < (int)eBuilding.num)
		{
			BaseStructures.data[i] = new BArray();
			BaseStructures.data[i].type = (eBuilding)i;
			i++;
		}
	}

	public IEnumerator Start()
	{
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		BaseStructures.Apply();
		yield break;
	}

	public static void Add(eBuilding t, GameObject p)
	{
		BaseStructures.data[(int)t].Add(p);
	}

	public static void Apply()
	{
		foreach (BArray buildings in BaseStructures.data)
		{
			buildings.Apply();
		}
	}

	public static int GetTotalBuildingsCount(eBuilding t)
	{
		if (BaseStructures.data == null)
		{
			return 0;
		}
		// This counts registered objects, not owned buildings, and it is 0 before any Awake has
		// run.
		return BaseStructures.data[(int)t].num;
	}

	public GameObject[] hangars;

	public GameObject[] workshops;

	public GameObject[] tents;

	public GameObject[] fuelTanks;

	public GameObject[] baloons;

	public GameObject[] AA;

	public static BArray[] data;
}
