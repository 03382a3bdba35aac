using UnityEngine;

/// <summary>
/// Whether a point is inside a tree's crown: within its radius and below its top.
/// </summary>
public class TreeCollision
{
	const float radius = 6f;
	const float height = 20f;

	public static bool Check(Vector3 pos)
	{
		foreach (Vector3 t in ForestGenerator.GetTrees())
		{
			float dx = pos.x - t.x, dz = pos.z - t.z;
			if (dx * dx + dz * dz < radius * radius && pos.y < t.y + height) return true;
		}
		return false;
	}
}
