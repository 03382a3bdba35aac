using UnityEngine;

/// <summary>
/// The one place that pauses and resumes the game: 0 stops everything that runs on game time.
/// </summary>
public static class PauseManager {
	public static void SetTimeScale(float scale) {
		Time.timeScale = scale;
	}
}
