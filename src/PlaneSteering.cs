/*
 * Drives the player's plane each frame: reads joystick, mouse, tilt or virtual-joystick input,
 * blends in automatic aim steering and hands a joystick vector to the current PlaneBody, while
 * running weapons, bomb, dive and rear-gun modes, HUD labels and pause on focus loss. Awake sets
 * the static instance that the static helpers read; they return null, zero or false without it.
 * SetPlane swaps the controlled plane and caches its weapon parts, and the static planes array
 * filled by AddPlane backs switching and counting. Aim sets aimMode to 2 and LateUpdate decrements
 * it, so aiming must be requested every frame.
 */
using UnityEngine;
using System.Collections;

public class PlaneSteering : MonoBehaviour 
{
	public GameObject ingameUI;
	public GameObject pausedMessage;
	/// <summary>
	/// Ammo labels; whether each one is active also decides, in LateUpdate, whether the matching
	/// controller action is checked at all.
	/// </summary>
	public TextMesh cannon20mmText;
	public TextMesh rocketText;
	public TextMesh bombText;	
	public TextMesh planesText;	
	public TextMesh torpedoText;
	
	public GameObject bombModeButton;
	public Material bombModeMaterial_ON;
	
	public GameObject backCannonsButton;
	public Material backCannonsMaterial;
	public Material mirrorMaterial;
	
	public GameObject gunButton;
	public GameObject aimButton;

	public GameObject accelerateButton1;
	public GameObject accelerateButton2;

	public GameObject missileViewButton;
	public GameObject missileViewOffButton;
	
	public GameObject planesListButton;
	public GameObject menuButton;
	
	/// <summary>
	/// Touch colliders of the on-screen buttons, switched on or off together by
	/// UpdateEnabledInGameColliders.
	/// </summary>
	public Collider[] inGameButtonsColliders;

	public Renderer gunTemp;
	public Renderer accTemp;
	public Renderer planeHP;
	public PlaneBody plane;

	/// <summary>
	/// Objects toggled by SetBombMode and SetBackCannonsMode; null entries are skipped there.
	/// </summary>
	public GameObject[] hideInBombMode;
	public GameObject[] showInBombMode;
	public GameObject[] hideInBackCannonsMode;
	public GameObject[] showInBackCannonsMode;
	/// <summary>
	/// Shown whenever back-cannon mode is off, and in back-cannon mode only if the plane has rear
	/// guns.
	/// </summary>
	public GameObject[] hideIfNoBackCanons;

	Hull hull;
	Cannon20mm cannon20mm;
	/// <summary>
	/// Static so the static UpdateAmmoTexts can reach the current plane's bomb bay; replaced on
	/// every SetPlane and may be null.
	/// </summary>
	public static BombBay bombBay;
	TorpedoBay torpedoBay;
	RocketBay rocketBay;

	bool bomb;
	bool haveBackCannons;
	bool backCannonsMode;
	bool backCannonsTurningBack;
	/// <summary>
	/// Roll input of plus or minus 0.75 used while the plane is steered back toward the origin in
	/// back-cannon mode; its sign is fixed when the turn starts.
	/// </summary>
	float backCannonsTurningDir;

	Material bombModeMaterial_OFF;
	bool diveMode;
	
	/// <summary>
	/// Time the fade-in finished; zero means not yet, which keeps the mouse-centre check in
	/// LateUpdate from running.
	/// </summary>
	float startTime;
	float startTimeUnscaled;
	float lastControllerFlyTime;
	/// <summary>
	/// Time the in-game UI became visible; for 0.75 s after it, LateUpdate skips all controller
	/// action checks.
	/// </summary>
	float showIngameUITime;
	
	public static PlaneSteering instance;
	
	protected bool lastJoystickConnected;
	protected bool inputFromController;
	/// <summary>
	/// Set by Start when steering waits for the first Accelerate press or for the mouse to reach
	/// the screen centre; cleared when that happens.
	/// </summary>
	protected bool waitForAccelerateToActivateSteering;
	protected bool waitForMouseInScreenCenterToActivateSteering;
	protected bool menuButtonVisibleInPrevUpdate;
	protected bool inGameButtonsCollidersEnabled;
	bool cursorVisible = true;

	protected float lastOutOfAmmoCheckTime;
	protected float lastOutOfAmmoMsgTime;
	protected bool displayedOutOfAmmoMsg;

	/// <summary>
	/// A value of -1 means nothing is saved; otherwise it is the time scale to restore when focus
	/// returns or the overlay closes.
	/// </summary>
	float timeScaleBeforeLostFocus = -1;
	float timeScaleBeforeSteamOverlay = -1;
	float lastTimeScale = 1;
	
	/// <summary>
	/// Point the guns fire at. A y of aimPosYnull marks that no aim point is set, and ShootGun and
	/// the low-altitude guard test y below aimPosYmin to detect that.
	/// </summary>
	Vector3 aimPos = new Vector3(0,-100,0);
	/// <summary>
	/// Cosine threshold: when the direction to the target is less aligned with the nose than this,
	/// the aim point is cleared while steering help goes on; 0.96 is about 16 degrees.
	/// </summary>
	public float aimArea = 0.96f;
	public const float aimPosYnull = -100;
	public const float aimPosYmin = -10;
	/// <summary>
	/// Set to 2 by Aim and decremented at the end of every LateUpdate; when it is below 1 at that
	/// point the target is released.
	/// </summary>
	int aimMode;
	public static Hull aimTarget;
	PlaneBody aimTargetPlane;
	/// <summary>
	/// Weight from 0 to 1 with which aimJoystick overrides player steering; Aim raises it by 3 per
	/// second and LateUpdate lowers it by 1 per second.
	/// </summary>
	float aimMul;
	Hull lastAimTarget;
	
	Vector2 backCannonJoystick;
	Vector2 aimJoystick;
	Vector2 joystick;
	Vector3 inputAcceleration;
	/// <summary>
	/// Neutral forward-tilt reading for the accelerometer, used only once CallibrateAccelerometer
	/// has set changedAccZero; static, so it is kept when this component is recreated.
	/// </summary>
	static float accZero = -0.7f;
	static bool changedAccZero;
	bool accelerateFlag;
	bool autoStopAccelerate;
	/// <summary>
	/// Boost heat from 0 to 1: rises by deltaTime/overdrive while accelerating and cools by 0.3
	/// times deltaTime/overdrive in LateUpdate; drawn on accTemp.
	/// </summary>
	public float accTime;
	float lastAccTime;
	/// <summary>
	/// Multiplier for the roll axis, reset to 1 after every frame.
	/// </summary>
	int jMul = 1;
	
	public static bool hideRadar;
	public float gunTime;

	bool tooHigh;
	public static bool steeringEnabled;

	public static float bombViewY;

	public void Awake()
	{
		// Static fields are reset here because they would otherwise keep values set by an earlier
		// instance.
		instance = this;
		planes = null;
		
		aimTarget = null;
		steeringEnabled = false;
		// The material the button starts with is saved so SetBombMode can put it back when bomb
		// mode ends.
		bombModeMaterial_OFF = bombModeButton.gameObject.GetComponent<Renderer>().material;
		if(Platform.mobile == false)
		{
			MUI_backButton btn = menuButton.GetComponent<MUI_backButton>();
			if(btn != null)
				Destroy(btn);
		}
	}

