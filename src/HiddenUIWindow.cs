using UnityEngine;

/// <summary>
/// A window shown over the mission while its in-game UI is hidden (e.g. the escape menu); while
/// one is shown the mouse cursor stays visible.
/// </summary>
public class HiddenUIWindow : MonoBehaviour {
	static HiddenUIWindow visibleWindow;

	void OnEnable() {
		visibleWindow = this;
	}

	void OnDisable() {
		if (visibleWindow == this) visibleWindow = null;
	}

	public static bool IsVisible() {
		return visibleWindow != null;
	}
}
