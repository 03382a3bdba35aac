using UnityEngine;

/// <summary>
/// The token window. videoRewardInfo is set when it opens to show a token won by watching a
/// video; it then preselects no token, and the flag ends when the window closes.
/// </summary>
public class TokenWindow : MonoBehaviour {
	public static bool videoRewardInfo = false;

	void OnDisable() {
		videoRewardInfo = false;
	}
}
