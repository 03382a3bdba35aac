using UnityEngine;

/// <summary>
/// A child of the ArmyManager prefab: the models one nation fields for one kind of equipment.
/// </summary>
public class EquipmentList : MonoBehaviour
{
	public eNation nation;
	public eqType type;
	public GameObject[] prefabs;

	public bool Fit(eNation n, eqType t)
	{
		return nation == n && type == t && prefabs != null && prefabs.Length > 0;
	}

	/// <summary>
	/// One of the models, picked at random.
	/// </summary>
	public GameObject Get()
	{
		return prefabs[Random.Range(0, prefabs.Length)];
	}
}
