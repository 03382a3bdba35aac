/*
 * A camera rig: the root transform eases toward a target position and pitch, and the child camera
 * sets the viewing distance by sliding along its local z. LookAtPlane stores a new target
 * position, rotation and zoom in static fields, then starts a 1.5 second coroutine that turns the
 * rig. While that coroutine runs, or while the lock counter is above zero, user input is ignored.
 * Update first finishes any pending animated zoom, switching the inside and outside objects at
 * switchZoom. Once that zoom is done, it applies mouse drag, zoom and joystick input, with clamps
 * that depend on whether the inside object is active.
 */
using System.Collections;
using UnityEngine;

public class BaseCamera : MonoBehaviour
{
	private static Vector3 newPos;
	private static Quaternion newRot;
	/// <summary>
	/// Target distance for the animated zoom; -1 marks that the animation has finished and input
	/// may drive zoom again.
	/// </summary>
	private static float newZoom = 100f;
	/// <summary>
	/// Current pitch in degrees, kept separately so that clamping works on a plain value rather
	/// than on wrapped Euler angles.
	/// </summary>
	private static float viewV = 12f;
	private static float zoom = 100f;
	public bool screenshots;
	public Transform cam;
	public static BaseCamera instance;
	public static int zoomMax = 200;
	public static int zoomMin = 70;
	public static int zoomHMax = 15;
	public static int zoomHMin = 10;
	private static float viewMin = 6f;
	private bool blockView;
	/// <summary>
	/// Nesting count: each IncreaseCameraLock needs a matching DecreaseCameraLock before input
	/// works again.
	/// </summary>
	private int lockCameraCounter;
	public GameObject inside;
	public GameObject outside;
	public float switchZoom = 17f;
	private int lastJoystickCameraZoomDir;
	/// <summary>
	/// While positive, the drag and zoom branches run even without input, so the pitch and distance
	/// are re-clamped to limits that UpdateViewParams has just changed.
	/// </summary>
	private static int changeView;

	public static void IncreaseCameraLock()
	{
		if (instance)
		{
			instance.lockCameraCounter++;
		}
	}

	public static void DecreaseCameraLock()
	{
		if (instance)
		{
			// An extra decrease is refused and logged, so the counter never goes below zero.
			if (instance.lockCameraCounter > 0)
			{
				instance.lockCameraCounter--;
			}
			else
			{
				UnityEngine.Debug.LogError("Invalid counter");
			}
		}
	}

	public void Awake()
	{
		instance = this;
		newPos = base.transform.position;
		viewV = base.transform.localEulerAngles.x;
		// The child camera transform is handed to PlaneCamera, so both classes move the same
		// transform.
		PlaneCamera.t = this.cam;
	}

	public static void LookAtPlane(Transform t, float z)
	{
		newPos = t.position;
		newRot = t.rotation;
		newZoom = z;
		BaseCamera.instance.LookDown();
	}

	public void LookDown()
	{
		StartCoroutine(LookDownC());
	}

