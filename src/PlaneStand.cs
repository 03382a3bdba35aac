/*
 * Raises and tilts a plane on its stand when no mission is running, and saves or restores that
 * pose as an offset from a base height.
 */
using UnityEngine;

public class PlaneStand : MonoBehaviour {
	public float y = 1.84f;
	public float angle = -15.68f;

	// Use this for initialization
	public void Start () {
		if (Mission.on) return;

		Vector3 pos = transform.position;
		pos.y += y;
		transform.position = pos;

		Vector3 e = transform.localEulerAngles;
		e.x = angle;
		transform.localEulerAngles = e;
	}

	/// <summary>
	/// Height is saved relative to 21, so a y of 22.84 stores 1.84, and RestorePosition turns that
	/// back into 22.84.
	/// </summary>
	public void UpdateData() {
		y = transform.position.y - 21;
		angle = transform.localEulerAngles.x;
	}

	public void RestorePosition() {
		Vector3 pos = transform.position;
		pos.y = y + 21;
		transform.position = pos;

		Vector3 e = transform.localEulerAngles;
		e.x = angle;
		transform.localEulerAngles = e;
	}

	/// <summary>
	/// This uses 20.3 in place of 21, so the plane ends up 0.7 lower than RestorePosition would
	/// place it.
	/// </summary>
	public void RestorePositionOnMission() {
		Vector3 pos = transform.position;
		pos.y = y + 20.3f;
		transform.position = pos;

		Vector3 e = transform.localEulerAngles;
		e.x = angle;
		transform.localEulerAngles = e;
	}
}
