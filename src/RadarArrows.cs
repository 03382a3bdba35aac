/*
 * Points an on-screen arrow at the radar symbol nearest PlaneCamera.t. Update clears the per-frame
 * state and hides the arrow. AddNearest collects candidates during the frame, and LateUpdate shows
 * the arrow if one remains; Hide suppresses it until the next Update.
 */
using UnityEngine;

public class RadarArrows : MonoBehaviour {
	public static RadarSymbol nearest;
	public static int         direction;

	public GameObject arrow;

	private static bool show = true;

	public static void AddNearest(RadarSymbol n) {
		if (PlaneSteering.aimTarget != null) return;

		if (nearest != null) {
			// A candidate replaces the current one unless it is farther away, so a candidate at
			// equal distance also replaces it.
			if ((PlaneCamera.t.position - n.transform.position).sqrMagnitude > (PlaneCamera.t.position - nearest.transform.position).sqrMagnitude) {
				return;
			}
		}

		nearest = n;
	}

	public void Update() {
		direction = 0;
		nearest = null;

		show = true;

		arrow.SetActive(false);
	}

	public void LateUpdate() {
		if (nearest == null || PlaneCamera.t == null) return;
		Show();
	}

	public static void Hide() {
		show = false;
	}

	public void Show() {
		if (!show || PlaneSteering.IsDiveMode()) return;

		arrow.SetActive(true);

		Vector3 d = PlaneCamera.t.position - nearest.transform.position;

		if (PlaneSteering.IsBombMode()) {
			Vector3 l = transform.localEulerAngles;

			Vector3 k = PlaneCamera.t.forward;

			k.y = 0;
			d.y = 0;
			d = d.normalized;
			k = k.normalized;

			// d points from the target back to PlaneCamera.t. A target straight ahead therefore
			// gives a dot of -1 and z = 90, while one directly behind gives 270.
			l.z = 90 * Vector3.Dot(d, k) + 180;
			if (Vector3.Dot(PlaneCamera.t.right, d) < 0) {
				l.z = 180 - l.z;
			}

			transform.localEulerAngles = l;
			return;
		}

		// Mathf.Sign returns 1 for zero, so a target dead ahead counts as direction 1.
		direction = (int)Mathf.Sign(Vector3.Dot(PlaneCamera.t.right, d));

		float angle = 90 * d.y / d.magnitude;
		Vector3 e = transform.localEulerAngles;

		if (direction < 0) {
			e.z = -angle;
		}
		else {
			e.z = 180 + angle;
		}

		transform.localEulerAngles = e;
	}
}
