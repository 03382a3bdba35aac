/*
 * Builds a straight bridge between two points from copies of one segment object. The segments are
 * stretched so that a whole number of them spans the gap, and an end piece is placed at each side.
 * Generate sets the static count to 1 and reads the static party and isObjective, so these must be
 * set before the call. Only the middle segment receives the party and objective. The original and
 * its copies register this object through SetDestroyCallback, and Destroyed sets count back to 0.
 */
using UnityEngine;

public class Bridge : MonoBehaviour
{
	public GameObject prefab;
	public GameObject prefabEnd;
	public static int count = 0;

	public static eParty party;
	public static bool isObjective;
	
	public void Generate(Vector3 posS, Vector3 posE)
	{
		prefab.SetActive(false);
		posS.y = 20;
		posE.y = 20;
		posE.y = Mathf.Max(posE.y, posS.y);
		posS.y = posE.y;
		float dist = prefab.GetComponent<Renderer>().bounds.size.z;
		transform.position = posS;
		transform.LookAt(posE);
		float d = (posS - posE).magnitude;
		int n = (int)(d/dist);
		count = 1;
		// Rounds n to the nearest whole count. For example, with d=100 and dist=30, three segments
		// fall 10 short while four would overshoot by 20, so n stays 3.
		if(d - n * dist > (n + 1) * dist - d)
		{
			n++;
		}
		// s stretches each segment so that n of them cover d exactly. In the example
		// s=100/90≈1.11, so dist becomes 33.3.
		float s = d / (n * dist);
		dist *= s;
		Vector3 scale = prefab.transform.localScale;
		scale.z *= s;
		prefab.transform.localScale = scale;
		prefab.SetActive(true);
		// pos is the centre of the first segment, half a stretched length ahead of the start
		// point. The original prefab serves as that first segment.
		Vector3 pos = posS + transform.forward * (dist / 2);
		prefab.transform.position = pos;
		prefab.transform.rotation = transform.rotation;
		scale = prefabEnd.transform.localScale;
		scale.z *= s;
		prefabEnd.transform.localScale = scale;
		prefabEnd.SetActive(true);
		prefabEnd.transform.position = pos;
		prefabEnd.transform.rotation = transform.rotation;
		int i = 0;
		GameObject g = null;
		for(i = 1; i < n; i++)
		{
			g = Instantiate(prefab, pos + i * dist * transform.forward, prefab.transform.rotation) as GameObject;
			g.transform.parent = transform;
			g.SendMessage("SetDestroyCallback", gameObject);
			// Only the copy at index n/2 carries the party and objective flag. With a single
			// segment, no copies are made and the original takes the party instead.
			if(i == n/2)
			{
				g.SendMessage("SetParty", party);
				g.SendMessage("SetObjective", isObjective);
			}
			else
			{
				g.SendMessage("SetParty", eParty.none);
			}
		}
		if(n > 1)
		{
			prefab.SendMessage("SetParty", eParty.none);
		}
		else
		{
			prefab.SendMessage("SetParty", party);
		}
		prefab.SendMessage("SetDestroyCallback", gameObject);
		// After the loop i equals n, so stepping back puts the end piece on the last segment's
		// centre, turned to face the start. With n=1 this is pos itself.
		i--;
		g = Instantiate(prefabEnd, pos + i * dist * transform.forward, prefabEnd.transform.rotation) as GameObject;
		g.transform.parent = transform;
		g.transform.Rotate(0, 180.0f, 0);
	}

	public void Destroyed()
	{
		count = 0;
	}
}
