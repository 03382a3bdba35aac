using System.Collections;
using UnityEngine;

/// <summary>
/// The pressed look of a button: a click shrinks it for a moment. A disabled button is drawn
/// faded, shows no press and cannot be selected with a controller.
/// </summary>
public class MUI_click_Effect : MonoBehaviour {
	public float pressScale = 0.9f;
	public float pressTime = 0.1f;

	bool isEnabled = true;
	bool pressed;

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

	public void Click() {
		if (isEnabled && !pressed) StartCoroutine(Press());
	}

	IEnumerator Press() {
		pressed = true;
		Vector3 s = transform.localScale;
		transform.localScale = s * pressScale;
		yield return new WaitForSecondsRealtime(pressTime);
		transform.localScale = s;
		pressed = false;
	}
}
