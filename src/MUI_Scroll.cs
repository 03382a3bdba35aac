using UnityEngine;

/// <summary>
/// A scrolled area: the collider of this object is the visible part, content moves inside it.
/// size is how far the content reaches past the visible part (0: no scrolling that way). The
/// content moves up by up to size.y to show what is below, and left by up to size.x to show what
/// is right.
/// </summary>
public class MUI_Scroll : MonoBehaviour {
	static MUI_Scroll dragging;

	public Transform content;
	public Vector2   size;

	Vector3 startLocalPos;
	public Vector2 offset;

	void Awake() {
		startLocalPos = content.localPosition;
	}

	void OnDisable() {
		if (dragging == this) dragging = null;
	}

	/// <summary>
	/// True while the player drags inside a scrolled area, so the drag is not also read as a
	/// camera drag.
	/// </summary>
	public static bool IsAnyScrollingInBoundary() {
		return dragging != null && MUI_Input.drag;
	}

	/// <summary>
	/// World width and height that the camera sees on the UI plane (z = 0).
	/// </summary>
	public static Vector2 GetFrustrumSizeAt(Camera cam) {
		float h = cam.orthographic ? cam.orthographicSize * 2 :
			2 * Mathf.Abs(cam.transform.position.z) * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		return new Vector2(h * Screen.width / Screen.height, h);
	}

	Bounds View() {
		return GetComponent<Collider>().bounds;
	}

	/// <summary>
	/// Measures the content's renderers against the visible part, and keeps the scroll inside the
	/// new size.
	/// </summary>
	public void AutoCalculateSize() {
		Renderer[] rs = content.GetComponentsInChildren<Renderer>();
		if (rs.Length == 0) {
			size = Vector2.zero;
		} else {
			Bounds b = rs[0].bounds;
			for (int i = 1; i < rs.Length; i++) b.Encapsulate(rs[i].bounds);
			Bounds view = View();
			size = new Vector2(Mathf.Max(0, b.size.x - view.size.x), Mathf.Max(0, b.size.y - view.size.y));
		}
		ScrollOffset(0, 0);
	}

	public void ScrollOffset(float x, float y) {
		offset.x = Mathf.Clamp(offset.x + x, -size.x, 0);
		offset.y = Mathf.Clamp(offset.y + y, 0, size.y);
		content.localPosition = startLocalPos + content.parent.InverseTransformDirection(new Vector3(offset.x, offset.y, 0)) / content.parent.lossyScale.y;
	}

	public void ResetScroll() {
		ScrollOffset(-offset.x, -offset.y);
	}

	public void ScrollToBottom() {
		ScrollOffset(0, size.y - offset.y);
	}

	/// <summary>
	/// Scrolls just enough to bring a world point into the visible part.
	/// </summary>
	public void EnsureVisible(Vector3 point) {
		Bounds view = View();
		float x = 0, y = 0;
		if (point.x > view.max.x) x = view.max.x - point.x;
		if (point.x < view.min.x) x = view.min.x - point.x;
		if (point.y > view.max.y) y = view.max.y - point.y;
		if (point.y < view.min.y) y = view.min.y - point.y;
		ScrollOffset(x, y);
	}

	void Update() {
		Camera cam = MUI_Input.GetCamera();
		if (cam == null) return;
		if (Input.GetMouseButtonDown(0)) {
			Bounds view = View();
			Vector3 a = cam.WorldToScreenPoint(view.min), b = cam.WorldToScreenPoint(view.max);
			Vector3 m = Input.mousePosition;
			if (m.x >= Mathf.Min(a.x, b.x) && m.x <= Mathf.Max(a.x, b.x) && m.y >= Mathf.Min(a.y, b.y) && m.y <= Mathf.Max(a.y, b.y)) {
				dragging = this;
			}
		}
		if (dragging == this) {
			// The content follows the mouse: pixels are turned into world units on the UI plane.
			float perPixel = GetFrustrumSizeAt(cam).y / Screen.height;
			ScrollOffset(MUI_Input.vDrag.x * perPixel, MUI_Input.vDrag.y * perPixel);
			if (!Input.GetMouseButton(0)) dragging = null;
		}
	}
}