	void OnDestroy()
	{
		// Gives the cursor back when this component goes away: unlocked on desktop builds outside
		// the editor and made visible on PC.
		if(Platform.mobile == false && Platform.console == false && Platform.editor == false && Cursor.lockState != CursorLockMode.None)
			Cursor.lockState = CursorLockMode.None;
		if(Platform.PC)
			Cursor.visible = true;
	}

	// Use this for initialization
	public IEnumerator Start () 
	{
		// Setup runs at once, the steering input is chosen after one second, and ammo labels are
		// refreshed 1.1 s after that.
		startTimeUnscaled = Time.unscaledTime;
		
		lastJoystickConnected = ControllerInput.HaveAttachedJoystick();
		if(ControllerInput.HaveUIInputFromJoystick())
			inputFromController = true;

		StartCoroutine(CountPlanes());
		
		PauseManager.SetTimeScale(1); // sometimes it can be e.g. 0.9975 after loading finished?
		ClearAimTarget();
		StartCoroutine(CheckDeadPlane());
		UpdateEnabledInGameColliders();
		
		yield return new WaitForSeconds(1);
		
		UpdateLockedMouse();
		
		// Input choice, in order: joystick UI input enables steering at once; without an
		// accelerometer, or in the editor, a mouse mapped to flying waits for the cursor at screen
		// centre and anything else starts at once; with an accelerometer the virtual joystick
		// starts at once and plain tilt waits for the first Accelerate press.
		if(ControllerInput.HaveUIInputFromJoystick())
		{
			steeringEnabled = true;
			ControllerInput.OnStartMissionWithJoystickFlyInput();
		}
		else if(Platform.haveAccelerometer == false || Platform.editor)
		{
			if(Platform.console == false && ControllerInput.HaveAttachedMouseWithMappedFlySteering())
			{
				Message.Show(Trl.Get("tMoveMouseToCenterToEnableSteering"));
				waitForMouseInScreenCenterToActivateSteering = true;
				
				ControllerInput.OnStartMissionWithMouseFlyInput();
			}
			else
			{
				steeringEnabled = true;
				ControllerInput.OnStartMissionWithJoystickFlyInput();
			}
		}
		else if(MUI_data.Get(eCheck.useVirtualJoystick))
		{
			steeringEnabled = true;
			ControllerInput.OnStartMissionWithVJFlyInput();
		}
		else
		{
			Message.Show(Trl.Get("tPressAccelerateToEnableSteering"));
			waitForAccelerateToActivateSteering = true;
			ControllerInput.OnStartMissionWithAccelerometerFlyInput();
		}
		
		yield return new WaitForSeconds(1.1f);
		UpdateAmmoTexts();
	}
	
	public void UpdateLockedMouse()
	{
		// On Windows and Linux players the cursor is confined to the window only while a mouse is
		// mapped to flying and the game is not paused.
		if(Platform.winStandalone || Platform.linuxStandalone)
		{
			if(Platform.editor == false)
			{
				if(ControllerInput.HaveAttachedMouseWithMappedFlySteering() && Time.timeScale != 0)
					Cursor.lockState = CursorLockMode.Confined;
				else
					Cursor.lockState = CursorLockMode.None;
			}
		}
		
		UpdateCursorVisible();
	}
	
	public void UpdateCursorVisible()
	{
		// On PC outside the editor the cursor is hidden while the game runs with the in-game UI
		// shown (or the hidden-UI window is up), the HUD option is off and steering is not waiting
		// for the mouse; in every other case it is shown. cursorVisible caches the state so
		// Cursor.visible is written only on a change.
		if(Platform.PC && Platform.editor == false)
		{
			if((Time.timeScale != 0 && ingameUI.activeInHierarchy) || HiddenUIWindow.IsVisible())
			{
				if(MUI_data.Get(eCheck.HUDTemp) == false)
				{
					if(steeringEnabled || !waitForMouseInScreenCenterToActivateSteering)
					{
						if(cursorVisible)
						{
							cursorVisible = false;							
							Cursor.visible = false;
						}
						return;
					}
				}
			}
			
			if(!cursorVisible)
			{
				cursorVisible = true;				
				Cursor.visible = true;
			}
		}
	}
	
	public void AfterControlsSetupClosed()
	{
		// Both cursor lock and the button colliders depend on whether a mouse is mapped to flying,
		// so both are re-applied.
		UpdateLockedMouse();
		UpdateEnabledInGameColliders();
	}
	
	void OnApplicationFocus(bool hasFocus)
	{
		// Losing focus saves the time scale and pauses; regaining it restores the saved value
		// once. E.g. losing focus at scale 1 stores 1 and sets 0, then focus back sets 1 and
		// stores -1.
		if(hasFocus)
		{
			if(timeScaleBeforeLostFocus >= 0)
			{
				PauseManager.SetTimeScale(timeScaleBeforeLostFocus);
				timeScaleBeforeLostFocus = -1;
			}
		}
		else
		{
			timeScaleBeforeLostFocus = Time.timeScale;
			PauseManager.SetTimeScale(0);
		}
		
		if(hasFocus)
			UpdateLockedMouse();
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if(!pauseStatus)
			UpdateLockedMouse();
	}
	
	void OnSteamOverlayActivated(bool pause)
	{
		// Same save-and-restore as for focus, in its own field; LateUpdate also reads that field
		// to tell that the overlay is open.
		if(pause)
		{
			timeScaleBeforeSteamOverlay = Time.timeScale;
			PauseManager.SetTimeScale(0);
		}
		else
		{
			if(timeScaleBeforeSteamOverlay >= 0)
			{
				PauseManager.SetTimeScale(timeScaleBeforeSteamOverlay);
				timeScaleBeforeSteamOverlay = -1;
			}
		}
	}

	public static PlaneBody GetPlane()
	{
		if(instance == null)
			return null;
		
		return instance.plane;
	}
	
	public static Hull GetHull()
	{
		if(instance == null)
			return null;
		
		return instance.hull;
	}
	
	public static Vector3 Pos()
	{
		// Gives the origin when there is no instance or no plane.
		if(instance == null || instance.plane == null)
			return Vector3.zero;
		
		return instance.plane.transform.position;
	}
	
	public static void SetPlane(PlaneBody p)
	{
		// Makes p the controlled plane: caches its hull and weapon components, any of which may be
		// null, gives the rear guns fast long bursts, points the camera at it, leaves bomb,
		// back-cannon and dive modes, resets boost heat and refreshes the HUD. Does nothing for a
		// null plane or a missing instance.
		PlaneSteering me = instance;
		
		if(p == null || me == null)
			return;
		
		me.plane = p;
		me.hull = Hull.Get(p.transform);

		bombBay = p.GetComponent<BombBay>();
		me.rocketBay = p.GetComponent<RocketBay>();
		me.torpedoBay = p.GetComponent<TorpedoBay>();
		me.cannon20mm = p.GetComponent<Cannon20mm>();

		me.haveBackCannons = p.backCannons != null && p.backCannons.Length > 0;

		if(me.haveBackCannons)
		{
			foreach(Cannon c in p.backCannons)
			{
				if(c)
				{
					c.shootDelay = 0.15f;
					c.shotsInSeries = 300;
				}
			}
		}

		PlaneCamera.SetTarget(p.rollNode.transform, p.zoom);
		
		// Modes are left before the new plane is used; DiveModeOff runs after UpdateAmmoTexts and
		// so sets the forward crosshair last.
		me.BombModeOff();		
		me.BackCannonsOff();

		me.accTime = 0;
		me.gunTemp.gameObject.SetActive(false);
		
		UpdateAmmoTexts();
		
		me.DiveModeOff();
		
		// SendMessage with default options logs an error when no component on the plane's object
		// has this method.
		p.gameObject.SendMessage("SetCloseLOD");
	}

