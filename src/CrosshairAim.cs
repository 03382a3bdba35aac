/*
 * Keeps a crosshair hidden while there is no aim target. Otherwise, each late update places it 50
 * units from the camera on the line toward the target, and shows a message with the target's short
 * plane name when the crosshair first reappears.
 */
using UnityEngine;

public class CrosshairAim : MonoBehaviour
{
	Renderer r;
	public void Start()
	{
		r = GetComponent<Renderer>();
		transform.localScale = new Vector3(5,3,3) * 0.7f;
	}
	public void LateUpdate()
	{
		if (r.enabled && PlaneSteering.aimTarget == null)
		{
			r.enabled = false;
			return;
		}
		if (PlaneSteering.aimTarget == null) return;
		if (!r.enabled)
		{
			PlaneBody p = PlaneSteering.aimTarget.GetComponent<PlaneBody>();
			if (p != null) Message.Show(Trl.Get("tAimed") + "\n" + p.GetPlaneNameShort(), 2f);
		}
		r.enabled = true;
		transform.position = PlaneCamera.t.position;
		transform.LookAt(PlaneSteering.aimTarget.transform);
		transform.position += transform.forward * 50;
	}
}
