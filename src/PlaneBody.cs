/*
 * Flies one plane in Unity. Each mission frame, Update turns the stored stick input into pitch,
 * heading and visual roll, works out speed from throttle and nose angle, and moves the plane along
 * its forward axis. Start moves all existing children under a new rollNode, so bank is drawn on
 * that node while the root keeps only pitch and heading. Stick input is used once: SetJoystick or
 * SetJoystickPlayer stores it, and Rotate reads it and clears it. Dead and Bum end the plane,
 * through a falling wreck or instant removal.
 */
using UnityEngine;

using System.Collections;


public class PlaneBody : MonoBehaviour {
	/// <summary>
	/// Above this height, Rotate drops negative (climbing) stick input and eases pitch back toward
	/// level.
	/// </summary>
	public static float maxH = 900;

	public bool premiumOnly;
	public string myName = "tSpitfire";
	public int price = 1000;
	public int maxSpeed = 100;
	public int turnSpeed = 2;
	float rollSpeed = 8;
	public float climbAngle = 30;
	/// <summary>
	/// Limit used by SetJoystick for AI climbs. Awake copies it from climbAngle and caps it at 35;
	/// it does not follow later changes to climbAngle.
	/// </summary>
	float climbAngleAI = 30;
	public int overdrive = 4;
	
	public Texture2D shadow;
	public Texture2D icon;
	
	public bool blockFrontDecal;
	public bool blockSideDecal;
	
	public ePilotSkill[] pilotType;
	
	public  float  zoom = 12;
	
	public Cannon cannon;
	public Cannon[] backCannons;
	public GameObject[] wheels;
	public GameObject[] flyWare;
	
	public Transform mainBone;
	Transform[] steer;
	Transform[] steerV;
	Transform steerR;
	Transform steerL;
	Transform flapL;
	Transform flapR;
	Transform[] rotor;
	public Transform[] rotorFast;
	
	
	public eFX explHit;
	public eFX explGround;
	
	public PlaneSmoke smoke;
	
	[HideInInspector]
	public float speed;
	Vector2 joystick = Vector2.zero;
	float roll = 0;
	[HideInInspector]
	public float pitch = 0;
	[HideInInspector]
	public float heading = 0;
	/// <summary>
	/// Current throttle. Update eases it toward newTrottle, and newTrottle drifts back to 1, so a
	/// throttle change holds only while SetTrottle keeps being called.
	/// </summary>
	float trottle = 1;
	/// <summary>
	/// Multiplier on every turn rate. SlowTurn sets it, and Update lerps it back to 5.
	/// </summary>
	float turnMul = 5;
	float newTrottle = 1;
	
	AudioSource audios;
	
	bool dead;
	
	public Vector2 changeDir = new Vector2(0,0);
	
	PlayerPlane playerPlane;
	
	/// <summary>
	/// ApplyUpgrades adds on top of the current values, so each extra call stacks the bonuses
	/// again.
	/// </summary>
	public void SetPlayerPlane( PlayerPlane p ){
		playerPlane = p;
		ApplyUpgrades();
	}

	public PlayerPlane GetPlayerPlane(){
		return playerPlane;
	}

	/// <summary>
	/// Needs a Hull component. Example for overdrive 4 at level 2: 4*(1+0.5)=6. For 100 rounds at
	/// level 1: 130. Climb gains 3 degrees per level, armor gains the level, and the cannon gains 3
	/// shots per series per level.
	/// </summary>
	public void ApplyUpgrades(){
		hull = GetComponent<Hull>();

		int val = playerPlane.GetUpgrade(ePU.climb);	// Motor
		if( val > 0 ){
			climbAngle += val * 3;
		}
		val = playerPlane.GetUpgrade(ePU.overdrive);	// Flaps
		overdrive = (int) (overdrive *( 1 + (val*0.25f)));

		turnSpeed += playerPlane.GetUpgrade((int)eUpgrade.handling);	// ACR
		
		val = playerPlane.GetUpgrade(ePU.armor);	// Armor
		if( val > 0 ){
			hull.armor+= val;
		}

		val = playerPlane.GetUpgrade(ePU.rounds);	// Ammo
		if( val > 0 ){
			Cannon20mm c = GetComponent<Cannon20mm>();
			if( c != null ){
				c.ammo = (int)(c.ammo * (1+val*0.3f));
			}
		}

		if( cannon != null ){	// RPM
			cannon.shotsInSeries += 3 * playerPlane.GetUpgrade((int)eUpgrade.cannonCooling);
		}

		BombBay b = GetComponent<BombBay>();
		if( b != null ){
			b.LoadBombs( playerPlane.loadoutID );
		}
	}
	
