using UnityEngine;

/// <summary>
/// A checkbox of the cloud save's look; isChecked is its state.
/// </summary>
public class CloudSave_Checkbox : MonoBehaviour {
	public bool isChecked;
}
