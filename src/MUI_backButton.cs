using UnityEngine;

/// <summary>
/// Lets the device's back key (Escape) click this button while it is shown.
/// </summary>
public class MUI_backButton : MonoBehaviour {
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			gameObject.SendMessage("Click", SendMessageOptions.DontRequireReceiver);
		}
	}
}
