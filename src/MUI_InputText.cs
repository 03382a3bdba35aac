using System;
using UnityEngine;

/// <summary>
/// A text field shown on this object's TextMesh. While keyboard input is on, typed letters, digits
/// and spaces are added, Backspace removes the last one and Return ends the input. A click turns
/// keyboard input on.
/// </summary>
public class MUI_InputText : MonoBehaviour {
	public int maxLength = 32;

	bool keyboardInput;

	public string text {
		get { return GetComponent<TextMesh>().text; }
		set { GetComponent<TextMesh>().text = value; }
	}

	public void SetKeyboardInputActive(bool active) {
		keyboardInput = active;
	}

	public void Click() {
		SetKeyboardInputActive(true);
	}

	public void ControllerClick() {
		SetKeyboardInputActive(!keyboardInput);
	}

	void Update() {
		if (!keyboardInput) return;
		foreach (KeyCode k in Enum.GetValues(typeof(KeyCode))) {
			if (!Input.GetKeyDown(k)) continue;
			if (k == KeyCode.Backspace && text.Length > 0) {
				text = text.Substring(0, text.Length - 1);
			} else if (k == KeyCode.Return) {
				SetKeyboardInputActive(false);
			} else if (text.Length < maxLength) {
				if (k >= KeyCode.A && k <= KeyCode.Z) text += k.ToString();
				else if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) text += (char)('0' + (k - KeyCode.Alpha0));
				else if (k == KeyCode.Space) text += " ";
			}
		}
	}
}
