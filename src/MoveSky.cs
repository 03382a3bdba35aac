/*
 * Each LateUpdate copies the position of PlaneCamera.t onto this object whenever it is set.
 */
using UnityEngine;

public class MoveSky : MonoBehaviour {

	public void LateUpdate () {
		if (PlaneCamera.t != null) {
			transform.position = PlaneCamera.t.position;
		}
	}
}
