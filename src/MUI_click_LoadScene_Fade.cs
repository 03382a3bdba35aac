/*
 * Fades out and then loads a scene, one load at a time. LoadScane spawns a new GameObject carrying
 * this component with load set, and records it in the static fadeLoad; copies placed by hand only
 * forward Click. The spawned copy starts the fade in Start, loads the scene after fadeTime seconds
 * in Update, and OnDestroy frees the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MUI_click_LoadScene_Fade : MonoBehaviour {
	private static MUI_click_LoadScene_Fade fadeLoad = null;

	private bool load;
	private float startTime;

	public string         sceneName = "";
	public float          fadeTime = 1;


	public static bool IsLoading() {
		if (fadeLoad != null) return true;
		return false;
	}

	public static bool LoadScane(string _sceneName, float _fadeTime) {
		if (IsLoading()) return false;

		PauseManager.SetTimeScale(1);

		GameObject go = new GameObject("Loading scene " + _sceneName);
		fadeLoad = go.AddComponent<MUI_click_LoadScene_Fade>();

		fadeLoad.sceneName = _sceneName;
		fadeLoad.fadeTime  = _fadeTime;
		fadeLoad.load = true;

		return true;
	}

	public void Click() {
		MUI_click_LoadScene_Fade.LoadScane(sceneName, fadeTime);
	}

	void Start () {
		startTime = Time.time;

		if (load) {
			Fade.Out(fadeTime);
		}
	}

	private void OnDestroy() {
		if (fadeLoad == this) {
			fadeLoad = null;
		}
	}

	private void Update () {
		if (load) {
			// Time.time is scaled time, so with a time scale of 0 the fadeTime delay would never
			// elapse.
			if (Time.timeScale == 0) {
				PauseManager.SetTimeScale(1);
			}

			if (Time.time - startTime > fadeTime) {
				SceneManager.LoadScene(sceneName);
			}
		}	
	}
}
