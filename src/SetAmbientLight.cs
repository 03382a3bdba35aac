/*
 * Applies color as the scene's ambient light each time the component is enabled.
 */
using UnityEngine;

public class SetAmbientLight : MonoBehaviour
{
	public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public void OnEnable()
	{
		RenderSettings.ambientLight = color;
    }
}