	/// <summary>
	/// Works like ApplyUpgrades at level 5 with no PlayerPlane, but it multiplies climbAngle by 1.5
	/// instead of adding. Overdrive 4 becomes 9, ammo is multiplied by 2.5, and no bombs are
	/// loaded.
	/// </summary>
	public void AllUpgrades(){
		hull = GetComponent<Hull>();
		int val = 5;	// Motor
		climbAngle *= (1 + val*0.1f);
		overdrive = (int) (overdrive *( 1 + (val*0.25f)));
		turnSpeed +=5 ;	// ACR
		hull.armor+=val;

		Cannon20mm c = GetComponent<Cannon20mm>();
		if( c != null ){
			c.ammo = (int)(c.ammo * (1+val*0.3f));
		}

		if( cannon != null ){
			cannon.shotsInSeries += 15;
		}
	}
	
	/// <summary>
	/// Zoom grows only when throttle is above 1. For example, zoom 12 at throttle 1.5 gives 18.
	/// </summary>
	public float GetZoome(){
		return zoom * Mathf.Max(1,trottle);
	}
	
	public string GetPlaneName(){
		return Trl.Get(myName);
	}
	
	/// <summary>
	/// Uses the short translation key when it exists and falls back to the full name otherwise.
	/// </summary>
	public string GetPlaneNameShort(){
		if( Trl.Has(myName+"_S") )
			return Trl.Get(myName+"_S");
		return Trl.Get(myName);
	}
	
	public void SlowTurn(float a){
		turnMul = a*5;
	}
	
	public bool HasCannon(){
		return cannon != null;
	}
	
	/// <summary>
	/// Finds control-surface and rotor bones by name among the direct children of mainBone. Each
	/// fast rotor mesh is attached to the rotor with the same index and stays hidden until Start
	/// shows it in a mission, so rotorFast is paired with the four rotor slots.
	/// </summary>
	public void Awake () {
		aiPilot = GetComponent<AIPilot>();

		steer = new Transform[2];
		steerV = new Transform[2];
		rotor = new Transform[4];

		climbAngleAI = Mathf.Min(climbAngle, 35);

		if( mainBone != null){
			foreach( Transform t in mainBone ){
				switch( t.gameObject.name){
				case "r_aileron":	steerR = t;	break;
				case "l_aileron":	steerL = t;	break;
				case "rotor_1":	rotor[0] = t;	break;
				case "rotor_2":	rotor[1] = t;	break;
				case "rotor_3":	rotor[2] = t;	break;
				case "rotor_4":	rotor[3] = t;	break;
				case "rudder_1":	steer[0] = t;	break;
				case "rudder_2":	steer[1] = t;	break;
				case "l_elevator":	steerV[0] = t;	break;
				case "r_elevator":	steerV[1] = t;	break;
				case "l_flap":	flapL = t;	break;
				case "r_flap":	flapR = t;	break;
				}
			}
		}
		for( int i=0;i<rotorFast.Length; i++){
			if( rotorFast[i] == null || rotor[i] == null )
				continue;

			rotorFast[i].parent = rotor[i];
			rotorFast[i].localPosition = Vector3.zero;
			rotorFast[i].gameObject.SetActive(false);
		}

		if( cannon != null ){
			cannon.shootDelay = 0.15f;
		}
	}