	public static bool IsDiveMode()
	{
		if(instance == null)
			return false;
		
		return instance.diveMode;
	}
	
	void DiveModeOn()
	{
		diveMode = true;
		Crosshair.Setup(plane, eCrosshairType.dive);
	}
	
	void DiveModeOff()
	{
		diveMode = false;
		Crosshair.Setup(plane, eCrosshairType.forward);
	}
	
	void CheckDiveMode()
	{
		// Runs at the end of LateUpdate. Dive mode needs a bomb bay; it ends when pitch falls
		// under 35 and begins above 40 for a dive bomber with bombs while no aim, bomb or
		// back-cannon mode is active. The gap between 35 and 40 keeps the current state, e.g. at
		// pitch 38, so it does not flip at one threshold.
		if(bombBay == null)
		{
			if(diveMode)
				DiveModeOff();
			return;
		}
		
		if(diveMode && plane.pitch < 35)
			DiveModeOff();
		
		if(aimMode > 0)
			return;
		
		if(bomb)
			return;
		
		if(backCannonsMode)
			return;
		
		if(!diveMode && bombBay != null && bombBay.bombs > 0 && bombBay.diveBomber && plane.pitch > 40)
			DiveModeOn();
	}

	public static void UpdateAmmoTexts()
	{
		// Shows each weapon label with its count only while that weapon has ammo, hides the bomb
		// button and bomb-mode objects with no bombs and hides bomb-mode objects while bomb mode
		// is off. Also sets tooHigh from altitude, picks the rear-gun or mirror button material
		// and applies HUD transparency.
		PlaneSteering me = instance;
		if(me == null || me.plane == null)
			return;

		if(me.cannon20mm == null || !me.cannon20mm.HasAmmo())
		{
			me.cannon20mmText.gameObject.SetActive(false);
		}
		else
		{
			me.cannon20mmText.gameObject.SetActive(true);
			me.cannon20mmText.text = ""+me.cannon20mm.ammo;
		}

		if(me.rocketBay == null || !me.rocketBay.HasRocket())
		{
			me.rocketText.gameObject.SetActive(false);
		}
		else
		{
			me.rocketText.gameObject.SetActive(true);
			me.rocketText.text = ""+me.rocketBay.rockets;
		}
		
		me.tooHigh = me.plane.transform.position.y < 50;
		if(me.torpedoBay == null || !me.torpedoBay.HasTorpedo())
		{
			me.torpedoText.gameObject.SetActive(false);
		}
		else
		{
			me.torpedoText.gameObject.SetActive(true);
			me.torpedoText.text = ""+me.torpedoBay.torpedos;
		}
		
		if(bombBay == null || !bombBay.HasBombs())
		{
			me.bombText.gameObject.SetActive(false);
			me.bombModeButton.SetActive(false);

			if(me.showInBombMode != null && me.showInBombMode.Length > 0)
			{
				for(int i = 0; i < me.showInBombMode.Length; i++)
				{
					me.showInBombMode[i].SetActive(false);
				}
			}
		}
		else
		{
			me.bombText.gameObject.SetActive(true);
			me.bombText.text = ""+bombBay.bombs;
			me.bombModeButton.SetActive(true);

			if(!me.bomb)
			{
				if(me.showInBombMode != null && me.showInBombMode.Length > 0)
				{
					for(int i = 0; i < me.showInBombMode.Length; i++)
					{
						me.showInBombMode[i].SetActive(false);
					}
				}
			}
		}

		me.backCannonsButton.gameObject.GetComponent<Renderer>().material = me.haveBackCannons ? me.backCannonsMaterial : me.mirrorMaterial;

		me.gunButton.SetActive(me.plane.HasCannon());

		me.RefreshTextTransparency();
	}

	void UnPause()
	{
		RefreshTextTransparency();
	}
	
	void RefreshTextTransparency()
	{
		// All five labels get the colour of cannon20mmText with alpha from the HUD transparency
		// slider, so they share one RGB; this replaces the tint CheckTorpedoes gives torpedoText
		// until its next state change.
		Color c = cannon20mmText.color;
		c.a = MUI_data.GetFloat(eSlider.HUDTransparency);
		cannon20mmText.color = c;
		rocketText.color = c;
		bombText.color = c;
		planesText.color = c;
		torpedoText.color = c;
	}

	public static bool IsAiming()
	{
		return (instance.aimMode > 0 && aimTarget != null);
	}

