/*
 * Shared table of up to 32 planes, filled by Add and searched by GetPlaneInFront.
 */
using UnityEngine;

public class PlaneManager : MonoBehaviour {
	public static PlaneBody[] planes;

	public static void Add(PlaneBody newP) {
		if (planes == null) {
			planes = new PlaneBody[32];
		}

		// A plane goes into the first empty slot; once all 32 slots are full, it is not stored,
		// and adding the same plane twice uses two slots.
		for (int i = 0; i < planes.Length; i ++) {
			if (planes[i] == null) {
				planes[i] = newP;
				break;
			}
		}
	}

	public static PlaneBody GetPlaneInFront(PlaneBody myPlane, float range) {
		if (planes == null || myPlane == null) return null;

		Vector3 forward = myPlane.transform.forward;
		Vector3 origin  = myPlane.transform.position;

		foreach (PlaneBody p in planes) {
			if (p == null || p == myPlane) continue;

			Vector3 d = p.transform.position - origin;

			if (Vector3.Dot(d, forward) < 0) continue;

			float dist = d.magnitude;
			if (dist > range) continue;

			// 0.93 is the cosine of about 21.6 degrees, so the first plane in table order inside
			// that cone and range is returned, which need not be the nearest one.
			if (Vector3.Dot(d / dist, forward) > 0.93f) {
				return p;
			}
		}

		return null;
	}
}