	static public int[] fuelPerBomb = new int[]{0,0,11,0,80,0,0,0,0,0,0,0,5,0,19,35,0,0,0,0,0,0,0,0,0};
	/// <summary>
	/// Needs a Hull. A bomb bay takes priority, and torpedo or rocket bays are ignored when one
	/// exists. Example: no bays, a cannon with 2 barrels (8), maxSpeed 100, climbAngle 30 and maxHP
	/// 500 give 8+130*1 = 138.
	/// </summary>
	public int GetFuel(int loadoutID){
		BombBay b = GetComponent<BombBay>();
		RocketBay r = GetComponent<RocketBay>();
		TorpedoBay t = GetComponent<TorpedoBay>();
		Cannon20mm extraCannon = GetComponent<Cannon20mm>();
		Hull hull = GetComponent<Hull>();

		int fuel = 0;
		if( b!= null ){
			// If the loadout index or its bomb type is out of range, this skips both the bombs and
			// the rockets of that loadout.
			if( loadoutID>=0 && loadoutID < b.loadout.Length && (int)b.loadout[loadoutID].bombType<fuelPerBomb.Length ){
				fuel+= b.loadout[loadoutID].bombs * fuelPerBomb[ (int)b.loadout[loadoutID].bombType ];
				fuel+= b.loadout[loadoutID].rockets * 2;
			}
		}else{
			if( t!= null ) fuel+= t.torpedos * 80;
			if( r!= null ) fuel+= r.rockets * 2;
		}
		if(  extraCannon!=null ) fuel+= extraCannon.barrelsCount * 6;
		if( cannon!=null ) fuel+= cannon.barrelsCount * 4;
		return (int)(fuel + (maxSpeed+climbAngle)*(hull.maxHP/500f));
	}
	
	public void SetHeading( float h ){
		heading = h;
	}

	public static bool testBones = false;
	
	/// <summary>
	/// In missions, speed is capped at 150 and then cut by 10%. Example: 200 becomes 150, then 135.
	/// </summary>
	public IEnumerator Start() {
		if( Mission.on ){
			maxSpeed = Mathf.Min( 150, maxSpeed);
			maxSpeed = (int)(maxSpeed*0.9f);
		}

		// The children are collected before the roll node is created, so the new node is not moved
		// under itself.
		int count = transform.childCount;
		Transform[] ta = new Transform[count];
		for( int i=count; i-->0;){
			ta[i] = transform.GetChild(i);
		}

		var gon = new GameObject();
		rollNode = gon.transform;
		rollNode.parent = transform;
		rollNode.localPosition = Vector3.zero;
		rollNode.localRotation = Quaternion.identity;
		for( int i=count; i-->0;){
			ta[i].parent = rollNode;
		}

		speed = maxSpeed;
		audios = GetComponent<AudioSource>();
		StartCoroutine( AudioIdle() );
		PlaneManager.Add (this);
		
		// Waits one frame before setting rollSpeed and the visibility of the wheels and rotors.
		yield return null;
		
		// Roll response never drops below 9.
		rollSpeed = Mathf.Max(turnSpeed,9);
		
		if( Mission.on ){
			foreach( GameObject g in wheels)
				g.SetActive(false);
			for( int i=0; i<rotorFast.Length;i++ )
				rotorFast[i].gameObject.SetActive(true);
		}else{
			foreach( Transform t in rotor)
				if( t!=null ) t.gameObject.SetActive(false);
			foreach( GameObject g in flyWare)
				g.SetActive(false);
		}
	}
	
	float lastGetHTime;
	float lastGetH;
	public void ResetGetH(){
		lastGetHTime = 0;
	}
	/// <summary>
	/// The ground raycast runs at most every 0.1 s, and calls in between return the cached height.
	/// ResetGetH forces a fresh cast. With no ground within 2000 below, the result is 2000.
	/// </summary>
	public float GetH () {
		if( transform == null ) return 0;
		if( Time.time - lastGetHTime < 0.1f ) return lastGetH;
		
		lastGetHTime = Time.time;
		RaycastHit hit = new RaycastHit();
		if( Physics.Raycast( new Ray(transform.position, -Vector3.up), out hit, 2000, AIPilot.groundLayerMask ) ){
			lastGetH = transform.position.y - hit.point.y;
			return lastGetH;
		}else{
			lastGetH = 2000;
			return 2000;
		}
	}
	