	public void Aim()
	{
		// Called each frame the aim input is held. With aimMode 0 it picks the enemy nearest the
		// screen centre, then sets aimMode to 2 so the target is kept while input keeps arriving.
		// It computes aimPos, leading moving planes, narrows the camera FOV, and for forward guns
		// builds aimJoystick, a steering vector toward the target that LateUpdate blends in with
		// weight aimMul.
		if(plane == null)
			return;
		
		if(MUI_data.Get(eCheck.disableAim))
			return;

		// In bomb mode only the FOV floor is set and no target is picked.
		if(bomb)
		{
			// prevent diving down in aim mode (bug here FOV at 80° when zoom on target in dive and aim mode)
			PlaneCamera.SetFOVMin(20);
			return;
		}

		hideRadar = true;

		if(aimMode == 0)
		{
			// search target
			aimTarget = HullManager.GetEnemyNearScreenCenter(660);
			// In back-cannon mode a target that no rear gun can aim at is dropped.
			if(aimTarget != null && IsInBackCannonsMode())
			{
				Cannon backCannon = plane.GetBackCannonAimingAtTarget(aimTarget);
				if(backCannon == null)
					aimTarget = null; // target behind
			}
			
			if(aimTarget != null)
				aimTargetPlane = aimTarget.GetComponent<PlaneBody>();
			else
				aimTargetPlane = null;
			
			// A new target resets the steering blend to zero and is announced on the radio as
			// either a plane or another target.
			if(aimTarget != lastAimTarget)
			{
				aimMul = 0;
				if(aimTargetPlane != null)
					Radio.MessageIfFree(eRadio.enemyPlaneAcquired);
				else if(aimTarget != null)
					Radio.MessageIfFree(eRadio.targetAcquired);
			}
			lastAimTarget = aimTarget;
		}
	
		aimMode = 2;

		if(aimTarget == null)
		{
			aimJoystick = Vector2.zero;
			aimPos.y = aimPosYnull;
			return;
		}
		
		Vector3 firepoint = plane.transform.position;
		if(IsInBackCannonsMode())
		{
			Cannon backCannon = plane.GetBackCannonAimingAtTarget(aimTarget);
			if(backCannon != null)
				firepoint = backCannon.transform.position;
		}
		else
		{
			if(plane.cannon != null)
				firepoint = plane.cannon.transform.position;
		}
		
		Vector3 v = aimTarget.transform.position - firepoint;
		float dist = v.magnitude;
		aimPos = aimTarget.transform.position;
		
		if(aimTargetPlane != null)
		{
			// Lead: flight time is distance over shell speed (1300 when no gun is found), and the
			// aim point moves along the target's forward by time times target speed plus 7. E.g.
			// 650 away at speed 1300 gives 0.5 s, so a target flying at 100 is aimed 57 ahead.
			float missileSpeed = 1300;
			if(IsInBackCannonsMode() && plane.backCannons != null && plane.backCannons.Length > 0)
				missileSpeed = MissileManager.GetSpeed(plane.backCannons[0].missileType);
			else if(plane.cannon != null)
				missileSpeed = MissileManager.GetSpeed(plane.cannon.missileType);

			float leadPursuitTime = dist / Mathf.Max(missileSpeed, 1);
			aimPos += aimTarget.transform.forward * (leadPursuitTime * aimTargetPlane.speed + 7);

			v = (aimPos - firepoint).normalized;
			// The FOV floor shrinks with distance, from 22 at point blank down to 15 at 560 or
			// more.
			PlaneCamera.SetFOVMin(Mathf.Max(15, 22 - dist / 80));
		}
		else
		{
			v /= dist;
			
			// Targets that are not planes are aimed 2.5 above their origin.
			aimPos.y += 2.5f;
			PlaneCamera.SetFOVMin(20);
		}

		// Rear-gun mode gives no steering help; targets beyond 600 are released.
		if(IsInBackCannonsMode())
		{
			if(dist > 600)
			{
				aimMode = 0;
				aimTarget = null;
				aimPos.y = aimPosYnull;
			}
			
			aimJoystick = Vector2.zero;
			aimMul = 0;
			return;
		}

		// dot is the cosine between target direction and nose. Non-plane targets more than about
		// 37 degrees off (dot below 0.8) are released, plane targets are kept at any angle, and
		// beyond aimArea only the aim point is cleared.
		float dot = Vector3.Dot(v, IsInBackCannonsMode() ? -plane.transform.forward : plane.transform.forward);
		if((dot < 0.8f && aimTargetPlane == null) || (IsInBackCannonsMode() && dot < 0.5f))
		{
			aimTarget = null;
			aimPos.y = aimPosYnull;
			return;
		}
		
		if(dot < aimArea)
		{
			aimPos.y = aimPosYnull;
		}
		
		if(dot > 0.8f && MUI_data.Get(eCheck.autoShoot))
			ShootGun();

		// x comes from the sideways part and y from the upward part of the target direction, both
		// negated; with the target behind (dot below 0) x is pushed to full plus or minus 1. A
		// sideways part above 0.7 also throttles down through Brake.
		aimJoystick.x = -Vector3.Dot(v, plane.transform.right);
		if(dot < 0)
			aimJoystick.x = Mathf.Sign(aimJoystick.x);
		aimJoystick.y = -Vector3.Dot(v, plane.transform.up);
		
		if(Mathf.Abs(aimJoystick.x) > 0.7f)
			Brake();
		
		// x is scaled by 5 and clamped, e.g. a sideways part of 0.1 gives 0.5 roll.
		aimJoystick.x = Mathf.Clamp(aimJoystick.x * 5, -1, 1);

		// With LateUpdate's decay of 1 per second the net rise is 2 per second, so the blend
		// reaches full weight after about 0.5 s of aiming.
		aimMul = Mathf.Min(1, aimMul + Time.deltaTime * 3);
	}
	
	public static Vector2 GetBackCannonJoystick()
	{
		if(!instance)
			return Vector2.zero;
		
		return instance.backCannonJoystick;
	}
	
	public void ClearAimTarget()
	{
	}

	public void Accelerate()
	{
		// Called each frame the accelerate input is held; a second call in the same frame counts
		// once. While heat is under 0.95 it sets throttle 1.6 and widens the FOV, then adds heat.
		// When heat reaches 1 with throttle under 1.1, autoStopAccelerate blocks boosting until
		// heat cools to 0.4, or until the input is released for over 0.1 s with heat under 0.75.
		if(Time.time == lastAccTime)
			return; // 2 buttons?

		float oldLastAccTime = lastAccTime;		
		lastAccTime = Time.time;
		
		// disable autoStopAccelerate if accelerate pressed too late
		if(autoStopAccelerate)
		{
			if(Time.time - oldLastAccTime > 0.1f && accTime < 0.75f)
			{
				// disable autoStopAccelerate if accelerate pressed too late
				autoStopAccelerate = false;
			}
			else if(accTime > 0.4f)
			{
				// disable accelerate if autoStopAccelerate is active
				return;
			}
			
			autoStopAccelerate = false;
		}
		
		// With tilt steering, the first Accelerate press is what enables steering.
		if(steeringEnabled == false && waitForAccelerateToActivateSteering)
		{
			steeringEnabled = true;
			waitForAccelerateToActivateSteering = false;
			
			Message.Hide();
		}
		
		if(accTime < 0.95f)
		{
			plane.SetTrottle(1.6f);
			accelerateFlag = true;
			
			if(bomb == false && aimMode < 1)
				PlaneCamera.SetFOV(80);
		}
		
		// At overdrive 1 heat rises 1 per second, or 0.7 net once LateUpdate's cooling is counted.
		accTime += Time.deltaTime / plane.overdrive;
		if(accTime > 1)
			accTime = 1;

		if(accTime == 1 && plane.GetTrottle() < 1.1f)
			autoStopAccelerate = true;
	}
	
	void Brake()
	{
		plane.SetTrottle(0.55f);
	}
	
	/// <summary>
	/// The three brakes differ in throttle level, 0.55, 0.7 and 0.5; the bomb-mode brake also slows
	/// turning.
	/// </summary>
	void BrakeBomb()
	{
		plane.SetTrottle(0.7f);
		plane.SlowTurn(0.7f);
	}
	
	void BrakeBack()
	{
		plane.SetTrottle(0.5f);
	}

	public IEnumerator CheckDeadPlane()
	{
		// Polls about every 1.13 s after a 3.771 s start delay; when the plane is missing or dead
		// it leaves special modes, plays the failure radio message and ends the mission 1.5 s
		// later.
		yield return new WaitForSeconds(3.771f);
		
		while(true)
		{
			if(plane == null || plane.IsAlive() == false)
			{
				BombModeOff();
				BackCannonsOff();
				Radio.Stop();
				Radio.Message(eRadio.missionFailedDestroyed);
				Mission.PrepareGameOver();
				yield return new WaitForSeconds(1.5f);
				Mission.GameOver();
			}
			yield return new WaitForSeconds(1.13f);
		}
	}

	public static bool IsBombMode()
	{
		if(instance == null)
			return false;
		
		return instance.bomb;
	}
	
	public void SwitchGunBomb()
	{
		// Toggles bomb mode, or forces it off when the bay is empty and hides the bomb button in
		// that case.
		if(bombBay == null)
			return;
		
		bool newMode;
		
		if(!bombBay.HasBombs())
		{
			newMode = false;
		}
		else
		{
			newMode = !bomb;
		}

		if(newMode == false && !bombBay.HasBombs())
			bombModeButton.SetActive(false);

		if(newMode != bomb)
			SetBombMode(newMode);
	}
	
	public void BombModeOff()
	{
		if(bomb)
			SetBombMode(false);
	}
	
