/*
 * Drives a vehicle along the vertex list of the road found beneath it. StartYielded waits 16
 * frames, looks up the road through RoadManager, snaps to a vertex and picks a direction. Each
 * Update then calls FollowTheRoad, which moves the target four vertices at a time, pauses while a
 * raycast ahead hits the hull layer, and turns or stops at the ends. The static startTime counts
 * vehicles that found a road, and Reset sets it back to zero.
 */
using UnityEngine;
using System.Collections;

//Простая машина ездит по дороге
public class RoadVehicle : MonoBehaviour {		

	private static float startTime = 0;

	public bool repeat;

	public eRVstate state = eRVstate.moveForward;

	public float speed = 10;

	public int vIndex = 1;

	private Road road;

	private float dist;

	private Vector3[] vertices;

	private bool ready;

	private int obstacle;

	public static void Reset() {
		startTime = 0;
	}

	public void DestroyRoadVechicle() {
		state = eRVstate.stop;
		Destroy(this);
	}

	public void Start() {
		StartCoroutine(StartYielded());
	}

	public IEnumerator StartYielded() {
		if(state == eRVstate.stop) {
			Destroy(this);
			yield break;
		}

		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;

		road = RoadManager.FindRoad(transform.position);

		if (road == null) {
			Destroy(this);
			yield break;
		}

		startTime++;

		vertices = road.GetVertices();

		vIndex = FindNearestVertice(transform.position);

		// Example: with 40 vertices, a nearest index of 25 exceeds 20, so the vehicle drives back
		// toward index 1.
		if (vIndex > vertices.Length / 2) {
			state = eRVstate.moveBack;
		}
		else {
			state = eRVstate.moveForward;
		}

		transform.position = FindPosition() + new Vector3(1,0,0);

		dist = 0;

		if (state != eRVstate.stop) {
			FollowTheRoad(startTime);
		}

		ready = true;
	}
		
	/// <summary>
	/// Going forward, the target lies a fifth of the way from vIndex toward vIndex + 1; going back,
	/// it lies a fifth of the way from vIndex + 1 toward vIndex. Both cases need vIndex + 1 to be
	/// inside vertices.
	/// </summary>
	public Vector3 FindPosition() {
		if (state == eRVstate.moveForward) {
			return vertices[vIndex] * 0.8f + vertices[vIndex + 1] * 0.2f;
		}
		else {
			return vertices[vIndex + 1] * 0.8f + vertices[vIndex] * 0.2f;
		}
	}
		
	public float DistToNextPoint() {
		//	Create a vector from your object to the target and store the vector's magnitude

		return (transform.position - FindPosition()).magnitude;
	}

	public void MoveIndex() {
		if (state == eRVstate.moveForward) vIndex += 4;//на 4 сразу *4				
		else if (state == eRVstate.moveBack)  vIndex -= 4;

		// With repeat, an overrun turns the vehicle round. At 20 vertices, moving forward from 17
		// gives 21, which becomes 13 moving back. Setting obstacle to -600 then delays the next
		// raycast by about 600 calls.
		if (vIndex < 0) {
			if (!repeat) {
				state = eRVstate.stop;
			}
			else {
				vIndex += 8;
				state = eRVstate.moveForward;
				obstacle = -600;
			}
		}
		if (vIndex >= vertices.Length) {
			if (!repeat) {
				state = eRVstate.stop;
			}
			else {
				vIndex -= 8;
				state = eRVstate.moveBack;
				obstacle = -600;
			}
		}
	}

	public void Rotate() {
		transform.LookAt(FindPosition());
	}

	public void FollowTheRoad(float dt) {
		// obstacle counts toward zero from either side: positive means blocked and negative means
		// clear. A new raycast runs only once the count reaches -1, 0 or 1; a hit sets 60 and
		// halts movement, and a miss sets -30.
		if (obstacle < 0) {
			obstacle ++;
		}
		else
		{
			obstacle --;
		}

		if (Mathf.Abs(obstacle) < 2) {
			obstacle = GetObstacle();
		}

		if (obstacle > 0) {
			return;
		}

		dist -= dt * speed;

		if (dist <= 0) {

			MoveIndex();

			if (state == eRVstate.stop) return;

			Rotate();

			dist = DistToNextPoint();
		}

		transform.position += transform.forward * dt * speed;
	}

	public int FindNearestVertice(Vector3 pos) {

		// The starting best distance is 81,000,000, a 9000-unit radius. A squared distance above
		// that is never chosen, so nearestIndex stays -1.
		int      pv = 81000000;
		int     nearestIndex = -1;

		Vector3    p = Vector3.zero;
		Vector3    v = Vector3.zero;

		p = pos;
		p.y = 0;

		// Only indices 1, 5, 9 and so on are checked. The return value rounds to the same pattern,
		// and nearestIndex = -1 gives 1.
		for(int i = 1; i < vertices.Length; i += 4) {
			v = vertices[i];
			v.y = 0;

			float m = (p - v).sqrMagnitude;
			if (pv > m) {
				pv = (int)m;
				nearestIndex = i;
			}
		}

		return (nearestIndex / 4 * 4 + 1);
	}

	public int GetObstacle() {
		RaycastHit hit = new RaycastHit();

		if (Physics.Raycast(transform.position + Vector3.up, transform.forward, out hit, 15, AIPilot.hullLayerMask)) {
			return 60;
		}

		return -30;
	}

	public void Update() {
		if (!ready || state == eRVstate.stop) return;

		FollowTheRoad(Time.deltaTime);

		Vector3 pos = transform.position;
		pos.y = 0;

		// 8,410,000 is 2900 squared, so leaving that horizontal radius around the origin stops the
		// vehicle for good.
		if ((pos).sqrMagnitude > 8410000f) {
			state = eRVstate.stop;
		}
	}
}
