using UnityEngine;

/// <summary>
/// A horizontal slider for a setting kept in MUI_data: the knob sits along the collider's width
/// at the value (0 left, 1 right), and dragging along the slider sets it.
/// </summary>
public class MUI_Slider : MonoBehaviour {
	public eSlider   slider;
	public Transform knob;

	bool dragging;

	void OnEnable() {
		ShowVal();
	}

	public float GetVal() {
		return MUI_data.GetFloat(slider);
	}

	public void SetVal(float val) {
		MUI_data.Set(slider, val);
		ShowVal();
	}

	void ShowVal() {
		Bounds b = GetComponent<Collider>().bounds;
		Vector3 p = knob.position;
		p.x = Mathf.Lerp(b.min.x, b.max.x, GetVal());
		knob.position = p;
	}

	void Update() {
		Camera cam = MUI_Input.GetCamera();
		if (cam == null) return;
		Bounds b = GetComponent<Collider>().bounds;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		float dist;
		if (Input.GetMouseButtonDown(0)) dragging = b.IntersectRay(ray, out dist);
		if (dragging) {
			// Where the mouse ray meets the slider's plane.
			Vector3 p = ray.GetPoint((b.center.z - ray.origin.z) / ray.direction.z);
			SetVal(Mathf.InverseLerp(b.min.x, b.max.x, p.x));
			if (!Input.GetMouseButton(0)) dragging = false;
		}
	}
}
