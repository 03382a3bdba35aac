/*
 * Draws a touch joystick and writes its deflection to the static axis. Update hides the stick when
 * touch control is off, in the editor, or while a controller drives PlaneSteering. Otherwise, a
 * Began touch inside IsGoodPosition anchors the stick at that point, and while that finger stays
 * down, Delta turns its offset into axis. Hide also forgets the finger, so the next press starts
 * over.
 */
using Rewired;
using UnityEngine;

public class VirtualJoystick : MonoBehaviour {
	public static Vector3 axis = Vector3.zero;

	public Transform      pivot;
	public Transform      bkg;
	public Transform      stick;

	private int           fingerID = -1;
	private float         scale = 1;
	private Vector2       startPos = new Vector2(-1, 0);

	public void Start() {
		Hide();
	}

	public void Update() {
		if (!Platform.haveTouch || !MUI_data.Get(eCheck.easyTouchControl) || Platform.editor || (PlaneSteering.instance && PlaneSteering.instance.IsInputFromController())) {
			Hide();
			return;
		}

		axis = Vector2.zero;

		scale = 1 + MUI_data.GetFloat(eSlider.touchJoystickSize);

		if (Input.touchCount < 1) {
			Hide();
			return;
		}

		// A tracked finger steers while it is down, whatever its id; once it lifts the stick hides.
		if (fingerID >= 0) {
			foreach (Touch current in Input.touches) {
				if (current.fingerId == fingerID) {
					axis = Delta(current.position);
					stick.localPosition = axis * scale;
					float k = 2 * scale;
					bkg.localScale = new Vector3(k, k, k);
					return;
				}
			}

			Hide();
			return;
		}

		if (fingerID < 0) {
			foreach (Touch current in Input.touches) {
				if (current.phase == TouchPhase.Began && IsGoodPosition(current.position)) {
					fingerID = current.fingerId;
					startPos = current.position;
					pivot.localPosition = Screen2MUI(startPos);
					Show();
					return;
				}
			}
		}

		Hide();
	}

	public void Hide() {
		fingerID = -1;
		if (pivot.gameObject.activeSelf) pivot.gameObject.SetActive(false);
	}

	public void Show() {
		if (!pivot.gameObject.activeSelf) pivot.gameObject.SetActive(true);
	}

	public bool IsGoodPosition(Vector2 pos) {
		// A margin of one fifth of the screen height is refused at the bottom, left and right
		// edges, but not at the top. At 1920×1080, x must lie between 216 and 1704, and y must be
		// at least 216.
		int d = Screen.height / 5;
		if (pos.y < d || pos.x < d || pos.x > Screen.width - d) {
			return false;
		}

		return true;
	}

	public Vector3 Delta(Vector2 pos) {
		Vector3 deflection = Vector3.zero;
		// At scale 1, a drag of one tenth of the screen height gives full deflection; 54 px on a
		// 1080-px screen gives 0.5. Longer drags are clamped to length 1.
		Vector2 normalized = 10 * (pos - startPos) / Screen.height;
		normalized /= scale;

		if(normalized.sqrMagnitude > 1) {
			normalized = normalized.normalized;
		}

		deflection.x = normalized.x;
		deflection.y = normalized.y;
		deflection.z = 0.1f;
		return deflection;
	}

	public Vector3 Screen2MUI(Vector2 pos) {
		Vector3 result = Vector3.zero;
		// Maps pixels into a space 10 units tall and 10 × aspect wide, centred on zero. At
		// 1920×1080, the centre (960, 540) maps to (0, 0), and the corner (0, 0) maps to about
		// (-8.89, -5).
		result.y = -5 + pos.y * 10 / Screen.height;
		float ratio = Screen.width * 1.0f / Screen.height;
		result.x = -5 * ratio + pos.x * 10 * ratio / Screen.width;
		result.z = 5;

		return result;
	}
}
