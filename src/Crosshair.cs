using UnityEngine;

/// <summary>
/// The steered plane's crosshair: a point held in front of the plane (or below it for bombs,
/// lower ahead for dives, behind it for the rear guns), which the camera looks at and the guns
/// fire toward.
/// </summary>
public class Crosshair : MonoBehaviour
{
	public static Transform t;
	static Crosshair instance;
	static eCrosshairType type = eCrosshairType.forward;

	/// <summary>
	/// Place in the plane's space, by eCrosshairType: forward, bomb, dive, back.
	/// </summary>
	static readonly Vector3[] offsets = { new Vector3(0, 0, 150), new Vector3(0, -30, 20), new Vector3(0, -60, 100), new Vector3(0, 0, -150) };

	private Transform plane;

	public void Awake()
	{
		instance = this;
		t = transform;
	}

	public static void Setup(PlaneBody p, eCrosshairType ct)
	{
		type = ct;
		instance.plane = p.transform;
		instance.Show(true);
		instance.LateUpdate();
	}

	public static void Hide()
	{
		instance.Show(false);
	}

	public static bool IsBomb() { return type == eCrosshairType.bomb; }
	public static bool IsBack() { return type == eCrosshairType.back; }

	void Show(bool b)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) r.enabled = b;
	}

	public void LateUpdate()
	{
		if (plane == null) return;
		transform.position = plane.TransformPoint(offsets[(int)type]);
		transform.rotation = plane.rotation;
	}
}
