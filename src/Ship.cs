/*
 * Moves a ship around a closed loop of waypoints at constant speed, turning toward the current
 * node each frame. InitTrack supplies the loop, the speeds and the starting node; until then,
 * Update only checks the hull. Once the Hull reports dead, Update removes this component. Ships
 * that are not boats register with ShipFormation in Start.
 */
using UnityEngine;

public class Ship : MonoBehaviour
{
	public bool             	boat;
	
	private float           	moveSpeed;
	private float           	turnSpeed;
	private Hull               	hull;

	private Vector3[]       	track;
	private int             	nodeIdx;

	public void Start()
	{
		hull = Hull.Get(transform);
		if (!boat) ShipFormation.Register(this);
	}

	public void InitTrack(Vector3[] _track, float _moveSpeed, float _turnSpeed)
	{
		// Tracks with fewer than two nodes are ignored, leaving any earlier track in place.
		if (_track.Length < 2)
			return;

		track     = _track;
		moveSpeed = _moveSpeed;
		turnSpeed = _turnSpeed;
		// Node 0 is taken as the start, so steering begins toward node 1.
		nodeIdx   = 1;
	}
	
	public Hull GetHull()
	{
		return hull;
	}
	
	public float GetSpeed()
	{
		return moveSpeed;
	}
	
	public void OnDrawGizmosSelected()
	{
		if (track == null) {
			return;
		}
		
		Gizmos.color = new Color(0.8f, 0.8f, 0.8f, 1);
		
		int i;
		for (i = 0; i < track.Length - 1; i++)
		{
			Gizmos.DrawLine(track[i], track[i + 1]);
		}
		
		// Closes the loop back to node 0, then draws an arrowhead halfway along the first leg to
		// show the travel direction.
		Gizmos.DrawLine(track[i], track[0]);
		
		Vector3 pivot = (track[0] + track[1]) / 2;
		Vector3 dist = (track[1] - track[0]) / 10;
		Vector3 right = new Vector3(dist.z, dist.y, -dist.x);
		
		Gizmos.DrawLine(pivot, pivot - dist + right);
		Gizmos.DrawLine(pivot, pivot - dist - right);
	}

	public void Update()
	{
		if (!hull.IsAlive())
		{
			// Removes only this component; the object stays.
			Destroy(this);
			return;
		}

		// Movement
		// ********
		if (track == null) return;

		// find a slope (direction in which we gonna go)
		Vector3 pos = track[nodeIdx] - transform.position;
		pos.y = 0;
		float p = pos.magnitude;
		// Within 300 units in XZ, the target moves to the next node and wraps to 0 after the last.
		if (p < 300) 
		{
			nodeIdx = (nodeIdx+1) % track.Length;
			pos = track[nodeIdx] - transform.position;
			pos.y = 0;
			p = pos.magnitude;
		}
		pos /= p;
		
		// find the angle between Ship-to-dest vector and Ship-left vector
		float ang = Vector3.Dot(pos, transform.right);	
		
		// we are around
		if (Mathf.Abs(ang) < 0.1f && Vector3.Dot(pos, transform.forward) < 0)
			ang = Mathf.Sign(ang);

		// turn
		float turn = ang * turnSpeed * Time.deltaTime;
		// ang is the cosine between the target direction and the ship's right, from -1 to 1, so
		// turning runs at up to turnSpeed degrees per second, with positive yaw turning right; a
		// target almost straight behind gives a value near 0, which is pushed to plus or minus 1
		// for a full-rate turn.
		transform.Rotate(0, turn, 0);
		
		// move forward
		transform.position += transform.forward * moveSpeed * Time.deltaTime;
	}
}
