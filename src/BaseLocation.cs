using UnityEngine;

/// <summary>
/// The player's home base map, one per nation; also the map of missions that defend the base.
/// </summary>
public class BaseLocation
{
	public static GameObject GetBaseLocationPrefab()
	{
		return Resources.Load("MISSIONS/BASE_LOCATION_" + Player.GetNation()) as GameObject;
	}
}