	public float GetPitch(){
		return pitch;
	}
	
	public void SetTrottle( float t ){
		newTrottle = Mathf.Clamp(t,0.4f,2f);
	}
	
	public void SetMinTrottle( float t ){
		// Can only lower the pending throttle. With newTrottle 1.2, t=0.8 gives 0.8 and t=1.5
		// keeps 1.2.
		newTrottle = Mathf.Min( Mathf.Clamp(t,0.4f,2f), newTrottle);
	}
	
	public float GetTrottle(){
		return trottle;
	}

	float svAngle=0;
	float shAngle=0;
	
	/// <summary>
	/// Update calls this before Rotate clears the stick, so the surfaces see this frame's input.
	/// Rudders ease toward stick x*66, capped at ±43 degrees. Flaps open as throttle falls below 1:
	/// 0.6 gives 44 degrees, and 0.5 or lower gives the full 55. The ailerons mirror roll within
	/// ±30.
	/// </summary>
	public void MoveFlaps(){
		Vector3 orig = Vector3.zero;
		float my =0;
		if( steer != null ){
			shAngle = Mathf.Lerp( shAngle, Mathf.Clamp( joystick.x*66, -43, 43 ), Time.deltaTime*3);
			foreach( Transform trans in steer ){
				if( trans != null ){
					orig = trans.localEulerAngles;
					orig.y = shAngle;
					trans.localEulerAngles = orig;
				}
			}
		}
		if( steerV != null ){
			svAngle = Mathf.Lerp( svAngle, Mathf.Clamp( joystick.y*-65, -45, 45 ), Time.deltaTime*3);
			foreach( Transform trans in steerV ){
				if( trans != null ){
					orig = trans.localEulerAngles;
					orig.z = -svAngle;
					trans.localEulerAngles = orig;
				}
			}
		}
		if( flapR != null ){
			my = Mathf.Clamp((1-trottle)*110, 0, 55);
			orig = flapR.localEulerAngles;
			orig.z = my;
			flapR.localEulerAngles = orig;
			if( flapL != null ){
				orig = flapL.localEulerAngles;
				orig.z =my;				
				flapL.localEulerAngles = orig;
			}
		}
		if( steerR != null ){
			my = Mathf.Clamp( roll, -30, 30);
			orig = steerR.localEulerAngles;
			orig.z =my;
			steerR.localEulerAngles = orig;
			if( steerL != null ){
				orig = steerL.localEulerAngles;
				orig.z =-my;
				steerL.localEulerAngles = orig;
			}
		}
	}
	
	
	/// <summary>
	/// Ends early outside missions or with no AudioSource. Otherwise it raises the volume from zero
	/// to full over about one second. It then sets audioIdleStarted, which lets Update drive the
	/// pitch every frame for the steered plane, and refreshes every 2 s.
	/// </summary>
	public IEnumerator AudioIdle(){
		if( audios != null ) audios.Stop();
		while( Fade.IsFadingIn() ) yield return null;

		if( audios == null || !Mission.on ) yield break;


		float t = 0;
		while( t<1 ){
			AudioPitch(t);
			t += Time.deltaTime;
			yield return null;
		}
		audioIdleStarted = true;

		while(true){
			AudioPitch( 1 );
			yield return new WaitForSeconds( 2 );
		}
	}

	bool audioIdleStarted = false;
	