	void SetBombMode(bool b)
	{
		// Entering bomb mode first leaves dive and back-cannon modes; then crosshair, camera,
		// toggled objects and button material follow the new state. Leaving it refreshes ammo
		// labels, which hides bomb-only objects again.
		if(b)
			DiveModeOff();
		
		if(b)
			BackCannonsOff();

		bomb = b;
		
		Crosshair.Setup(plane, bomb ? eCrosshairType.bomb : eCrosshairType.forward);
		
		PlaneCamera.SetBomb(bomb);

		foreach(GameObject go in hideInBombMode)
		{
			if(go)
				go.SetActive(!bomb);
		}
		foreach(GameObject go in showInBombMode)
		{
			if(go)
				go.SetActive(bomb);
		}
		
		bombModeButton.gameObject.GetComponent<Renderer>().material = bomb ? bombModeMaterial_ON : bombModeMaterial_OFF;

		if(!bomb)
		{
			UpdateAmmoTexts();
		}
		
	}

	public void SwitchBackCannons()
	{
		SetBackCannonsMode(!backCannonsMode);
	}
	
	public static bool IsInBackCannonsMode()
	{
		if(instance == null)
			return false;
		
		return instance.backCannonsMode;
	}

	public static bool IsAICannonControlledByPlayer(CannonAI cannon)
	{
		// True only for a rear gun of the current plane while back-cannon mode is on, so callers
		// can tell which CannonAI the player drives.
		if(IsInBackCannonsMode() == false || instance.plane == null)
			return false;

		if(cannon.cannon.GetHull() != instance.plane.hull)
			return false;
		
		if(instance.plane.backCannons == null)
			return false;
		
		for(int i = 0; i < instance.plane.backCannons.Length; i++)
		{
			if(instance.plane.backCannons[i] == cannon.cannon)
				return true;
		}
		
		return false;
	}
	
	void BackCannonsOff()
	{
		if(backCannonsMode)
			SetBackCannonsMode(false);
	}
	
	void SetBackCannonsMode(bool b)
	{
		// Entering leaves dive and bomb modes and drops the aim target; leaving restores the
		// forward crosshair and camera. Without rear guns the mode still toggles, but the
		// crosshair is hidden and the hideIfNoBackCanons objects are switched off.
		if(b)
			DiveModeOff();
		
		if(b)
			BombModeOff();
	
		if(b)
		{
			aimTarget = null;
			aimPos.y = aimPosYnull;
			
			Crosshair.Setup(plane, eCrosshairType.back);
		}
		else
		{
			Crosshair.Setup(plane, eCrosshairType.forward);
			PlaneCamera.LookForward();
		}
		
		backCannonsMode = b;
		backCannonsTurningBack = false;
		
		foreach(GameObject go in hideInBackCannonsMode)
		{
			if(go)
				go.SetActive(!backCannonsMode);
		}
		foreach(GameObject go in showInBackCannonsMode)
		{
			if(go)
				go.SetActive(backCannonsMode);
		}
		foreach(GameObject go in hideIfNoBackCanons)
		{
			if(go)
				go.SetActive(haveBackCannons || !backCannonsMode);
		}

		if(backCannonsMode && !haveBackCannons)
			Crosshair.Hide();

		if(!backCannonsMode)
		{
			UpdateAmmoTexts();
		}
	}

	public void ShootGun()
	{
		// In back-cannon mode the rear guns fire at aimPos, or at the crosshair when no aim point
		// is set; otherwise the forward gun fires at aimPos. The camera shakes whenever a forward
		// cannon exists, whether or not Shoot reports a shot.
		if(IsInBackCannonsMode())
		{
			Vector3 firepoint = aimPos;
			if(aimPos.y < aimPosYmin)
				firepoint = Crosshair.t.position;

			if(plane.ShootBackCannons(firepoint))
			{
					PlaneCamera.Shake(3);
				ControllerInput.OnPlaneShoot();
			}

			return;
		}

		if(plane != null && plane.cannon != null)
			PlaneCamera.Shake(3);

		hideRadar = true;
		if(plane != null && plane.Shoot(aimPos))
		{
			ControllerInput.OnPlaneShoot();
		}
	}

	public void DropBomb()	
	{
		if(bombBay == null)
			return;
		
		// diveMode is passed to the bay; labels and button are updated after each try whether or
		// not a bomb fell.
		if(bombBay.DropBomb(diveMode))
		{
			ControllerInput.OnPlaneDropBomb();
		}
		
		if(!bombBay.HasBombs())
		{
			bombText.gameObject.SetActive(false);
		}
		
		if(!bomb && !bombBay.HasBombs()) // dropped last bomb
			bombModeButton.SetActive(false);
		
		bombText.text = ""+bombBay.bombs;
	}
	
	public void LaunchRocket()
	{
		if(rocketBay != null)
		{
			if(rocketBay.LaunchRocket(aimPos))
			{
				ControllerInput.OnPlaneLaunchRocket();
			}
			rocketText.text = ""+rocketBay.rockets;
			
			if(!rocketBay.HasRocket())
			{
				rocketText.gameObject.SetActive(false);
			}
		}
	}
	
	public void Shoot20mm()
	{
		if(cannon20mm != null)
		{
			if(cannon20mm.Shoot(aimPos))
			{
				ControllerInput.OnPlaneShoot20mm();
			}
			cannon20mmText.text = ""+cannon20mm.ammo;
			
			if(!cannon20mm.HasAmmo())
			{
				cannon20mmText.gameObject.SetActive(false);
			}
		}
	}
	
	public void DropTorpedo()
	{
		// Refused with a two-second message while tooHigh is set.
		if(tooHigh)
		{
			Message.Show(Trl.Get("tTooHighToDropTorpedo"), 2);
			return;
		}
		
		if(torpedoBay != null)
		{
			if(torpedoBay.DropTorpedo())
			{
				ControllerInput.OnPlaneDropTorpedo();
			}
			torpedoText.text = ""+torpedoBay.torpedos;
			
			if(!torpedoBay.HasTorpedo())
			{
				torpedoText.gameObject.SetActive(false);
			}
		}
	}
	
	void CheckTorpedoes()
	{
		// Altitude check against 50 each frame: going below clears tooHigh and turns the label
		// white, going above sets it and turns the label reddish; colours change only when the
		// flag flips.
		if(torpedoBay == null || !torpedoBay.HasTorpedo())
			return;

		if(tooHigh && plane.transform.position.y < 50)
		{
			tooHigh = false;
			torpedoText.text = ""+torpedoBay.torpedos;
			torpedoText.color = new Color(1, 1, 1, 0.6f);
		}
		
		if(!tooHigh && plane.transform.position.y > 50)
		{
			tooHigh = true;
			torpedoText.color = new Color(1, 0.6f, 0.5f, 0.6f);
		}
	}

	public void CallibrateAccelerometer()
	{
		// Stores the current forward tilt as neutral, which switches tilt steering to the
		// smoothed, calibrated formula in LateUpdate.
		accZero = Input.acceleration.z;
		changedAccZero = true;
	}

