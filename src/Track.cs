using UnityEngine;

/// <summary>
/// A closed route of points, driven in array order.
/// </summary>
public class Track : MonoBehaviour
{
	public Transform[] point;

	public Transform FindNearestNode(Transform from)
	{
		Transform best = null;
		float bestD = float.MaxValue;
		foreach (Transform p in point)
		{
			float d = (p.position - from.position).sqrMagnitude;
			if (d < bestD)
			{
				bestD = d;
				best = p;
			}
		}
		return best;
	}

	/// <summary>
	/// The point after the given one; the last leads back to the first.
	/// </summary>
	public Transform GetNextNode(Transform node)
	{
		int i = System.Array.IndexOf(point, node);
		return point[(i + 1) % point.Length];
	}
}
