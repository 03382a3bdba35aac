using UnityEngine;

/// <summary>
/// The window shown in the mission in place of its in-game UI while the player has hidden it; the
/// mission flies on under it, and the mouse cursor stays hidden as over the in-game UI.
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
