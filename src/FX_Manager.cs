/*
 * Lazily created singleton that pools effects by type: each type owns a block of arraySize slots
 * in one flat array, filled by instantiating prefabs loaded from Resources. Get reuses the first
 * hidden effect in the block or fills the first empty slot, and returns null when the type is
 * below 1 or every slot is busy.
 */
using UnityEngine;

public class FX_Manager : MonoBehaviour {
	static FX_Manager instance;
	public FX_Effect[] data;
	public GameObject[] prefab;
	int arraySize = 128;

	void InitPrefabs () {
		if (prefab == null) {
			prefab = new GameObject[(int)eFX.num];
			for (int i = 1; i < (int)eFX.num; i++) {
				prefab [i] = (GameObject)Resources.Load ("FX/FX_" + i);
			}
		}
	}

	FX_Effect GetPrivate (int type, Vector3 pos, Vector3 speed) {
		if (data == null) {
			int fxCount = 42;
			data = new FX_Effect[arraySize * fxCount];
			for (int i = 0; i < data.Length; i++) {
				data [i] = null;
			}
		}
		InitPrefabs ();
		// Type 1 uses slots 0 to 127 and type 3 uses slots 256 to 383; prefab index 0 is never
		// loaded.
		int startArray = (type - 1) * arraySize;
		for (int i = 0; i < arraySize; i++) {
			FX_Effect fx = data [startArray + i];
			if (fx == null) {
				if (prefab[type] == null) {
					Debug.LogError ("FX prefab not found FX/FX_" + type);
				}
				GameObject newGo = (GameObject)Instantiate (prefab[type]);
				fx = newGo.GetComponent<FX_Effect> ();
				data [startArray + i] = fx;
				fx.Show (pos, speed);
				return fx;
			} else {
				if (fx.Hidden ()) {
					fx.Show (pos, speed);
					return fx;
				}
			}
		}
		// All arraySize effects of this type are still showing.
		return null;
	}
	public static FX_Effect Get (eFX type, Vector3 pos) {
		if ((int) type < 1) {
			return null;
		}
		if (instance == null) {
			Init ();
		}
		return instance.GetPrivate ((int) type, pos, Vector3.zero);
	}
	public static FX_Effect Get (eFX type, Vector3 pos, Vector3 speed) {
		if ((int) type < 1) {
			return null;
		}
		if (instance == null) {
			Init ();
		}
		return instance.GetPrivate ((int) type, pos, speed);
	}
	public static void Init () {
		if (instance != null) {
			return;
		}
		GameObject go = new GameObject ();
		go.name = "FX Manager";
		go.AddComponent<FX_Manager> ();
		instance = go.GetComponent<FX_Manager> ();
		instance.InitPrefabs ();
	}

}
