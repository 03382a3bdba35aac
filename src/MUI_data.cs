using UnityEngine;

/// <summary>
/// The menu settings: checks and sliders kept in PlayerPrefs, so a value set in one run is read
/// back in the next. Save writes them to disk at once.
/// </summary>
public class MUI_data : MonoBehaviour {
	/// <summary>
	/// World size of one unit of the UI layout, taken from the UI root that carries this
	/// component; offsets given in layout units are multiplied by it.
	/// </summary>
	public static float scale = 1;

	/// <summary>
	/// Languages written without spaces break lines and lists at the ideographic comma.
	/// </summary>
	public static bool lineBreakCH {
		get {
			string lc = Trl.GetCurrentLanguageCode().ToLower();
			return lc == "zh" || lc == "ja";
		}
	}

	void Awake() {
		scale = transform.lossyScale.y;
	}

	public static bool Get(eCheck c) {
		return PlayerPrefs.GetInt("check_" + c, DefaultCheck(c) ? 1 : 0) > 0;
	}

	public static void Set(eCheck c, bool b) {
		PlayerPrefs.SetInt("check_" + c, b ? 1 : 0);
	}

	public static float GetFloat(eSlider s) {
		return PlayerPrefs.GetFloat("slider_" + s, DefaultSlider(s));
	}

	public static void Set(eSlider s, float val) {
		PlayerPrefs.SetFloat("slider_" + s, Mathf.Clamp01(val));
	}

	public static void Save() {
		PlayerPrefs.Save();
	}

	static bool DefaultCheck(eCheck c) {
		return c == eCheck.subtitles || c == eCheck.InGameHelpers || c == eCheck.tVibration;
	}

	static float DefaultSlider(eSlider s) {
		switch (s) {
			case eSlider.accSensitivity: return 0.5f;
			case eSlider.touchJoystickSize: return 0;
			default: return 1;
		}
	}
}
