using UnityEngine;

/// <summary>
/// Drives a base vehicle round its track, from the nearest point on.
/// </summary>
public class TrackVehicle : MonoBehaviour
{
	public Track track;
	public float speed = 5f;
	private Transform node;

	public void Update()
	{
		if (track == null || track.point == null || track.point.Length == 0) return;
		if (node == null) node = track.FindNearestNode(transform);
		Vector3 d = node.position - transform.position;
		d.y = 0;
		float step = speed * Time.deltaTime;
		if (d.magnitude <= step)
		{
			transform.position += d;
			node = track.GetNextNode(node);
			return;
		}
		transform.rotation = Quaternion.LookRotation(d);
		transform.position += d.normalized * step;
	}
}