	public IEnumerator LookDownC()
	{
		blockView = true;
		float t = 1.5f;
		while (t > 0f)
		{
			// Fractional lerp each frame, so the rotation only approaches newRot; after 1.5
			// seconds it is close to the target but may not be exact.
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, newRot, Time.deltaTime * 2f);
			t -= Time.deltaTime;
			yield return null;
		}
		// Reads the pitch the rotation settled at, so later drags continue from it instead of
		// jumping back.
		viewV = base.transform.localEulerAngles.x;
		blockView = false;
	}

	public static void UpdateViewParams()
	{
		if (!instance.inside.activeSelf)
		{
			return;
		}
		// A larger zoom value on the plane body raises the minimum pitch and minimum close
		// distance: above 20 they are 45 and 15, above 15 they are 25 and 12, otherwise 6 and 10.
		if (PlayerPlanes.planeBody && PlayerPlanes.planeBody.zoom > 20f)
		{
			BaseCamera.viewMin = 45f;
			BaseCamera.zoomHMin = 15;
		}
		else if (PlayerPlanes.planeBody && PlayerPlanes.planeBody.zoom > 15f)
		{
			BaseCamera.viewMin = 25f;
			BaseCamera.zoomHMin = 12;
		}
		else
		{
			BaseCamera.viewMin = 6f;
			BaseCamera.zoomHMin = 10;
		}
		BaseCamera.changeView = 30;
	}

	public void Update()
	{
		float blend = Time.deltaTime * 2f;
		base.transform.position = Vector3.Lerp(base.transform.position, newPos, blend);
		Vector3 localPosition = Vector3.zero;
		if (newZoom > 0f)
		{
			// Exponential approach: with a delta time of 0.02 the blend is 0.04, so a zoom of 100
			// aiming at 150 becomes 100*0.96+150*0.04=102 on that frame.
			BaseCamera.zoom = BaseCamera.zoom * (1f - blend) + newZoom * blend;
			localPosition = this.cam.localPosition;
			localPosition.z = -BaseCamera.zoom;
			this.cam.localPosition = localPosition;
			// Within 0.3 of the target, the animation is marked done so the input branch can take
			// over.
			if (Mathf.Abs(BaseCamera.zoom - newZoom) < 0.3f)
			{
				newZoom = -1f;
			}
			this.inside.SetActive(BaseCamera.zoom <= switchZoom);
			this.outside.SetActive(BaseCamera.zoom > switchZoom);
		}
		else
		{
			if (lockCameraCounter > 0 || blockView)
			{
				return;
			}
			if ((MUI_Input.drag && !MUI_Scroll.IsAnyScrollingInBoundary()) || changeView > 0)
			{
				// A drag of 30 units yaws the rig by 10 degrees; pitch is clamped to viewMin..70
				// inside and 0..25 outside.
				base.transform.Rotate(0f, MUI_Input.vDrag.x / 3f, 0f);
				if (this.inside.activeSelf)
				{
					BaseCamera.viewV = Mathf.Clamp(BaseCamera.viewV - MUI_Input.vDrag.y / 3f, BaseCamera.viewMin, 70f);
				}
				else
				{
					BaseCamera.viewV = Mathf.Clamp(BaseCamera.viewV - MUI_Input.vDrag.y / 3f, 0f, 25f);
				}
				Vector3 localEulerAngles = base.transform.localEulerAngles;
				localEulerAngles.x = BaseCamera.viewV;
				base.transform.localEulerAngles = localEulerAngles;
			}
			if (MUI_Input.zoom || changeView > 0)
			{
				if (this.screenshots)
				{
					// Zoom scales with the current distance, so each step is a percentage of the
					// distance; screenshot mode allows 1..50.
					BaseCamera.zoom = Mathf.Clamp(BaseCamera.zoom - 0.2f * MUI_Input.zoomVal * BaseCamera.zoom, 1f, 50f);
				}
				else if (this.inside.activeSelf)
				{
					BaseCamera.zoom = Mathf.Clamp(BaseCamera.zoom - 0.2f * MUI_Input.zoomVal * BaseCamera.zoom, BaseCamera.zoomHMin, BaseCamera.zoomHMax);
				}
				else
				{
					BaseCamera.zoom = Mathf.Clamp(BaseCamera.zoom - 0.2f * MUI_Input.zoomVal * BaseCamera.zoom, BaseCamera.zoomMin, BaseCamera.zoomMax);
				}
				localPosition = this.cam.localPosition;
				localPosition.z = -BaseCamera.zoom;
				this.cam.localPosition = localPosition;
				changeView--;
			}
			if (ControllerInput.HaveUIInputFromJoystick())
			{
				Vector2 uIBaseCameraVector = ControllerInput.GetUIBaseCameraVector();
				if (uIBaseCameraVector != Vector2.zero)
				{
					base.transform.Rotate(0f, uIBaseCameraVector.x * Time.unscaledDeltaTime * 90f, 0f);
					if (this.inside.activeSelf)
					{
						BaseCamera.viewV = Mathf.Clamp(BaseCamera.viewV - uIBaseCameraVector.y * Time.unscaledDeltaTime * 90f * (MUI_data.Get(eCheck.invertYinExterior) ? -1f : 1f), BaseCamera.viewMin, 70f);
					}
					else
					{
						BaseCamera.viewV = Mathf.Clamp(BaseCamera.viewV - uIBaseCameraVector.y * Time.unscaledDeltaTime * 90f * (MUI_data.Get(eCheck.invertYinExterior) ? -1f : 1f), 0f, 25f);
					}
					Vector3 localEulerAngles = base.transform.localEulerAngles;
					localEulerAngles.x = BaseCamera.viewV;
					base.transform.localEulerAngles = localEulerAngles;
				}
				if (ControllerInput.GetUIBaseCameraZoom())
				{
					float zoomLimitMin = (!this.inside.activeSelf) ? BaseCamera.zoomMin : BaseCamera.zoomHMin;
					float zoomLimitMax = (!this.inside.activeSelf) ? BaseCamera.zoomMax : BaseCamera.zoomHMax;
					// The direction is chosen once per button hold: it heads toward the farther
					// limit. Outside, a zoom of 80 is 10 from 70 and 120 from 200, so the
					// direction becomes -1 and the distance grows toward 200.
					if (this.lastJoystickCameraZoomDir == 0)
					{
						if (Mathf.Abs(BaseCamera.zoom - zoomLimitMin) > Mathf.Abs(BaseCamera.zoom - zoomLimitMax))
						{
							this.lastJoystickCameraZoomDir = 1;
						}
						else
						{
							this.lastJoystickCameraZoomDir = -1;
						}
					}
					BaseCamera.zoom = Mathf.Clamp(BaseCamera.zoom - this.lastJoystickCameraZoomDir * Time.unscaledDeltaTime * 2f * BaseCamera.zoom, zoomLimitMin, zoomLimitMax);
					localPosition = this.cam.localPosition;
					localPosition.z = -BaseCamera.zoom;
					this.cam.localPosition = localPosition;
				}
				else
				{
					// Releasing the zoom button clears the direction, so the next press picks it
					// again.
					this.lastJoystickCameraZoomDir = 0;
				}
			}
		}
	}
}
