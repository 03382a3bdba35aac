/*
 * Turns this decal's renderer and mesh collider on or off when enabled, following the plane body's
 * front or side block flag; if both are set, the side flag decides.
 */
using UnityEngine;

public class BlockFrontDecal : MonoBehaviour
{
	public bool front;
	public bool side;

	private void OnEnable()
	{
		if (this.front)
		{
			this.Show(!PlayerPlanes.planeBody.blockFrontDecal);
		}
		if (this.side)
		{
			this.Show(!PlayerPlanes.planeBody.blockSideDecal);
		}
	}

	private void Show(bool b)
	{
		base.GetComponent<Renderer>().enabled = b;
		base.GetComponent<MeshCollider>().enabled = b;
	}
}
