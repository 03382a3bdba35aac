/*
 * Applies the low-resolution setting. It waits sixteen frames and applies the setting once, then
 * polls it every frame and reapplies when it changes. Applying it toggles the static forest, cloud
 * and cirrus objects (any unset ones are skipped), lowers the shader LOD cap and L_O_D.mul for low
 * resolution, and flags Weather to rebuild its fog colours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GraphicQuality : MonoBehaviour {
	bool lowRes;
	public static GameObject forest;
	public static GameObject clouds;
	public static GameObject cirrus;
	
	bool ready;
	
	public GraphicQuality() {
		
	}
	IEnumerator Start () {
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		Change();
		ready = true;
	}
	void Update () {
		// Without this guard, Update would compare against an unread lowRes and apply the setting
		// before the delayed first Change.
		if(!ready) return;
		if(lowRes != MUI_data.Get(eCheck.lowRes)) {
			Change();
		}
	}
	void Change () {
		lowRes = MUI_data.Get(eCheck.lowRes);
		Weather.changeQuality = true;
		if(forest) forest.SetActive(!lowRes);
		if(clouds) clouds.SetActive(!lowRes);
		if(cirrus) cirrus.SetActive(!lowRes);
		if(lowRes) {
			Shader.globalMaximumLOD = 200;
			L_O_D.mul = 0.8f;
		} else {
			Shader.globalMaximumLOD = 300;
			L_O_D.mul = 1;
		}
	}
}
