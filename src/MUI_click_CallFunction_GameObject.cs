using UnityEngine;

/// <summary>
/// A button that calls a function by name on the target with an object, e.g. a shop row's info
/// button calls the shop's OnClickInfo with its row.
/// </summary>
public class MUI_click_CallFunction_GameObject : MonoBehaviour {
	public GameObject target;
	public string     functionName = "";
	public GameObject param;

	public void Click() {
		target.SendMessage(functionName, param);
	}
}
