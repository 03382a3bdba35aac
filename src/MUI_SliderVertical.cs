using UnityEngine;

/// <summary>
/// A vertical bar beside a MUI_Scroll: its knob shows how far the content is scrolled (top: not
/// at all), and dragging along the bar scrolls it.
/// </summary>
public class MUI_SliderVertical : MonoBehaviour {
	public MUI_Scroll scroll;
	public Transform  knob;

	bool dragging;

	void Update() {
		Bounds b = GetComponent<Collider>().bounds;
		Camera cam = MUI_Input.GetCamera();
		if (cam != null) {
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			float dist;
			if (Input.GetMouseButtonDown(0)) dragging = b.IntersectRay(ray, out dist);
			if (dragging) {
				Vector3 p = ray.GetPoint((b.center.z - ray.origin.z) / ray.direction.z);
				scroll.ScrollOffset(0, Mathf.InverseLerp(b.max.y, b.min.y, p.y) * scroll.size.y - scroll.offset.y);
				if (!Input.GetMouseButton(0)) dragging = false;
			}
		}
		Vector3 k = knob.position;
		k.y = Mathf.Lerp(b.max.y, b.min.y, scroll.size.y > 0 ? scroll.offset.y / scroll.size.y : 0);
		knob.position = k;
	}
}
