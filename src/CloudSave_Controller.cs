using UnityEngine;

/// <summary>
/// The cloud save's own object, made on first use and kept across scenes. It tells whether a
/// login to the cloud server is under way.
/// </summary>
public class CloudSave_Controller : MonoBehaviour {
	static CloudSave_Controller instance;

	bool loggingIn;

	public static CloudSave_Controller Instance {
		get {
			if (!instance) {
				GameObject go = new GameObject("CloudSave_Controller");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<CloudSave_Controller>();
			}
			return instance;
		}
	}

	public bool IsLoggingIn() {
		return loggingIn;
	}
}