	public void AudioPitch( float mul ){
		if( audios == null || dead) return;
		float vol = MUI_data.GetFloat( eSlider.Sfx );
		// Sound stops when the effects slider is at 0.1 or lower, or when timeScale is at 0.5 or
		// lower.
		if( vol > 0.1f && Time.timeScale>0.5f ){
			// Engine pitch follows speed. Example: speed 120 of max 100 gives 1.2, and the value
			// is kept within 0.9 to 1.3.
			audios.pitch 	 = Mathf.Clamp( speed/maxSpeed, 0.9f, 1.3f );
		  	audios.volume 	 =  vol * 0.45f * mul;
			if( !audios.isPlaying ) audios.Play();
		}else{
			if( audios.isPlaying ) audios.Stop();
		}
	}
	
	public Hull hull;
	public AIPilot aiPilot;
	
	public Transform rollNode;
	
	
	float timeTree=0;
	
	public void Update(){
		if( testBones ){
			TestBones();
		}
		
		if( !Mission.on  ){
			return;
		}

		if( hull && hull.IsPlayerTeam() ){
			bool controlledByPlayer = this == PlaneSteering.GetPlane();
			RaycastHit hit = new RaycastHit();
			Vector3 p = transform.position;
			// Only the distance flown this frame is checked ahead. A hit on any layer other than 8
			// or 9 destroys the plane through Bum.
			if( Time.deltaTime>0  &&  Physics.Raycast( p, transform.forward, out hit, speed*Time.deltaTime, AIPilot.hullGroundLayerMask)){
				if( hit.transform.gameObject.layer == 9 ){
					// Water
				}else if( hit.transform.gameObject.layer == 8 ){
					// Tree
					if( !dead && controlledByPlayer )
						gameObject.SendMessage("Hit", 100000f );
				}else{
					Bum();
				} 
			}	
			// Tree overlap is checked every 0.1 s, and only for the plane the player steers.
			if( timeTree < Time.time && controlledByPlayer ){
				timeTree = Time.time + 0.1f;
				if( TreeCollision.Check( transform.position  ) ){
					gameObject.SendMessage("HitNoArmor", 2  );
					SoundManager.Play( eSoundFX.gun_hit, gameObject);
				}
			}
		}else if( Player.finishedMissions< 1){
			// Before the first finished mission, non-player planes turn at half rate, since
			// turnMul becomes 2.5 on each such frame.
			SlowTurn(0.5f);
		}
		
		float rpmMultiplier=0;
		if( this == PlaneSteering.GetPlane() ){
			MoveFlaps();
			if( audioIdleStarted ) AudioPitch(1);
			// The steered plane's rotors spin in proportion to speed. Other planes spin at a fixed
			// 600 degrees per second.
			rpmMultiplier = 600 * speed/maxSpeed * Time.deltaTime;
		}else{
			rpmMultiplier = 600 * Time.deltaTime;
		}

		if( rotor != null ){
			foreach( Transform trans in rotor ){
				if( trans!= null ) trans.Rotate( 0, 0, rpmMultiplier );
			}
		}

		if( dead ) FallDown( );
		else Rotate();
		
		
		
		turnMul = Mathf.Lerp( turnMul, 5, Time.deltaTime);
		// Speed settles where speed = maxSpeed*trottle*sqrt(1-forward.y). Level flight at throttle
		// 1 settles at maxSpeed. A dive with forward.y=-0.5 settles at about 1.22*maxSpeed, and a
		// climb at 0.5 settles at about 0.71*maxSpeed.
		speed += ( (1-transform.forward.y) * maxSpeed * trottle - (speed*speed)/(maxSpeed*trottle) ) *Time.deltaTime;
		speed = Mathf.Max( speed, 20);
		
		trottle +=Time.deltaTime * (newTrottle-trottle);
		
		// The pending throttle relaxes toward 1 at twice the rate trottle follows it.
		newTrottle +=Time.deltaTime * (1-newTrottle)*2;

		transform.position += transform.forward*speed*Time.deltaTime;
	}
	
