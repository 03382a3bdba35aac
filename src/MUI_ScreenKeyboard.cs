using UnityEngine;

/// <summary>
/// An on-screen keyboard for a text field, for players without a keyboard: its keys call OnKey
/// with their letter (through MUI_click_CallFunction_String), and its delete key OnBackspace.
/// </summary>
public class MUI_ScreenKeyboard : MonoBehaviour {
	public MUI_InputText input;

	public void OnKey(string key) {
		if (input.text.Length < input.maxLength) input.text += key;
	}

	public void OnBackspace() {
		if (input.text.Length > 0) input.text = input.text.Substring(0, input.text.Length - 1);
	}
}
