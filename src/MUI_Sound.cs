using UnityEngine;

/// <summary>
/// The menus' own sounds, played at the sound effects volume. Each sound is the clip
/// Resources/Sounds/MUI/ + its name.
/// </summary>
public class MUI_Sound : MonoBehaviour {
	public enum eSound {
		missionCompleted,
		MapSelectedNotReady,
	}

	static MUI_Sound instance;

	AudioSource audioSource;

	public static void Play(eSound sound) {
		if (instance == null) {
			GameObject go = new GameObject("MUI Sound");
			instance = go.AddComponent<MUI_Sound>();
			instance.audioSource = go.AddComponent<AudioSource>();
		}
		instance.audioSource.clip = Resources.Load<AudioClip>("Sounds/MUI/" + sound);
		instance.audioSource.volume = MUI_data.GetFloat(eSlider.Sfx);
		instance.audioSource.Play();
	}
}
