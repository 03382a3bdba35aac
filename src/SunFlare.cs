using UnityEngine;

/// <summary>
/// The sun's flare in the sky; Weather places it along the sun light.
/// </summary>
public class SunFlare : MonoBehaviour
{
	public static Transform t;

	public void Awake()
	{
		t = transform;
	}
}
