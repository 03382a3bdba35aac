using UnityEngine;

/// <summary>
/// Plays the mission's sound effects at the objects that make them. Each eSoundFX has a sound
/// pack with the clip Resources/Sounds/ + its name; a few sources are used in turn, so sounds may
/// overlap.
/// </summary>
public class SoundManager : MonoBehaviour {
	static SoundManager instance;

	SoundPack[]   packs;
	AudioSource[] sources;
	int           nextSource;

	public static void Init() {
		if (instance != null) {
			return;
		}
		GameObject go = new GameObject("Sound Manager");
		instance = go.AddComponent<SoundManager>();

		int fxCount = System.Enum.GetValues(typeof(eSoundFX)).Length;
		instance.packs = new SoundPack[fxCount];
		// Index 0 is eSoundFX.none, which has no sound.
		for (int i = 1; i < fxCount; i++) {
			SoundPack sp = new GameObject().AddComponent<SoundPack>();
			sp.type = (eSoundFX)i;
			sp.clip = new AudioClip[] { Resources.Load<AudioClip>("Sounds/" + sp.type) };
			sp.UpdateName();
			sp.transform.parent = go.transform;
			instance.packs[i] = sp;
		}

		instance.sources = new AudioSource[8];
		for (int i = 0; i < instance.sources.Length; i++) {
			GameObject s = new GameObject("Sound " + i);
			s.transform.parent = go.transform;
			instance.sources[i] = s.AddComponent<AudioSource>();
		}
	}

	public static void Play(eSoundFX type, GameObject go) {
		if (instance == null) {
			Init();
		}
		SoundPack sp = instance.packs[(int)type];
		if (sp == null) {
			return;
		}
		AudioSource a = instance.sources[instance.nextSource];
		instance.nextSource = (instance.nextSource + 1) % instance.sources.Length;
		a.transform.position = go.transform.position;
		a.clip = sp.GetClip();
		a.volume = sp.volumeMul * MUI_data.GetFloat(eSlider.Sfx);
		a.pitch = 1 + Random.Range(-sp.pitchVariationInPercent, sp.pitchVariationInPercent + 1) / 100f;
		a.Play();
	}
}
