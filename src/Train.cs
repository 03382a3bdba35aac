/*
 * Moves a train along road vertices. After a delay, the locomotive snaps to the nearest segment
 * midpoint and each frame steers toward midpoints four vertices apart, pausing while a hull lies
 * ahead. Wagons form a linked chain: the locomotive places the first behind itself, each wagon
 * places the next, and the distance the locomotive travels is passed down through MoveWagon.
 * Movement stops when the index leaves the vertex array or the train is more than 2900 units from
 * the origin on the ground plane.
 */
using UnityEngine;
using System.Collections;

public class Train : MonoBehaviour {
	
	public bool showOnRadar = false;
		
	public bool locomotive = false;

	public float speed = 10;
	public float length = 14;
	Train wagon;
	
	int vIndex = 1;
	
	Road road;
	
	eRVstate state = eRVstate.moveForward;
	
	float dist = 0;
	
	Vector3[] vertices;
	
	bool ready = false;
	
	int obstacle = 0;
	
	public void DestroyRoadVechicle()
	{
		state = eRVstate.stop;
		
		Destroy(this);
	}
	
	// Use this for initialization
	public void Start () {
		StartCoroutine(StartYielded());
	}
	public IEnumerator StartYielded()
	{
		if(state == eRVstate.stop)
		{
			Destroy(this);
			yield break ;
		}
		
		// Sixteen frames pass before the road lookup.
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
		
		
		road = RoadManager.FindRoad(this.transform.position);	
		
		if(road == null)
		{
			Destroy(this);
			yield break;
		}
		
		vertices = road.GetVertices();
		
		if(!locomotive)
			yield break;
		
		vIndex = FindNearestVertice(this.transform.position);
		
		
		// Past the middle of the vertex array the train heads back toward index 0; otherwise it
		// heads toward the end.
		if(vIndex > vertices.Length/2)
			state = eRVstate.moveBack;
		else
			state = eRVstate.moveForward;
		
		
		this.transform.position = FindPosition();
		
		dist = 0;
		
		ready = true;
		
		
		yield return null;
		
		// The wagon is placed one frame later, half of both lengths behind, sharing vIndex so it
		// follows the same midpoints.
		if(locomotive && wagon != null)
		wagon.SetPosition(this.transform.position - this.transform.forward * (length + wagon.length)/2, vIndex, this.transform.rotation);
	}
	
	public void SetWagon(GameObject go)
	{
		wagon = go.GetComponent<Train>();
	}
	
	public void SetPosition(Vector3 p, int i, Quaternion r)
	{
		this.transform.position = p;
		vIndex = i;
		
		if(vIndex > vertices.Length/2)
			state = eRVstate.moveBack;
		else
			state = eRVstate.moveForward;
		
		this.transform.rotation = r;
		
		dist = DistToNextPoint();
		
		if(wagon != null)		
			wagon.SetPosition(this.transform.position - this.transform.forward * (length + wagon.length)/2, vIndex, r);
	}
	
	public Vector3 FindPosition()
	{
		// Midpoint of vertices vIndex and vIndex+1; vIndex starts at 1 and moves in steps of 4.
		return (vertices[vIndex] + vertices[vIndex+1]) * 0.5f;
	}
	
	public float DistToNextPoint()
	{
		return (this.transform.position - FindPosition()).magnitude;
	}
	
	public void MoveIndex()
	{
		if(state == eRVstate.moveForward)
			vIndex+=4;
		else if(state == eRVstate.moveBack)
			vIndex-=4;
		
		if(vIndex < 0)
			state = eRVstate.stop;
		if(vIndex >= vertices.Length)
			state = eRVstate.stop;
	}
	
	public void Rotate()
	{
		this.transform.LookAt(FindPosition());		
	}
	
	public float FollowTheRoad(float dt)
	{		
		// obstacle counts toward zero from either side and is resampled once it reaches 1 or -1. A
		// hit sets 60, which blocks about 58 calls. A clear ray sets -30, so the next check comes
		// about 29 calls later.
		if(obstacle < 0)
		{
			obstacle++;
		}			
		else			
		{
			obstacle--;
		}
		
		if(Mathf.Abs(obstacle) < 2)
			obstacle = GetObstacle();
		
		if(obstacle > 0)
			return 0;
		
		
		dist-= dt * speed;
		
		if(dist <= 0)
		{
			MoveIndex();
			if(state == eRVstate.stop)
				return 0;
			Rotate();
			
			dist = DistToNextPoint();
		}
		
		this.transform.position=this.transform.position+this.transform.forward * dt * speed;
		
		return dt *(speed);
	}
	
	public void MoveWagon(float d)
	{
	
		dist-=d;
		
		if(dist <= 0)
		{
			MoveIndex();
			if(state == eRVstate.stop)
				return;
			Rotate();
			dist = DistToNextPoint();
		}
		
		this.transform.position=this.transform.position+this.transform.forward * d;
			
		if(wagon != null)
			wagon.MoveWagon(d);
	}
	
	public int FindNearestVertice(Vector3 pos)
	{
		// Only vertices 1, 5, 9 and so on are tested, on the ground plane. If none lies within
		// 9000 units, minIndex stays -1 and the result is 1.
		int min = 81000000; // 9000^2
		int minIndex = -1;
		
		pos.y = 0;
		
		for(int i=1; i < vertices.Length ; i+=4)
		{
			Vector3 p = vertices[i];
			p.y = 0;
			
			float r = (pos-p).sqrMagnitude;
			
			if(min > r)
			{
				min = (int)r;
				minIndex = i;
			}
		}	
		
		return ((minIndex / 4)*4)+1;
	}
	
	
	public int GetObstacle()
	{			
		RaycastHit hit = new RaycastHit();
		
		// Casts 55 units forward from one unit above the train against the hull layers.
		if(Physics.Raycast(this.transform.position + Vector3.up, this.transform.forward,out hit, 55, AIPilot.hullLayerMask))
			return 60;
		
		return -30;
	}
			
	// Update is called once per frame
	public void Update () {
	
		if(!ready)
			return;
		
		if(!locomotive)
			return;
		
		if(state == eRVstate.stop)
			return;		
		
		float d = FollowTheRoad(Time.deltaTime);
		
		if(d > 0 && wagon != null)
			wagon.MoveWagon(d);
		
		Vector3 mapPos = this.transform.position;
		mapPos.y = 0;
		if(mapPos.sqrMagnitude > 2900*2900)
		{
			state = eRVstate.stop;
		}
	}
}
