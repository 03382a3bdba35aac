using UnityEngine;

/// <summary>
/// A button that hides one set of objects and shows another, e.g. closes a window and opens the
/// next.
/// </summary>
public class MUI_click_ShowHideObjects : MonoBehaviour {
	public GameObject[] objectToHide;
	public GameObject[] objectToShow;

	public void Click() {
		foreach (GameObject go in objectToHide) go.SetActive(false);
		foreach (GameObject go in objectToShow) go.SetActive(true);
	}
}
