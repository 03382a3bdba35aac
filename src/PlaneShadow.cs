/*
 * Places a ground shadow below a point 10 units ahead of PlaneSteering.GetPlane(). It casts down
 * up to 100 units against the ground layer and hides the renderer when there is no plane or no
 * hit. Start records the base width, and LateUpdate narrows it as the plane rolls.
 */
using UnityEngine;

public class PlaneShadow : MonoBehaviour {
	private Renderer r;

	private float scaleX = 1;

	public void Awake() {
		r = GetComponent<Renderer>();
	}

	public void Start() {
		Vector3 e =  transform.localEulerAngles;
		e.x = 90;
		transform.localEulerAngles = e;

		scaleX = transform.localScale.x;
	}

	public void LateUpdate() {
		if (PlaneSteering.GetPlane() == null) {
			r.enabled = false;
			return;
		}
		Transform p = PlaneSteering.GetPlane().transform;
		Vector3 pos = p.position + p.forward * 10;
		RaycastHit hit = new RaycastHit();

		if (Physics.Raycast(pos, -Vector3.up, out hit, 100, AIPilot.groundLayerMask)) {
			transform.position = hit.point;
			transform.LookAt(hit.point + hit.normal);
			transform.position += Vector3.up;

			r.enabled = true;

			Vector3 rot = transform.localEulerAngles;
			rot.y = p.localEulerAngles.y + 180;
			transform.localEulerAngles = rot;

			// Roll is folded to the range 0–180 and divided by 90. A roll of 30 or 330 degrees
			// gives 1/3, so the width becomes 2/3 of scaleX; at 90 the width is zero, and at 180
			// it mirrors to full width.
			float scale = p.localEulerAngles.z;

			if (scale > 180) scale = 360 - scale;
			scale /= 90;

			Vector3 ls = transform.localScale;
			ls.x = scaleX * (1 - scale);

			transform.localScale = ls;
		}
		else {
			r.enabled = false;
		}
	}
}