	public void LateUpdate () 
	{	
		// Handles controller buttons and pause, updates HUD gauges, builds the joystick from
		// missile view, steering input or tilt, applies back-cannon and aim blending and altitude
		// guards, and hands it to the plane. It returns early with no plane, while the time scale
		// is below 1, or in missile view.
		if(startTime == 0 && Fade.IsFadingIn() == false)
			startTime = Time.time;
		
		bool dontCheckControllerKeys = false;

		if(ingameUI.activeInHierarchy)
		{
			if(showIngameUITime == 0)
				showIngameUITime = Time.time;
			
			if(Time.time - showIngameUITime < 0.75f)
				dontCheckControllerKeys = true;
		}
		else
		{
			showIngameUITime = 0;
		}
		
		// Unplugging a joystick pauses the game and shows the paused message; plugging one in only
		// updates the stored state.
		bool connected = ControllerInput.HaveAttachedJoystick();
		if(connected != lastJoystickConnected)
		{
			lastJoystickConnected = connected;

			if(connected == false)
			{
				PauseManager.SetTimeScale(0);
				ingameUI.SetActive(false);
				pausedMessage.SetActive(true);	
			}
		}
		
		bool testingHUDVisible = TestingHelper.instance != null && TestingHelper.instance.IsUIHidden();
		
		if(dontCheckControllerKeys == false)
		{
			if(ingameUI.activeInHierarchy || pausedMessage.activeInHierarchy || testingHUDVisible)
			{
				// Pause input toggles the time scale between 0 and 1.
				if(ControllerInput.GetPause())
					PauseManager.SetTimeScale(Time.timeScale > 0 ? 0f : 1f);
			}
			
			if(ingameUI.activeInHierarchy || testingHUDVisible)
			{
				if(ControllerInput.GetNextPlane())
					NextPlane(true);
			}
			
			if(missileViewButton.activeInHierarchy && ControllerInput.GetMissileView())
			{
				missileViewButton.SendMessage("Click");
			}
			else if(missileViewOffButton.activeInHierarchy)
			{
				if(ControllerInput.GetMissileView() || ControllerInput.GetUIActionCancel())
				{
					missileViewOffButton.SendMessage("Click");
				}
			}
			
			if(planesListButton.activeInHierarchy && ControllerInput.GetPlanesList())
			{
				planesListButton.SendMessage("Click");
			}
			
			// The menu button must also have been visible last frame, so the press is ignored on
			// the frame it appears.
			if(menuButton.activeInHierarchy && menuButtonVisibleInPrevUpdate && ControllerInput.GetMenu())
			{
				menuButton.SendMessage("Click");
			}
			
			menuButtonVisibleInPrevUpdate = menuButton.activeInHierarchy;
			
			// Primary fire drops a bomb in bomb or dive mode and shoots otherwise. Each action
			// runs only while its HUD element is shown, and testingHUDVisible bypasses this when
			// the testing helper hides the UI.
			if(ControllerInput.GetShootPrimary())
			{
				if(bomb)
				{
					if(bombText.gameObject.activeInHierarchy || testingHUDVisible)
						DropBomb();
				}
				else if(diveMode)
				{
					DropBomb();
				}
				else if(gunButton.activeInHierarchy || testingHUDVisible)
					ShootGun();
			}
			
			if(aimButton != null && (aimButton.activeInHierarchy || testingHUDVisible) && ControllerInput.GetAim())
			{
				Aim();
			}
			
			if((accelerateButton1 != null && (accelerateButton1.activeInHierarchy || testingHUDVisible)) ||
			   (accelerateButton2 != null && accelerateButton2.activeInHierarchy))
			{
				if(ControllerInput.GetAccelerate())
					Accelerate();
			}
			
			if(rocketText.gameObject.activeInHierarchy || testingHUDVisible)
			{
				if(ControllerInput.GetLaunchRocket())
					LaunchRocket();
			}
			
			if(cannon20mmText.gameObject.activeInHierarchy || testingHUDVisible)
			{
				if(ControllerInput.GetShoot20mm())
					Shoot20mm();
			}
			
			if(bombModeButton.activeInHierarchy || testingHUDVisible)
			{
				if(ControllerInput.GetSwitchGunBomb())
					SwitchGunBomb();
			}
			
			if(torpedoText.gameObject.activeInHierarchy || testingHUDVisible)
			{
				if(ControllerInput.GetDropTorpedo())
				{
					DropTorpedo();
				}
			}
			
			if(backCannonsButton.gameObject.activeInHierarchy && ControllerInput.GetSwitchBackCannons())
			{
				SwitchBackCannons();
			}
		}
		
		// Cursor lock follows time-scale changes from any source.
		if(lastTimeScale != Time.timeScale)
		{
			lastTimeScale = Time.timeScale;
			UpdateLockedMouse();
		}
		
		UpdateCursorVisible();
		
		CheckTorpedoes();
		CheckOutOfBombsMsg();
		
		hideRadar = false;
		
		if(Time.timeScale < 0.1f && plane != null && plane.pitch > 0 && 
		   HiddenUIWindow.IsVisible() == false && pausedMessage.activeInHierarchy == false && ingameUI.activeInHierarchy == false &&
		   testingHUDVisible == false && timeScaleBeforeSteamOverlay < 0)
		{
			plane.pitch = 0; // fixes keeping pitch up if pressing cancel in escape menu
		}

		if(plane == null || Time.timeScale < 1)
			return;

		if(plane.IsAlive() == false) // sometimes exception, fixes it
			return;
		
		if(hull != null)
			planeHP.material.SetFloat("_progress", hull.GetDamage());
		
		// Heat cools by 0.3/overdrive per second, so at overdrive 1 a full bar empties in about
		// 3.3 s.
		if(accTime > 0)
		{
			accTemp.material.SetFloat("_progress", accTime);
			accTime -= Time.deltaTime * (0.3f / plane.overdrive);
			accTemp.gameObject.SetActive(true);
		}
		else accTemp.gameObject.SetActive(false);

		float temp = 0;
		if(plane.cannon != null)
			temp = plane.cannon.GetTemperature();
		
		if(temp > 0)
		{
			gunTemp.material.SetFloat("_progress", temp);
		}
		
		gunTemp.gameObject.SetActive(temp > 0);
		
		Vector3 v = Vector3.zero;

		if(bomb)
		{
			if(!accelerateFlag)
				BrakeBomb();

			// In bomb mode below height 150 the plane is lifted directly by 25 units per second,
			// then ResetGetH is called.
			if(plane.GetH() < 150)
			{
				v = plane.transform.position;
				v.y += Time.deltaTime * 25;
				plane.transform.position = v;
				plane.ResetGetH();
			}
		}
		
		// Another plane within 150 ahead makes the player's plane brake.
		PlaneBody planeInFront = PlaneManager.GetPlaneInFront(plane, 150);
		if(planeInFront != null)
			Brake();

		{
			joystick = Vector2.zero;
			
			// missile
			if(PlaneCamera.IsMissileView())
			{
				// In missile view the plane flies itself: pitch is pushed toward level (e.g. pitch
				// 25 gives -1), held at -0.3 below height 200, with a constant 0.4 roll.
				if(plane.GetH() < 200)
					joystick.y = -0.3f;
				else
					joystick.y = -plane.GetPitch() / 25;
				
				joystick.x = 0.4f;

				plane.SetJoystickPlayer(joystick);
				return;
			}
			
			{
				// Mouse steering starts once the cursor is within a tenth of the screen size of
				// the centre on both axes, checked from 1 s after the fade-in. E.g. at 1920 wide,
				// x must lie between 768 and 1152.
				if(steeringEnabled == false && waitForMouseInScreenCenterToActivateSteering && startTime > 0 && Time.time - startTime > 1)
				{
					if(Mathf.Abs(Input.mousePosition.x - Screen.width / 2) < Screen.width / 10)
					{
						if(Mathf.Abs(Input.mousePosition.y - Screen.height / 2) < Screen.height / 10)
						{
							steeringEnabled = true;
							waitForMouseInScreenCenterToActivateSteering = false;
							Message.Hide();
						}
					}
				}
				
				// Until steering starts the nose is held level.
				if(!steeringEnabled)
				{
					joystick.y = -plane.GetPitch() / 25;
					plane.SetJoystickPlayer(joystick);
				}
				
				if(steeringEnabled)
				{
					Vector2 flyVector = ControllerInput.GetFlyVector();
					joystick.x = -Mathf.Clamp(flyVector.x, -1f, 1f);
					joystick.y = -Mathf.Clamp(flyVector.y, -1f, 1f);

					// Any stick deflection over 0.1 switches to controller input; on accelerometer
					// devices it switches back after a UI click newer than the last stick use, or
					// when no joystick is attached.
					if(Mathf.Abs(joystick.x) > 0.1f || Mathf.Abs(joystick.y) > 0.1f)
					{
						if(!inputFromController)
							inputFromController = true;
						
						lastControllerFlyTime = Time.unscaledTime;
					}
					else if(inputFromController && Platform.haveAccelerometer && Platform.editor == false)
					{
						if(MUI_Input.lastMUIClickTimeUnscaled > Mathf.Max(startTimeUnscaled, lastControllerFlyTime) || !ControllerInput.HaveAttachedJoystick())
							inputFromController = false;
					}
					
					if(!inputFromController && Platform.haveAccelerometer && Platform.editor == false)
					{
						if(MUI_data.Get(eCheck.useVirtualJoystick))
						{
							joystick = VirtualJoystick.axis * -1;
						}
						else
						{
							// The sensitivity slider from 0 to 1 maps to a gain from 2 to 4.
							// Uncalibrated, pitch is neutral at acceleration.y of -0.7;
							// calibrated, smoothed z is measured against accZero. E.g. gain 3 and
							// y of -0.5 gives 0.6.
							float mul = 2f + 2f * MUI_data.GetFloat(eSlider.accSensitivity);
							inputAcceleration = Vector3.Lerp(inputAcceleration, Input.acceleration, Time.deltaTime * 5);

							if(changedAccZero)
							{
								joystick.x = Mathf.Clamp(-inputAcceleration.x * mul, -1f, 1f);
								joystick.y = Mathf.Clamp((inputAcceleration.z - accZero) * -mul, -1f, 1f);
							}
							else
							{
								joystick.x = Mathf.Clamp(-Input.acceleration.x * mul, -1f, 1f);
								joystick.y = Mathf.Clamp((Input.acceleration.y + 0.7f) * mul, -1f, 1f);
							}
						}
					}
					
					if(MUI_data.Get(eCheck.frontPitchControl))
						joystick.y *= -1;
				}
				
				if(bomb)
				{
					bombViewY = Mathf.Lerp(bombViewY, joystick.y, Time.deltaTime * 5);
				}
				
				// Without boost this frame the throttle gets floors: above 15 degrees pitch it is
				// 1 - pitch/60 (pitch 30 gives 0.5), and below height 120 it is 0.35 + h/200, set
				// second. accelerateFlag is set by Accelerate and cleared here, so it covers one
				// frame.
				if(!accelerateFlag)
				{
					if(plane.GetPitch() > 15)
						plane.SetMinTrottle(1f - plane.GetPitch() / 60);
					
					float h = plane.GetH();
					if(h < 120)
						plane.SetMinTrottle(0.35f + h / 200);
				}
				else
				{
					accelerateFlag = false;
				}
			}
			
			// Rear-gun mode brakes unless boost was used within 0.1 s, uses the smoothed stick
			// mainly for the rear guns with half its x as roll, and levels pitch. Past 2300 from
			// the origin, and until back within 2000, it rolls at 0.75 toward the origin while the
			// nose is not yet pointed back (dot above -0.7 to start, above -0.85 to keep going).
			if(IsInBackCannonsMode())
			{
				if(Time.time - lastAccTime > 0.1f)
					BrakeBack();
				
				backCannonJoystick = Vector2.Lerp(backCannonJoystick, joystick, Time.deltaTime * 2);
				joystick.x = backCannonJoystick.x / 2;
				joystick.y = -plane.GetPitch() / 25;

				int turnBackDist = backCannonsTurningBack ? 2000 : 2300;
				if(plane.transform.position.magnitude > turnBackDist)
				{
					Vector3 pos = plane.transform.position.normalized;
					float dot = Vector3.Dot(plane.transform.forward, pos);
					
					if(dot > (backCannonsTurningBack ? -0.85f : -0.7f))
					{
						if(!backCannonsTurningBack)
						{
							backCannonsTurningBack = true;
							if(Vector3.Dot(Vector3.Cross(plane.transform.forward, pos), Vector3.up) > 0)
								backCannonsTurningDir = 0.75f;
							else
								backCannonsTurningDir = -0.75f;
						}
						
						joystick.x = backCannonsTurningDir;
					}
					else
					{
						backCannonsTurningBack = false;
					}
				}
				else
				{
					backCannonsTurningBack = false;
				}
			}
		}
		
		// Aim steering is blended in by aimMul, except during the turn back; aimMul then decays 1
		// per second, so help fades after aiming stops.
		joystick = Vector3.Lerp(joystick, aimJoystick, backCannonsTurningBack ? 0 : aimMul);
		aimMul = Mathf.Max(0, aimMul - Time.deltaTime);
		
		joystick.x *= jMul;

		// Bomb mode overrides pitch input to hold level flight.
		if(bomb)
			joystick.y = -plane.GetPitch() / 25;
		
		if(!MUI_data.Get(eCheck.disableAim))
		{
			// Below height 45 with no aim point, pitch input is capped at -pitch times 0.01.
			if(plane.GetH() < 45 && aimPos.y < aimPosYmin)
				joystick.y = Mathf.Min(joystick.y, -plane.GetPitch() * 0.01f);

			// heal flyin
			if(plane.GetH() < 10)
			{
				// Below height 10 plane and camera are raised together by the shortfall, e.g.
				// height 4 lifts both by 6, keeping the camera offset unchanged.
				float side = 10 - plane.GetH();

				v = plane.transform.position;
				v.y += side;
				plane.transform.position = v;

				v = PlaneCamera.t.position;
				v.y += side;
				PlaneCamera.t.position = v;

				plane.ResetGetH();
			}
		}
		
		plane.SetJoystickPlayer(joystick);
		
		jMul = 1;
		
		// aimMode is checked before it is decremented, so a target from Aim survives one frame
		// without aim input and is released on the next.
		if(aimMode < 1)
		{
			aimPos.y = aimPosYnull;
			aimTarget = null;
		}
		
		if(aimMode > 0)
			aimMode--;
		
		CheckDiveMode();
	}
	
