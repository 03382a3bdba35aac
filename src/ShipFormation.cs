/*
 * Places ships into the slot positions of a formation prefab and gives each ship a looping path
 * taken from a track. Register keeps one formation for the enemy side and one for every other
 * party. The first ship of a side loads the formation from resources at that ship's position. Init
 * then picks a TrackBoat for that side, snaps the formation onto the nearest track node facing the
 * next one, and caches the node loop and its length. Each RegisterInt call fills the next slot and
 * gives the ship the loop shifted sideways to its position. The ship's speed is scaled by the
 * length of that loop.
 */
using UnityEngine;

public class ShipFormation : MonoBehaviour
{
	public Transform[] pos;
	public float moveSpeed = 20f;
	public float turnSpeed = 3f;	

	/// <summary>
	/// One formation per side lives for the scene; instance points to the side handled by the most
	/// recent Register call.
	/// </summary>
	static ShipFormation instanceFriend = null;
	static ShipFormation instanceEnemy = null;
	static ShipFormation instance = null;
	TrackBoat track = null;

	int shipsNum = 0;

	/// <summary>
	/// Node positions in travel order, starting from the node nearest the formation; the base for
	/// every ship's shifted path.
	/// </summary>
	Vector3[] trackPos;
	float trackLength;


	public void Init(eParty party)
	{
		// Slot markers are only positions: they stay hidden and are destroyed as ships claim them.
		foreach (Transform t in pos)
			t.gameObject.SetActive(false);

		TrackBoat[] allObjects = (TrackBoat[])FindObjectsOfType(typeof(TrackBoat));

		if (allObjects != null && allObjects.Length > 0)
		{
			// The first TrackBoat flagged for this side wins; with none, track stays null and
			// ships keep their slot placement without a path.
			foreach (TrackBoat t in allObjects)		
			{
				if (t.enemyShip && party == eParty.enemy)
				{
					track = t;
					break;
				}
				else
				if (t.ourShip && party != eParty.enemy)
				{
					track = t;
					break;
				}
			}
		}

		if (track == null)
			return;

		Transform point = track.FindNearestNode(transform);
		Vector3 tPos = point.transform.position;
		tPos.y = 0;
		transform.position = tPos;
		point = track.GetNextNode(point);
		transform.LookAt(point);

		trackPos = GetTrackNodesPos();
		trackLength = GetTrackLength(trackPos);
	}

	public Vector3[] GetTrackNodesPos()
	{
		if (track == null)
			return new Vector3[0];
		
		Vector3[] p = new Vector3[track.point.Length];		
		// Walking GetNextNode once per point gives all track.point.Length nodes in loop order.
		Transform t = track.FindNearestNode(transform);

		for (int i = 0; i < track.point.Length; i++)
		{
			p[i] = t.position;
			t = track.GetNextNode(t);
		}			

		return p;
	}

	public float GetTrackLength(Vector3[] pos)
	{
		float len = 0;
		for (int i = 0; i < pos.Length; i++)
			len += (pos[i] - pos[(i + 1) % pos.Length]).magnitude;
		return len;
	}

	public Vector3[] GetOffsetedTrackNodesPos(Vector3 shipPos)
	{
		Vector3[] p = new Vector3[trackPos.Length];

		// get offset
		Vector3 n = (trackPos[1] - trackPos[0]);
		n.Normalize();

		// Signed sideways distance from the first edge: with n = (0,0,1) and v = (2,0,0), Cross(n,
		// v) points up, so distance is +2, and the straight-node push below moves nodes +2 along
		// x, onto the ship's side.
		Vector3 v = shipPos - trackPos[0];
		float d = Vector3.Dot(v, n);
		Vector3 offset = trackPos[0] + n * d;
		float distance = (offset - shipPos).magnitude;
		distance *= Mathf.Sign(Vector3.Dot(Vector3.Cross(n, v), Vector3.up));

		for (int i = 0; i < trackPos.Length; i++)
		{
			Vector3 prev = trackPos[(i > 0) ? i - 1 : trackPos.Length - 1];
			Vector3 pos = trackPos[i];
			Vector3 next = trackPos[(i < trackPos.Length - 1) ? i + 1 : 0];

			Vector3 toPrev = (prev - pos).normalized;
			Vector3 toNext = (next - pos).normalized;
			// Each node is pushed square to the mean direction of its two edges, to the ship's side,
			// so a wider or narrower loop keeps its shape, straight sections too.
			Vector3 toCenter = Vector3.Cross(Vector3.up, toNext - toPrev).normalized;

			p[i] = pos + toCenter * distance;
		}

		return p;
	}

	public void RegisterInt(Ship ship)
	{
		// Once every slot is taken, further ships are left where they are with no path.
		if (shipsNum >= pos.Length)
			return;

		ship.transform.position = pos[shipsNum].position;
		ship.transform.rotation = pos[shipsNum].rotation;
		Destroy(pos[shipsNum].gameObject);


		if (track != null)
		{
			Vector3[] p = GetOffsetedTrackNodesPos(ship.transform.position);
			// The ratio keeps lap times even: a base loop of 100 and a shifted loop of 120 turn a
			// moveSpeed of 20 into 24.
			float scale = GetTrackLength(p) / trackLength;
			ship.InitTrack(p, moveSpeed * scale, turnSpeed);
		}

		shipsNum++;
	}

	static void InitInstance(Ship ship)
	{
		// Enemy
		if (ship.GetHull().party == eParty.enemy && instanceEnemy == null)
		{
			GameObject gm = Instantiate(Resources.Load("SHIPS/Formation") as GameObject) as GameObject;
			instanceEnemy = gm.GetComponent<ShipFormation>();
			instanceEnemy.transform.position = ship.transform.position;
			instanceEnemy.Init(eParty.enemy);
		}

		// Friend
		if (ship.GetHull().party != eParty.enemy && instanceFriend == null)
		{
			GameObject gm = Instantiate(Resources.Load("SHIPS/Formation") as GameObject) as GameObject;
			instanceFriend = gm.GetComponent<ShipFormation>();
			instanceFriend.transform.position = ship.transform.position;
			instanceFriend.Init(eParty.friend);
		}

		if (ship.GetHull().party == eParty.enemy)
			instance = instanceEnemy;
		else
			instance = instanceFriend;
	}

	public static void Register(Ship ship)
	{		
		InitInstance(ship);		

		if (instance != null)
			instance.RegisterInt(ship);
	}
}
