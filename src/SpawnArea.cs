/*
 * Keeps a static registry of up to 16 spawn areas, each adding itself on Awake. Get collects the
 * areas of the requested type into a shared scratch array and returns one at random. Gizmos draw
 * each area as a wire box colored by type.
 */
using UnityEngine;

public class SpawnArea : MonoBehaviour
{
	public eSpawnArea type;
	
	static private SpawnArea[] areas;
	static private SpawnArea[] tmpAreas;
	
	public void Awake()
	{
		SpawnArea.Add(this);
	}
	
	static public void Add(SpawnArea newArea)
	{
		if(areas == null)
		{
			areas = new SpawnArea[16];
			tmpAreas = new SpawnArea[16];
		}
		
		// Once all 16 slots are filled, further areas are not registered.
		for(int i = 0 ; i < areas.Length; i++)
			if(areas[i] == null)
			{
				areas[i] = newArea;
				break;
			}
	}
	static public SpawnArea Get(eSpawnArea type)
	{
		int count = 0;
		
		if(areas == null)
			return null;
		foreach(SpawnArea a in areas)
		if(a != null && a.type == type)
		{
			tmpAreas[count] = a;
			count++;
		}
		
		if(count < 1)
			return null;
		
		return tmpAreas[Random.Range(0, count)];		
	}
	
	public void OnDrawGizmos()
	{
		if(type == eSpawnArea.ground)
			Gizmos.color = Color.yellow;
		if(type == eSpawnArea.road)
			Gizmos.color = Color.white;
		if(type == eSpawnArea.water)
			Gizmos.color = new Color(0.5f, 0.5f, 1.0f, 1);
		if(type == eSpawnArea.waterEnemy)
			Gizmos.color = new Color(0.7f, 0.5f, 1.0f, 1);
			
			Gizmos.DrawWireCube(this.transform.position, this.transform.localScale);
	}
}
