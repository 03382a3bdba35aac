/*
 * Keeps a static table of up to four roads, filled through Add from Road.Start; a fifth road is
 * not stored. MapOnOff toggles every road's material, and FindRoad returns the nearest road.
 */
using UnityEngine;

public class RoadManager : MonoBehaviour {

	public static Road[] roads;

	public static void Add (Road nr) {

		if (roads == null)
			roads = new Road[4];
		for (int i = 0; i < roads.Length; i ++) {
			if (roads [i] == null) {
				roads [i] = nr;
				return;
			}
		}
	}

	public static void MapOnOff () {
		
		if (roads == null)
			return;
		foreach (Road road in roads) {
			if (road != null)
				road.SwitchMaterial ();
		}
	}

	public static Road FindRoad (Vector3 pos) {
		
		if (roads == null)
			return null;
		// Only roads nearer than 6000 count; null is returned when none is.
		int mindist = 6000;
		Road rd = null;
		foreach (Road road in roads) {
			if (road == null)
				continue;
			float dist = road.DistanceToRoad (pos);
			if (mindist > dist) {
				rd = road;
				mindist = (int)dist;
			}
		}
		return rd;
	}
}
