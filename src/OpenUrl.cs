using UnityEngine;

/// <summary>
/// Opens a web page in the system's browser.
/// </summary>
public static class OpenUrl {
	public static void Open(string url) {
		Application.OpenURL(url);
	}
}
