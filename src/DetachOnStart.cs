/*
 * Unparents the object at start and, when destroyTime is positive, destroys it after that many
 * seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DetachOnStart : MonoBehaviour {
	public float destroyTime = -1;
	public void Start () {
		transform.parent = null;
		if(destroyTime > 0) {
			Destroy(gameObject, destroyTime);
		}
	}
}
