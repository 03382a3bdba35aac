/*
 * Chase camera for the player's plane, reached through a static singleton. InitPivot puts a pivot
 * point ahead of and above the target, parents it to the target, and snaps the camera behind. Each
 * LateUpdate moves the camera toward that pivot by the distance the target just travelled, scaled
 * by speedMul, keeps it outside the plane's zoom radius, aims at the crosshair and plays any
 * queued shake. Bomb and back-gun crosshair modes and a missile-follow view replace the chase with
 * fixed placements.
 */
using UnityEngine;

public class PlaneCamera : MonoBehaviour {
	
	public float rotateSpeed = 50;
	public float dump = 5;
	public float zoom = 15;
	public Transform target;
	public float vOffset = 3;
	public GameObject missileViewButton;
	public GameObject missileViewOffButton;
	public static Transform t;
	public static PlaneCamera instance;
	
	Vector3 offset;
	Vector3 newOffset;
	Camera myCamera;
	
	public static Missile missile;
	public static int shake;
	bool missileView;
	
	float fov = 65;
	float speedMul = 1;

	Transform pivotC;
	
	Vector3 lastPos = Vector3.zero;
	Vector3 lastOffset = Vector3.zero;

	/// <summary>
	/// Indexed by the remaining shake count, so a shake of n plays entries n-1 down to 0.
	/// </summary>
	public int[] shakeT = new int[] {
		-1, 1, -2, 3, -5, 6, -7, 8, -9, 9,-9, 9,-9
	};
	public void Awake () {
		myCamera = GetComponent<Camera>();
		instance = this;
		t = transform;
		if(target != null) {
			InitPivot();
		}
		missileViewButton.SetActive(false);
	}
	public static void Shake (int i) {
		// A new shake replaces the current count only if it is more than one higher; with shake at
		// 3, Shake(4) is ignored and Shake(5) applies.
		if(i > shake+1) shake = i;
	}
	public static bool IsMissileView () {
		return instance.missileView;
	}
	public void MissileViewOnOff () {
		// Turning the view on needs a missile already set by SetMissile; turning it off clears the
		// missile, hides its button and snaps back behind the target.
		if(!missileView) {
			if(missile != null) {
				missileView=true;
			}
		} else {
			missileView = false;
			missile = null;
			missileViewButton.SetActive(false);
			if(target != null) {
				InitPivot();
			}
		}
	}
	public static void SetMissile(Missile m) {
		missile = m;
		if(instance.missileViewButton != null) {
			instance.missileViewButton.SetActive(true);
		}
	}
	public static void SetTarget (Transform target, float zoom) {
		// Missile view is left first, through the off button's Click when that button is active
		// and directly otherwise.
		if(instance.missileView) {
			if(instance.missileViewOffButton.activeInHierarchy) {
				instance.missileViewOffButton.SendMessage("Click");
			} else {
				instance.MissileViewOnOff();
			}
		}
		instance.target = target;
		instance.zoom = zoom;
		instance.InitPivot();
	}
	public static bool IsPlayer (Transform target) {
		return instance!=null && instance.target == target;
	}
	public static void LookForward () {
		instance.InitPivot();
	}
	public static void SetFOV (float fov) {
		instance.fov = fov;
	}
	public static void SetFOVMin (float fov) {
		// Keeps the narrower of the two angles.
		instance.fov = Mathf.Min(fov, instance.fov);
	}
	public void InitPivot () {
		if(target == null) return;
		if(pivotC == null) {
			// The pivot object is created once, then moved and re-parented to each new target.
			pivotC = new GameObject().transform;
		}
		// The pivot sits 50 units ahead and vOffset up; the camera starts zoom behind and 10 up,
		// looking 250 units ahead of the plane.
		pivotC.position = target.position+target.forward*50+target.up*(vOffset);
		pivotC.rotation = target.rotation;
		pivotC.parent = target;
		lastPos = target.position;
		transform.position = target.position-target.forward*zoom+Vector3.up*10;
		transform.LookAt(target.position+target.forward*250);
		lastOffset = Vector3.zero;
		speedMul = 1;
	}
	public static float currentFOV = 60;
	public static void SetBomb(bool b) {
		if(!b) instance.InitPivot();
	}
	public void LateUpdate () {
		// Follows 60 behind and 35 above the missile; once the missile deactivates, the reference
		// is dropped and the camera holds still.
		if (missileView) {
			if(missile == null) return;
			transform.position = missile.transform.position - missile.transform.forward*60+Vector3.up*35;
			transform.LookAt(missile.transform);
			if(missile.gameObject.activeSelf == false) {
				missile = null;
			}
			return;
		}
		// A missile that deactivates outside missile view hides the view button.
		if(missile != null && missile.gameObject.activeSelf == false) {
			missile = null;
			missileViewButton.SetActive(false);
		}
		if (pivotC == null) return;
		
		transform.position = transform.position-lastOffset;
		if(target == null)	return;
		// Both the target FOV and the camera drift at deltaTime*2, the target back toward 65, so
		// SetFOV changes fade out.
		fov = Mathf.Lerp(fov, 65, Time.deltaTime*2);
		myCamera.fieldOfView = Mathf.Lerp(myCamera.fieldOfView, fov, Time.deltaTime*2);
		currentFOV = myCamera.fieldOfView;
		if(Crosshair.IsBomb()) {
			lastOffset = Vector3.zero;
			// Bomb view sits 15 behind the plane and looks at the crosshair shifted along its up
			// axis by bombViewY.
			transform.position = target.position-target.forward*15;
			transform.LookAt(Crosshair.t.position+Crosshair.t.up*(PlaneSteering.bombViewY-0.4f)*-5);
			if(Crosshair.t != null)
				Crosshair.t.localScale = Vector3.one*10*Mathf.Min(1, currentFOV/65);
			return;
		} else if(Crosshair.IsBack()) {
			lastOffset = Vector3.zero;
			// Back view sits zoom ahead of the plane and zoom/3 up, shifted sideways by the
			// back-gun joystick x times zoom.
			float z = zoom;
			transform.position = target.position+target.forward*z+target.up*(z/3)-target.right*(PlaneSteering.GetBackCannonJoystick().x*z);
			transform.LookAt(Crosshair.t.position);
			MakeShake();
			return;
		}
		// sp is the distance the target moved this frame; the camera moves that far times speedMul
		// along the unit direction to the pivot.
		float sp = (target.position-lastPos).magnitude;
		lastPos = target.position;
		Vector3 p = (pivotC.position - transform.position);
		float dist2 = p.magnitude;
		p/= dist2;

		// speedMul changes by 0.07 per second, rising when the camera is more than zoom+65 from
		// the pivot and falling when it is under zoom+50.
		float b = 0.07f*Time.deltaTime;
		if(dist2 > zoom+65) {
			speedMul+= b;
		} else if(dist2 < zoom+50) {
			speedMul-=b;
		}
		// Roll narrows the allowed range; for example, roll 64 degrees gives b = 0.2 and clamps
		// speedMul to 0.8 to 0.95.
		b = Mathf.Abs(ClampAngle(target.localEulerAngles.z))/320;
		speedMul = Mathf.Clamp(speedMul, 1-b, 1.05f-b/2);
		transform.position = transform.position + sp*speedMul*p;
		
		PlaneBody pb = PlaneSteering.GetPlane();
		if(pb!=null) {
			Vector3 camP = transform.position - pb.transform.position;
			float cp = pb.zoom*0.6f;
			// Inside pb.zoom*0.6 of the plane, a camera facing the plane is pushed out to that
			// radius; otherwise it eases toward a point above the plane.
			if (camP.sqrMagnitude < cp*cp) {
				if(Vector3.Dot(camP, transform.forward)<0) {
					transform.position = pb.transform.position+camP.normalized*cp;
				} else {
						transform.position = Vector3.Lerp(transform.position, 
							pb.transform.position-pb.transform.forward+pb.transform.up*pb.zoom*0.7f, 
							Time.deltaTime*4);
				}
			}
		}
		
		transform.LookAt(Crosshair.t.position);
		MakeShake();
	}
	public void MakeShake() {
		if(shake<1) return;
		shake--;
		// The pitch kick is scaled by fov/65, so narrower views shake less.
		transform.Rotate(shakeT[shake]*0.08f*fov/65, 0,0);
	}
	public float ClampAngle(float a) {
		// Maps 0 to 360 degrees onto -180 to 180; for example, 350 becomes -10.
		return a>180?a-360:a;
	}
}