	public static bool AreInGameButtonsCollidersEnabled()
	{
		if(instance == null)
			return false;
		
		return instance.inGameButtonsCollidersEnabled;
	}

	public bool CanShowControlsHelpers()
	{
		if(Platform.haveAccelerometer && !Platform.editor && !inputFromController)
			return false;
				
		return true;
	}
	
	public bool IsInputFromController()
	{
		return inputFromController;
	}
	
	public void UpdateEnabledInGameColliders()
	{
		// Colliders stay on unless a non-mobile build, or the editor, has a mouse mapped to
		// flying.
		inGameButtonsCollidersEnabled = true;

		if(!Platform.mobile || Platform.editor)
		{
			if(ControllerInput.HaveAttachedMouseWithMappedFlySteering())
				inGameButtonsCollidersEnabled = false;
		}
		
		for(int i = 0; i < inGameButtonsColliders.Length; i++)
		{
			if(inGameButtonsColliders[i] != null)
				inGameButtonsColliders[i].enabled = inGameButtonsCollidersEnabled;
		}
	}

	// PLANES LIST ------------------------------------
	public static PlaneBody[] GetPlanes()
	{
		return planes;
	}
	
	public static void AddPlane(PlaneBody p)
	{
		// The list is allocated on first use with the player's plane count plus 4 slots; each
		// plane goes into the first empty slot and is dropped when all are full.
		if(planes == null)
			planes = new PlaneBody[Player.GetPlanesCount() + 4];
		
		for(int i = 0; i < planes.Length; i++)
		{
			if(planes[i] == null)
			{
				planes[i] = p;
				return;
			}
		}
	}
	
