using UnityEngine;

/// <summary>
/// The full-screen fade. Out darkens the screen over the given time; the scene loaded after it
/// starts dark and fades in by itself. It runs on Time.time, so it stalls while the game is
/// paused. text is the loading hint shown while dark; each fade-out picks a new one.
/// </summary>
public class Fade : MonoBehaviour {
	public static string text = string.Empty;

	static Fade instance;

	const float fadeInTime = 1;

	float val;			// 0 clear, 1 black
	float from, to;
	float startTime, duration;
	float sceneLoadTime;

	static Fade Get() {
		if (instance == null) {
			GameObject go = new GameObject("Fade");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<Fade>();
			instance.sceneLoadTime = Time.time - Time.timeSinceLevelLoad;
		}
		instance.UpdateVal();
		return instance;
	}

	public static void Out(float time) {
		Fade f = Get();
		f.Begin(1, time);
		ChangeHint();
	}

	public static bool IsFadingIn() {
		return instance != null && Get().to == 0 && instance.val > 0;
	}

	public static float GetVal() {
		return instance != null ? Get().val : 0;
	}

	/// <summary>
	/// Picks another of the hints tHint1, tHint2, ... at random.
	/// </summary>
	public static void ChangeHint() {
		int count = 0;
		while (Trl.Has("tHint" + (count + 1))) count++;
		if (count > 0) text = Trl.Get("tHint" + Random.Range(1, count + 1));
	}

	void Begin(float target, float time) {
		from = val;
		to = target;
		startTime = Time.time;
		duration = time;
	}

	void UpdateVal() {
		// A scene loaded since the last look starts dark and fades in.
		float loadTime = Time.time - Time.timeSinceLevelLoad;
		if (Mathf.Abs(loadTime - sceneLoadTime) > 0.001f) {
			sceneLoadTime = loadTime;
			if (val > 0) {
				val = 1;
				Begin(0, fadeInTime);
			}
		}
		val = duration > 0 ? Mathf.Lerp(from, to, (Time.time - startTime) / duration) : to;
	}

	void Update() {
		UpdateVal();
	}
}
