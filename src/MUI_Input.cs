using UnityEngine;

/// <summary>
/// Mouse input of the menus, on the UI camera. A press and release on the same collider without
/// moving clicks it (sends it "Click"); a press that moves is a drag, read through drag and vDrag
/// by the cameras and scrollers. The wheel zooms.
/// </summary>
public class MUI_Input : MonoBehaviour {
	static MUI_Input instance;

	public static bool    drag;
	public static Vector2 vDrag;
	public static bool    zoom;
	public static float   zoomVal;
	public static float   lastMUIClickTimeUnscaled;

	/// <summary>
	/// Pixels the mouse may move while pressed and still click.
	/// </summary>
	const float dragThreshold = 10;

	bool       pressed;
	Vector3    pressPos;
	Vector3    lastPos;
	GameObject pressedObject;

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		drag = zoom = false;
	}

	public static Camera GetCamera() {
		if (instance == null) return null;
		return instance.GetComponent<Camera>();
	}

	void Update() {
		zoomVal = Input.GetAxis("Mouse ScrollWheel");
		zoom = zoomVal != 0;

		vDrag = Vector2.zero;
		Vector3 m = Input.mousePosition;
		if (Input.GetMouseButtonDown(0)) {
			pressed = true;
			drag = false;
			pressPos = lastPos = m;
			pressedObject = HitObject(m);
		}
		if (pressed && Input.GetMouseButton(0)) {
			if (!drag && (m - pressPos).magnitude > dragThreshold) drag = true;
			if (drag) vDrag = new Vector2(m.x - lastPos.x, m.y - lastPos.y);
			lastPos = m;
		}
		if (pressed && Input.GetMouseButtonUp(0)) {
			if (!drag && pressedObject != null && pressedObject == HitObject(m)) {
				lastMUIClickTimeUnscaled = Time.unscaledTime;
				pressedObject.SendMessage("Click", SendMessageOptions.DontRequireReceiver);
			}
			pressed = false;
			drag = false;
		}
	}

	GameObject HitObject(Vector3 screenPos) {
		Camera cam = GetComponent<Camera>();
		RaycastHit hit;
		if (cam != null && Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, cam.farClipPlane, Physics.DefaultRaycastLayers)) {
			return hit.collider.gameObject;
		}
		return null;
	}
}
