/*
 * Button handler that requests the same fade-then-load sequence as MUI_click_LoadScene_Fade, using
 * this object's scene name and fade time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MUI_click_LoadScene_Progress_Fade : MonoBehaviour {
	public string         sceneName = "";
	public float          fadeTime = 1;

	public void Click() {
		MUI_click_LoadScene_Fade.LoadScane(sceneName, fadeTime);
	}
}
