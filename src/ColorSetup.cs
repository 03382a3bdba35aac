using UnityEngine;

/// <summary>
/// One of the scene colour setups (0 hangar, 1-5 the area types, 9 night): the global shader
/// colours it sets, loaded from _PARAMETERS/ColorSetup_&lt;id&gt;.
/// </summary>
public class ColorSetup : MonoBehaviour
{
	public string[] names;
	public Color[] colors;

	public static void Set(int id)
	{
		GameObject go = Resources.Load("_PARAMETERS/ColorSetup_" + id) as GameObject;
		if (go == null) return;
		ColorSetup cs = go.GetComponent<ColorSetup>();
		for (int i = 0; i < cs.names.Length; i++) Shader.SetGlobalColor(cs.names[i], cs.colors[i]);
	}
}
