/*
 * Stores up to 128 positions with their highest y, and reports whether a point at or below that
 * height lies within 10 units of any stored position.
 */
using UnityEngine;

[System.Serializable]
public class CollisionChunk
{
	public float maxH = 0;
	public Vector3[] pos;
	public int num = 0;
	
	public bool Check(Vector3 v)
	{		
		if(v.y > maxH) // ten chunk jest ponizej kontrolowanego punktu
			return false;
		
		int i = num;
		
		while(i-->0)
		if(Vector3.SqrMagnitude(v - pos[i]) < 10*10)
			return true;
				
		return false;
	}
	
	public void Add(Vector3 v)
	{
		// Once 128 positions are stored, further ones are dropped after a log message.
		if(num > 127)
		{
			Debug.Log("tree in chunk>127");
			return;
		}
		
		if(pos == null)
			pos = new Vector3[128];
		
		pos[num] = v;		
		maxH = Mathf.Max(v.y, maxH);		
		num++;
	}
}
