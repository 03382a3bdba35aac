/*
 * Destroys the object at start when the check's current value differs from notChecked.
 */
using UnityEngine;

public class DeleteWhenCheck : MonoBehaviour {
	public eCheck check;
	public bool notChecked;
	public void Start () {
		if (MUI_data.Get (check) != notChecked) {
			Destroy (gameObject);
		}
	}
}
