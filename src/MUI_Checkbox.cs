using UnityEngine;

/// <summary>
/// A check box for a setting kept in MUI_data; a click turns it over. checkMark is shown while
/// the setting is on.
/// </summary>
public class MUI_Checkbox : MonoBehaviour {
	public eCheck     check;
	public GameObject checkMark;

	void OnEnable() {
		checkMark.SetActive(MUI_data.Get(check));
	}

	public void Click() {
		MUI_data.Set(check, !MUI_data.Get(check));
		checkMark.SetActive(MUI_data.Get(check));
	}
}
