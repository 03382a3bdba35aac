/*
 * Fills AIPilot's static masks from the Ground and Hull layers; until this runs, the masks are
 * empty.
 */
using UnityEngine;

public class InitiateLayerMasks : MonoBehaviour
{
	public void Awake ()
	{
		AIPilot.groundLayerMask = LayerMask.GetMask("Ground");
		AIPilot.hullLayerMask = LayerMask.GetMask("Hull");
		AIPilot.hullGroundLayerMask = LayerMask.GetMask("Hull") | LayerMask.GetMask("Ground");
	}
}
