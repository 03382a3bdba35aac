using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The trees planted along the mission's roads and houses; the forest goes with the scene.
/// </summary>
public class ForestGenerator : MonoBehaviour
{
	static ForestGenerator instance;
	private List<Vector3> trees = new List<Vector3>();

	public static void AddTree(Vector3 pos)
	{
		if (instance == null) instance = new GameObject("Forest").AddComponent<ForestGenerator>();
		instance.trees.Add(pos);
	}

	/// <summary>
	/// Foot points of the trees of the current scene.
	/// </summary>
	public static List<Vector3> GetTrees()
	{
		return instance == null ? new List<Vector3>() : instance.trees;
	}
}
