using UnityEngine;

/// <summary>
/// A button's enabled state: a disabled button is drawn faded and cannot be selected with a
/// controller.
/// </summary>
public class MUI_click_Effect : MonoBehaviour {
	bool isEnabled = true;

	public bool IsEnabled() {
		return isEnabled;
	}

	public void SetEnabled(bool enable) {
		isEnabled = enable;
		Renderer r = GetComponent<Renderer>();
		if (r != null) {
			Color c = r.material.color;
			c.a = enable ? 1 : 0.5f;
			r.material.color = c;
		}
	}
}
