using UnityEngine;

/// <summary>
/// One way to arm a plane's BombBay: its bombs (or torpedoes) and rockets, and the rack shown.
/// </summary>
[System.Serializable]
public class Loadout
{
	public int bombs;
	public eMissile bombType = eMissile.bombMed;
	public int rockets;
	public GameObject hookObject;
}
