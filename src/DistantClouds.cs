using UnityEngine;

/// <summary>
/// Clouds on the horizon: copies of prefab on a ring round the map, facing its centre.
/// </summary>
public class DistantClouds : MonoBehaviour
{
	public GameObject prefab;
	const float distance = 8000;
	const float height = 300;
	private static DistantClouds instance;

	public void Awake()
	{
		instance = this;
	}

	public static void Create(int count)
	{
		if (instance == null || instance.prefab == null) return;
		for (int i = 0; i < count; i++)
		{
			float angle = (360f * i / count + Random.Range(0f, 360f / count)) * Mathf.Deg2Rad;
			Vector3 pos = new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle)) * distance;
			pos.y = height;
			GameObject c = Instantiate(instance.prefab, pos, Quaternion.LookRotation(-new Vector3(pos.x, 0, pos.z)));
			c.transform.parent = instance.transform;
		}
	}
}
