using UnityEngine;

/// <summary>
/// A button that calls a function by name on the target with a string, e.g. a language button
/// calls the main menu's SetLanguage with its language code. The string may be set later by the
/// "SetParam" message.
/// </summary>
public class MUI_click_CallFunction_String : MonoBehaviour {
	public GameObject target;
	public string     functionName = "";
	public string     param = "";

	public void SetParam(string _param) {
		param = _param;
	}

	public void Click() {
		target.SendMessage(functionName, param);
	}
}
