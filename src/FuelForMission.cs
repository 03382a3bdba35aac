/*
 * On enable, writes Player.GetFuelAmountForPlanes into this object's TextMesh.
 */
using UnityEngine;

public class FuelForMission : MonoBehaviour {
	public FuelForMission() {
		
	}
	public void OnEnable () {
		GetComponent<TextMesh>().text = ""+Player.GetFuelAmountForPlanes();
	}
}