	// pitch - Up/Down
	// turn - Left/Right
	// roll - Left/Right
	public void Rotate ( ) {
		// The root gets only pitch and heading, and bank goes on rollNode.
		float joyH = joystick.x;
		float joyV = joystick.y;
		
		if( transform.position.y > maxH  ){
			if( joystick.y<0 )
				joyV = 0;
			pitch -= pitch/45 * Time.deltaTime * turnSpeed*2;
		}
		
		// The stick is cleared here, so the plane flies straight unless new input arrives before
		// the next frame.
		joystick = Vector2.zero;
		pitch += joyV * Time.deltaTime * turnSpeed*1.6f * turnMul;
		
			// Roll approaches joyH*rollSpeed*5 exponentially. With rollSpeed 9 and full stick,
			// roll tends to 45, drawn as 45*9*1.3/12, about 44 degrees.
			float d = roll - joyH*rollSpeed*5;
			roll -= d*Time.deltaTime*rollSpeed*0.2f;

		changeDir = new Vector2( joyV * turnSpeed * 1.6f, -joyH * turnSpeed ) * turnMul;
		heading += -joyH * Time.deltaTime * turnSpeed * turnMul;
		// Past 0.65 of stick, the turn speeds up and pulls the pending throttle down toward 0.7.
		// At full right stick the heading rate is -1.35*turnSpeed*turnMul.
		if( joyH>0.65f  ){
			heading -= (joyH-0.65f) * Time.deltaTime * turnSpeed * turnMul;
			if( newTrottle > 0.7f )
				newTrottle -= Time.deltaTime*2;
		}
		if( joyH < -0.65f ){
			heading -= (joyH+0.65f) * Time.deltaTime * turnSpeed * turnMul;
			if( newTrottle > 0.7f ) 
				newTrottle -= Time.deltaTime*2;
		}				
		
		transform.localEulerAngles = new Vector3( pitch, heading, 0);
		rollNode.localEulerAngles = new Vector3( 0, 0, Mathf.Clamp(roll*rollSpeed*1.3f/12, -90, 90) );
		
	}
	
	/// <summary>
	/// Pitch tips nose-down until it is between 70 and 90, while the plane spins at 20*turnSpeed
	/// degrees per second. It is removed once it drops below y 0.
	/// </summary>
	public void FallDown () {
		if( pitch < 70 || pitch > 90 ) pitch += Time.deltaTime*turnSpeed;
		roll += Time.deltaTime*turnSpeed*20;
		
		transform.localEulerAngles = new Vector3( pitch, heading, roll );
		
		if( transform.position.y < 0 ) Destroy( gameObject );
	}
	
	public void Bum(){
		// Below height 5 the blast is placed on the water surface at y 0.
		if( transform.position.y < 5 ){
			Vector3 v = transform.position;
			v.y = 0;
			FX_Manager.Get( eFX.waterBigExplosion, v );
		}else if( explGround != eFX.none ){
			FX_Manager.Get( explGround, transform.position );
		}

		if( smoke != null){
			// The smoke is detached so its trail can outlive the destroyed plane.
			StartCoroutine(smoke.Detatch());
		}
		// Clearing the source makes AudioPitch return early from here on.
		audios  = null;
		Destroy( gameObject );
	}
	
	
	/// <summary>
	/// AI limits: pitch stays between about -climbAngleAI and 40. Above 800 with the nose up
	/// (negative pitch), full nose-down input is forced.
	/// </summary>
	public void SetJoystick( Vector2 j ){
		// Anti-OFFMAP
		if( transform.position.y > 800 && pitch < 0 ) j.y = 1;
		// Anti- down 
		if( pitch>40 && j.y>0 ) j.y = 0;
		// Anti- up 
		if( pitch < -climbAngleAI && j.y<0 ) j.y = 0;
		
		joystick = j;
	}
	
	/// <summary>
	/// The player gets a wider range than the AI, from -climbAngle to 60.
	/// </summary>
	public void SetJoystickPlayer( Vector2 j){
		// Anti- down 
		if( pitch>60 && j.y>0 ) j.y = 0;
		// Anti- up 
		if( pitch < -climbAngle && j.y<0 ) j.y = 0;
		
		joystick = j;
	}
	