	public static bool IsPlayer(Hull h)
	{
		if(planes == null)
			return false;
		
		PlaneBody p = h.gameObject.GetComponent<PlaneBody>();
		
		if(p == null)
			return false;
		
		foreach(PlaneBody it in planes)
		{
			if(it == p)
				return true;
		}
		
		return false;
	}

	public static void ApplyPlanesHP()
	{
		// Writes back the HP of every listed plane with damage over 0.25; if none qualifies, the
		// bonus for undamaged planes is awarded.
		bool wasted = true;
		
		for(int i = 0; i < planes.Length; i++)
		{
			if(planes[i] != null)
			{
				Hull h = planes[i].GetComponent<Hull>();
				if(h != null && h.GetDamage() > 0.25f && planes[i].GetPlayerPlane() != null)
				{
					planes[i].GetPlayerPlane().SetMissionHP(h.GetHP());
					wasted = false;
				}
			}
		}
		
		if(wasted)
			Player.AddExp(Player.expForNotDamagedPlanes);
	}
	
	/// <summary>
	/// Shared list of the player's planes, reset to null in Awake; destroyed planes compare equal
	/// to null and are skipped by every loop.
	/// </summary>
	static PlaneBody[] planes;
	
	public IEnumerator CountPlanes()
	{
		// Every 0.33 s shows playable/total, or just the total when all are playable; with fewer
		// than two planes it hides the label's parent and stops.
		planesText.text = "";

		yield return new WaitForSeconds(1.11f);
		
		while(true)
		{
			int count = 0;
			int countActive = 0;
			
			for(int i = 0; i < planes.Length; i++)
			{
				if(planes[i] != null)
				{
					count++;
					if(planes[i].aiPilot && planes[i].aiPilot.CanBePlayedByPlayer(true))
						countActive++;
				}
			}
			
			if(count < 2)
			{
				planesText.transform.parent.gameObject.SetActive(false);
				yield break;
			}
			
			if(countActive < count)
				planesText.text = countActive + "/" + count;
			else
				planesText.text = ""+count;
			
			yield return new WaitForSeconds(0.33f);
		}
	}
	
	public void NextPlane(bool checkDist)
	{
		// With no current plane it prefers a playable default plane, else the first playable one.
		// Otherwise it searches from the slot after the current plane to the end, then from the
		// start. E.g. with 6 slots and the current plane at index 2, slots 3 to 5 are tried, then
		// 0 to 5.
		if(planes == null)
			return;

		PlaneBody nextPlane = null;
		int i;
		
		// fixes bug when current player plane destroyed and this is not editor/testing mission
		if(plane == null)
		{
			for(i = 0; i < planes.Length; i++)
			{
				if(planes[i] != null && planes[i].aiPilot.CanBePlayedByPlayer(checkDist))
				{
					if(planes[i].GetPlayerPlane() != null && planes[i].GetPlayerPlane().isDefaultPlane)
					{
						nextPlane = planes[i];
						break;
					}
					else if(nextPlane == null)
					{
						nextPlane = planes[i];
					}
				}
			}
		}

		if(nextPlane == null)
		{
			for(i = 0; i < planes.Length; i++)
			{
				if(planes[i] == plane)
					break;
			}

			// If the current plane is last the search restarts at 0; if it was not found, i passes
			// the end and only the second scan runs.
			if(i == planes.Length - 1)
				i = 0;
			else
				i++;

			int j;
			for(j = i; j < planes.Length; j++)
			{
				if(planes[j] != null && planes[j].aiPilot.CanBePlayedByPlayer(checkDist))
				{
					nextPlane = planes[j];
					break;
				}
			}

			if(nextPlane == null)
			{
				for(j = 0; j < planes.Length; j++)
				{
					if(planes[j] != null && planes[j].aiPilot.CanBePlayedByPlayer(checkDist))
					{
						nextPlane = planes[j];
						break;
					}
				}
			}
		}

		// SetPlane runs only when the choice differs from the current plane.
		if(nextPlane != null && nextPlane != plane)
			SetPlane(nextPlane);
	}
	// END OF PLANES LIST ------------------------------------

	void CheckOutOfBombsMsg()
	{
		// Checked at most once a second, and shown once until OnFlyReload clears the flag, no
		// sooner than 30 s after the last time. It needs a playable plane other than the current
		// one that can reload, a playable plane that cannot reload, and no other message on
		// screen.
		if(Time.time - lastOutOfAmmoCheckTime < 1)
			return;
		
		lastOutOfAmmoCheckTime = Time.time;
		
		if(displayedOutOfAmmoMsg)
			return;
		
		if(Time.time - lastOutOfAmmoMsgTime < 30)
			return;
		
		bool bombersExists = false;
		bool nonBombersExists = false;
		bool bombers_AI_exists = false;
		for(int i = 0; i < planes.Length; i++)
		{
			if(planes[i] != null)
			{
				if(planes[i].aiPilot.CanReload() && planes[i].aiPilot.CanBePlayedByPlayer(true))
				{
					bombersExists = true;
					if(planes[i] != GetPlane())
						bombers_AI_exists = true;
				}
				else if(planes[i].aiPilot.CanBePlayedByPlayer(true))
				{
					nonBombersExists = true;
				}
			}
		}
		
		if(bombersExists == false || nonBombersExists == false || bombers_AI_exists == false)
			return;
		
		if(Message.IsVisible())
			return;
		
		if(Trl.Has("tMsgPlaneOutOfAmmo"))
			Message.Show(Trl.Get("tMsgPlaneOutOfAmmo"), 5);
		
		lastOutOfAmmoMsgTime = Time.time;
		displayedOutOfAmmoMsg = true;
	}
	
	public void OnFlyReload(AIPilot aip)
	{
		// Clearing the flag lets the out-of-ammo hint appear again.
		displayedOutOfAmmoMsg = false;
	}
}
