using UnityEngine;
using System.Collections;

/// <summary>
/// Lays the location's road through its points as the mission starts: the spline, then the road's
/// mesh with its bridges, which the road vehicles, trains and convoys then drive along.
/// </summary>
public class RoadGenerator : MonoBehaviour {
	public Transform[] points;

	public IEnumerator Start () {
		// Road.Start takes the mission's road material and bridge first.
		yield return null;
		GetComponent<SplineCurve> ().CalculateSpline (points);
		GetComponent<Road> ().BuildRoadMesh ();
	}
}
