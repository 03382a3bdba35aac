using UnityEngine;

/// <summary>
/// A button that opens a web page. The address may come from the inspector or later by the
/// "SetUrl" message.
/// </summary>
public class MUI_click_OpenUrl : MonoBehaviour {
	public string url = "";

	public void SetUrl(string _url) {
		url = _url;
	}

	public void Click() {
		OpenUrl.Open(url);
	}
}
