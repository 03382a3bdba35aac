/*
 * Scene weather preset, stored on a static instance. Start pushes its colours, fog range and sun
 * direction into global shader values and the light, and places the SunFlare transform 4000 units
 * back along the light. It then creates distant clouds and, a few frames later, close clouds.
 * Update applies SetDesert when updateNow is ticked. When changeQuality is set, it switches the
 * fog between one blended colour for low resolution and separate horizon and sun-side colours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weather : MonoBehaviour {
	
	public eWeather type;
	public Color colorLight;
	public Color colorAmbient;
	public Color colorSky;
	public Color colorSkySun;
	public Color colorHorizon;
	public Color colorHorizonSun;
	public Color colorWater;
	public float fogStart;
	public float fogEnd;
	public GameObject sunLight;
	
	public Color colorClouds = new Color(1, 1, 1, 1);
	public static Vector2 lightmapSunDir = new Vector2(1, 0);
	
	public static int clouds = 0;
	public static Color sunColor = new Color(1, 1, 1, 1);
	public int closeCloudsNum;
	public int distantCloudsNum = 10;
	
	public bool updateNow = false;
	public static bool changeQuality = false;
	
	public static Weather instance;
	public static Transform sun;
	
	public void Awake() {
		instance =this;
	}
	public IEnumerator Start () {
		// Cloud alpha is randomised between 0.3 and 1 on each start.
		colorClouds.a = UnityEngine.Random.Range(0.3f, 1f);
		Shader.SetGlobalColor("_ColorSun", colorLight);
		Shader.SetGlobalColor("_ColorSky", colorSky);
		Shader.SetGlobalColor("_ColorSkySun", colorSkySun);
		Shader.SetGlobalColor("_ColorFog", colorHorizon);
		Shader.SetGlobalColor("_ColorFogSun", colorHorizonSun);
		Shader.SetGlobalColor("_ColorClouds", colorClouds);
		Shader.SetGlobalColor("_ColorWater", colorWater);
		Shader.SetGlobalFloat("_FogStart", fogStart);
		// Shaders receive the fog start and length; for example, start 300 and end 1500 give a
		// length of 1200.
		Shader.SetGlobalFloat("_FogLength", fogEnd-fogStart);
		Shader.SetGlobalFloat("_FogHeight", 100);
		Shader.SetGlobalVector("_SunDir", sunLight.transform.forward);
		sunLight.GetComponent<Light>().color = colorLight;
		RenderSettings.ambientLight = colorAmbient;
		
		{
			// Sun yaw above 200 gives -x, above 135 up to 200 gives -y, and anything else,
			// including exactly 135, gives +x.
			float ang = sunLight.transform.localEulerAngles.y;
			if(ang>200) {
				lightmapSunDir = new Vector2(-1, 0);
			} else if(ang>135) {
				lightmapSunDir = new Vector2(0, -1);
			} else {
				lightmapSunDir = new Vector2(1, 0);
			}
		}
		
		
		sun = SunFlare.t;
		if(sun != null) {
			sun.localPosition = new Vector3(0, 0, 0);
			sun.rotation = sunLight.transform.rotation;
			// The sun is placed at its parent's origin, then moved 4000 units opposite the light's
			// forward.
			sun.localPosition-=sun.forward*4000;
		}
		sunColor = colorLight;
		CloudArea.sun = sun;
		// Cloud creation is spread over later frames; a negative distantCloudsNum skips distant
		// clouds.
		yield return null;
		yield return null;
		yield return null;
		if(distantCloudsNum>=0) DistantClouds.Create(distantCloudsNum);
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		CloudArea.Create(closeCloudsNum);
		// clouds records how many close clouds were requested.
		clouds = closeCloudsNum;
	}
	public static void SetDesert () {
		Shader.SetGlobalColor("_ColorFog", new Color(214, 205, 189, 255)/255);
		Shader.SetGlobalColor("_ColorFogSun", new Color(244, 230, 206, 255)/255);
		Shader.SetGlobalFloat("_FogStart", 400);
		// Setting closeCloudsNum to 0 only reduces close clouds if it happens before Start reaches
		// CloudArea.Create.
		instance.closeCloudsNum = 0;
	}
	public void Update () {
		if(updateNow) {
			updateNow = false;
			SetDesert();
		}
		if(changeQuality) {
			changeQuality = false;
			if(MUI_data.Get(eCheck.lowRes)) {
				// In low resolution both fog colours become one 30/70 blend, so the fog no longer
				// changes toward the sun.
				Color c = colorHorizon*0.3f+colorHorizonSun*0.7f;
				Shader.SetGlobalColor("_ColorFog", c);
				Shader.SetGlobalColor("_ColorFogSun", c);
				Shader.SetGlobalFloat("_FogLength", fogEnd-fogStart);
			} else {
				Shader.SetGlobalColor("_ColorFogSun", colorHorizonSun);
				Shader.SetGlobalColor("_ColorFog", colorHorizon);
				Shader.SetGlobalFloat("_FogLength", fogEnd-fogStart);
			}
		}
	}
	public float R (float a, float b) {
		return UnityEngine.Random.Range(a, b);
	}
	
}