	public bool Shoot( Vector3 pos, Hull h){
		if( cannon != null ){
			if( h != null )
				cannon.SetTarget( h.transform );
			return cannon.Shoot( pos );
		}
		return false;
	}
	
	
	public bool Shoot( Vector3 pos){
		if( cannon != null ){
			return cannon.Shoot( pos );
		}
		return false;
	}
	
	public bool Shoot(){
		if( cannon != null ){
			return cannon.Shoot( );
		}
		return false;
	}
	
	public bool ShootBackCannons(  Vector3 pos ){
		if( backCannons == null )
			return false;
		bool result = false;
		// Every back cannon gets a shot attempt. The result is true if any of them fired.
		for( int i=0; i<backCannons.Length; i++ ){
			if( backCannons[i] != null && backCannons[i].ShootBack( pos ) )
				result = true;
		}
		return result;
	}

	
	public Cannon GetBackCannonAimingAtTarget( Hull h ){
		if( backCannons == null || backCannons.Length<1 )
			return null;
		// The target is ignored, and the first back cannon is returned.
		return backCannons[0];
	}
	
	
	public void Smoke(){
		if( smoke != null ){
			smoke.Smoke1();
		}
	}
	
	public bool IsAlive(){
		return !dead;
	}
	
	/// <summary>
	/// The dead flag keeps repeat calls from replaying the effects. The hit explosion inherits the
	/// plane's velocity. If a wreck is set up, the plane is removed at once. Otherwise it keeps
	/// falling through FallDown and shows two more explosions, at 0.9 s and at 1.7 s.
	/// </summary>
	public IEnumerator Dead(){
		if( dead ) yield break;


		FX_Effect fx = null;
		if( explHit != eFX.none ){
			fx = FX_Manager.Get( explHit, transform.position, speed * transform.forward );
			fx.transform.rotation = transform.rotation;
		}
		
		if( smoke != null ){
			smoke.Smoke2();
		}

		dead = true;
		
		if( PlaneDestroyed.SetupWreck(this) ){
			Destroy( gameObject );
		}else{
			yield return new WaitForSeconds( 0.9f );	
			fx = FX_Manager.Get( eFX.planeExplosion, transform.position, speed * transform.forward );
			fx.transform.rotation = transform.rotation;

			yield return new WaitForSeconds( 0.8f );
			fx = FX_Manager.Get( eFX.planeExplosion, transform.position, speed * transform.forward );
			fx.transform.rotation = transform.rotation;
		}
	}


	/// <summary>
	/// Sweeps every control surface through ±33 degrees with a sine wave, with the flaps taking
	/// only the positive half, and spins the rotors. Update runs this before the mission check, so
	/// it also works outside missions.
	/// </summary>
	public void TestBones(){
		float angle = Mathf.Sin(Time.time*2)*33;
		Vector3 orig = Vector3.zero;
		if( steer != null ){
			foreach( Transform trans in steer ){
				if( trans != null ){
					orig = trans.localEulerAngles;
					orig.y = angle;
					trans.localEulerAngles = orig;
				}
			}
		}
		if( steerV != null ){
			foreach( Transform trans in steerV ){
				if( trans != null ){
					orig = trans.localEulerAngles;
					orig.z = angle;
					trans.localEulerAngles = orig;
				}
			}
		}
		if( flapR != null ){
			orig = flapR.localEulerAngles;
			orig.z = Mathf.Abs(angle);
			flapR.localEulerAngles = orig;
			if( flapL != null ){
				orig = flapL.localEulerAngles;
				orig.z =Mathf.Abs(angle);
				flapL.localEulerAngles = orig;
			}
		}
		if( steerR != null ){
			orig = steerR.localEulerAngles;
			orig.z = angle;
			steerR.localEulerAngles = orig;
			if( steerL != null ){
				orig = steerL.localEulerAngles;
				orig.z =-angle;
				steerL.localEulerAngles = orig;
			}
		}
		
		float rpmMultiplier = 600 * Time.deltaTime;		
		if( rotor != null ){
			foreach( Transform trans in rotor ){
				if( trans!= null ) trans.Rotate( 0, 0, rpmMultiplier );
			}
		}
	}

}
