/*
 * Flies a computer-controlled plane by choosing a stick input each frame and passing it through
 * SetJoystick, which eases myJoystick toward the requested value and sends it to the PlaneBody.
 * Update picks one behaviour per frame, in priority order: climb away from ground, finish a timed
 * reload, level flight home or to reload, turn back toward the map centre, dodge another plane,
 * weave after a hit, then bomb or attack the target, otherwise level off. A FindTarget coroutine
 * chooses and refreshes the target in the background through SetTarget. The state field switches
 * AttackTarget, Aim and BombTarget between approaching (0) and pulling away (1). Skill levels set
 * by ApplyPilots start extra helper coroutines.
 */
using UnityEngine;
using System.Collections;

public class AIPilot : MonoBehaviour
{
	float time;
	/// <summary>
	/// Seconds after FlyReload before Update refills the weapons, measured against flyReloadTime.
	/// </summary>
	public static int maxFlyReloadTime = 90;

	public Vector2 myJoystick = Vector2.zero;
	public Hull target;
	float setTargetTime;
	PlaneBody targetPlane;
	public eAI type;

	/// <summary>
	/// Whole-second Time.time stamped by FlyReload; -1 until the first reload.
	/// </summary>
	public int flyReloadTime = -1;
	PlaneBody plane;
	Hull hull;
	public int state=0; //0-culture, 1-fly away
	public bool flyUp = false;
	/// <summary>
	/// Roll input used by Evasive; WasHit sets it opposite to the current stick x.
	/// </summary>
	int evasiveDir = 1;
	/// <summary>
	/// Filled once by InitiateLayerMasks.Awake; groundLayerMask limits the sphere cast in
	/// IsGroundAhead.
	/// </summary>
	public static LayerMask groundLayerMask;
	public static LayerMask hullLayerMask;
	public static LayerMask hullGroundLayerMask;

	BombBay bombBay;
	TorpedoBay torpedoBay;
	RocketBay rocketBay;
	Cannon20mm c20mm;

	bool isPlayerTeam;

	public bool attackPlanes;
	public bool attackVehicles;
	public bool attackStructures;
	public bool flyHome;
	public bool flyReload;
	/// <summary>
	/// Time of the last ground probe; Awake pushes the first probe 0.5 to 2 s ahead so planes
	/// spawned together probe on different frames.
	/// </summary>
	float lastCheckGroundTime;
	int pilotLevel=0;
	int bombardierLevel = 0;
	int gunnerLevel=0;

	float evasiveTime;
	Transform planeToAvoid;
	float avoidTime;
	public int perfectShot;
	public float bombDist;
	/// <summary>
	/// Set by BombTarget so the next CheckBack call skips the map-edge turn once, letting a bombing
	/// run cross the 2000 radius.
	/// </summary>
	bool disableCheckBack=false;
	/// <summary>
	/// Static, so the 30 s radio cooldowns are shared by every AI pilot rather than kept per plane.
	/// </summary>
	static float radioTime1;
	static float radioTime2;
	static float radioTime3;


	/// <summary>
	/// Runs at most once per 30 - 5*bombardierLevel seconds (level 2 gives 20 s) and drops an
	/// invisible bomb on the target 0.6 s later; the target can vanish during that wait, hence the
	/// null check.
	/// </summary>
	public IEnumerator BombardierMagic()
	{
		if (bombardierTime > Time.time)
			yield break;

		bombardierTime = Time.time + 30f - bombardierLevel*5;

		yield return new WaitForSeconds(0.6f);
		if (target == null)
			yield break;

		// Drop second bomb
		Missile m = MissileManager.Get(eMissile.invisibleBomb);
		if (m != null)
		{
			Vector3 pos = target.transform.position;
			pos.y = transform.position.y;

			m.SetupBomb(target.transform.position,transform.rotation, Vector3.zero, hull.party, gameObject, false);
		}

	}



	/// <summary>
	/// Every 10 - gunnerLevel seconds deals 5 damage to an enemy plane picked by HullManager,
	/// skipping the hull PlaneSteering is aiming at.
	/// </summary>
	System.Collections.IEnumerator GunnerIdle()
	{
		while(true)
		{
			yield return new WaitForSeconds((10-gunnerLevel));

			Hull t = HullManager.GetEnemyHullForAI(hull,true,false,false);
			if (t != null && PlaneSteering.aimTarget!=t)
			{
				t.Hit(5);
			}
		}
	}


	/// <summary>
	/// Fighters hunt planes; other types hunt vehicles and, when bombs are loaded, structures, and
	/// raise the hull's flakAdd. The random start time offsets the idle timer.
	/// </summary>
	public void Awake()
	{
		if (plane == null)
			plane = GetComponent<PlaneBody>();

		bombBay = GetComponent<BombBay>();
		torpedoBay = GetComponent<TorpedoBay>();
		rocketBay = GetComponent<RocketBay>();
		c20mm = GetComponent<Cannon20mm>();

		hull = Hull.Get (transform);

		time = Random.Range(0,30);		


		if (type == eAI.fighter)
		{
			attackPlanes = true;
		}
		else
		{
			attackVehicles = true;

			if (bombBay != null && bombBay.HasBombs())
			{
				attackStructures = true;
			}

			hull.flakAdd++;
		}

		StartCoroutine(FindTarget());

		lastCheckGroundTime = Time.time + Random.Range(0.5f,2f);
	}


	public void Start()
	{
		if(Player.IsInBase())
			enabled=false;
	}


	/// <summary>
	/// Clearing the target removes this pilot from the target's attacker list.
	/// </summary>
	void OnDestroy()
	{
		SetTarget(null);
	}


	void OnDisable()
	{
		SetTarget(null);
	}


	/// <summary>
	/// Planes flying home or to reload cannot be taken over; with checkDist the plane must also be
	/// within 4000 units of the world origin.
	/// </summary>
	public bool CanBePlayedByPlayer(bool checkDist)
	{
		if (flyReload || flyHome)
			return false;

		if (checkDist && transform != null)
			return (transform.position.magnitude < 4000);

		return true;
	}

	
	public void SetAce()
	{
		pilotLevel=5;
	}


	/// <summary>
	/// Resets the three levels, then keeps the highest matching skill among the plane's pilots;
	/// fighters use fighterPilot, others bomberPilot. Non-fighters lower flakAdd by pilotLevel/2 in
	/// integer division (level 3 gives 1). Vehicle and structure attacks are switched off
	/// afterwards.
	/// </summary>
	public void ApplyPilots(PlayerPlane pp)
	{
		pilotLevel=0;
		bombardierLevel = 0;
		gunnerLevel=0;

		if (pp == null)
			return;

		int i = pp.pilotsI.Length;
		while (i-->0)
		{
			Pilot p = Player.GetPilot(pp.pilotsI[i]);
			
			if (p == null)
				continue;

			if (type == eAI.fighter)
			{
				pilotLevel = Mathf.Max(pilotLevel, p.skills[(int)ePilotSkill.fighterPilot]);
			}
			else
			{
				pilotLevel = Mathf.Max(pilotLevel, p.skills[(int)ePilotSkill.bomberPilot]);
			}

			bombardierLevel = Mathf.Max(bombardierLevel, p.skills[(int)ePilotSkill.bombardier]);
			gunnerLevel = Mathf.Max(gunnerLevel, p.skills[(int)ePilotSkill.gunner]);
		}

		if (type != eAI.fighter)
		{
			hull.flakAdd -= pilotLevel/2;

			if(gunnerLevel>0)
				StartCoroutine("GunnerIdle");
		}

		attackVehicles=false;
		attackStructures=false;

		if (pilotLevel>0)
			StartCoroutine(PilotMagic());
	}

	
	public void SetPlayerTeam()
	{
		isPlayerTeam=true;
	}


	/// <summary>
	/// A repeat call is ignored, so the timer is not restarted; PlaneSteering is notified before
	/// the flag and time are set.
	/// </summary>
	public void FlyReload()
	{
		if (flyReload)
			return;

		PlaneSteering.instance.OnFlyReload(this);
		flyReload=true;
		flyReloadTime = (int)Time.time;
	}


	/// <summary>
	/// Makes the hull immune and clears all attack flags; FindTarget ends on its next pass.
	/// </summary>
	public void FlyHome()
	{
		hull.immune=true;
		flyHome=true;
		flyReload=false;
		attackPlanes=false;
		attackVehicles=false;
		attackStructures=false;
	}



	/// <summary>
	/// Routes every target change so AddAttacker and RemoveAttacker stay paired; setTargetTime
	/// feeds the 45 s retarget in FindTarget.
	/// </summary>
	protected void SetTarget(Hull h)
	{
		if (target != null)
			target.RemoveAttacker(this);
		
		target=h;

		if(target != null)
		{
			target.AddAttacker(this);
			setTargetTime = Time.time;
		}
	}


	/// <summary>
	/// Ends when the hull dies or flyHome is set; while the player flies this plane it only clears
	/// the target every 3 s. With no target, structures come first, then planes for pure fighters
	/// (diamond radar with a 20mm cannon, triangle without), then GetEnemyHullForAI. balloons stays
	/// -1 until counted, so the count is taken at most once per pass.
	/// </summary>
	public IEnumerator FindTarget()
	{
		yield return new WaitForSeconds(Random.Range(2f,5f));

		while (true)
		{
			if (!hull.IsAlive())
			{
				SetTarget(null);
				yield break;
			}

			if (flyHome)
			{
				SetTarget(null);
				yield break;
			}

			if(PlaneSteering.GetPlane() == plane)
			{
				SetTarget(null);
				yield return new WaitForSeconds(3f);;
			}
			else
			{
				if (target==null)
				{
					int balloons=-1;

					if (attackStructures)
					if (bombBay!=null && bombBay.HasBombs())
					{
						balloons=HullManager.GetEnemyBaloonsCount(hull);
						// Bombers go after structures only once no enemy balloons remain.
						if (balloons<1)
							{
								SetTarget(HullManager.GetEnemyHullForAI (hull,false, false, true));
							}
					}

					if (attackPlanes && !attackVehicles)
					{
						if (c20mm)
						{
							SetTarget(HullManager.GetEnemyPlane (hull,eRadarType.diamond));
						}
						else
						{
							SetTarget(HullManager.GetEnemyPlane (hull,eRadarType.triangle));
						}
					}

					if (target==null)
					{
						bool av = attackVehicles;

						// On own-base missions, bombers leave vehicles alone while enemy balloons
						// exist.
						if (av && type!=eAI.fighter && MissionGenerator.IsOurBaseMission())
						{
							if (balloons<0) 
								balloons=HullManager.GetEnemyBaloonsCount(hull);

							if (balloons>0)
							{
								av = false;
							}
						}

						if(attackPlanes || av)
						{
							SetTarget(HullManager.GetEnemyHullForAI (hull,attackPlanes,av,false));
						}
					}

					if (target!=null)
					{
						targetPlane = target.GetComponent<PlaneBody>();
					}
					else
						targetPlane=null;
				}
				else
				if (Time.time-setTargetTime>45 && attackPlanes && !attackVehicles)
				{
					Hull t=null;

					if (c20mm)
					{
						t=HullManager.GetEnemyPlane (hull,eRadarType.diamond);
					}
					else
					{
						t=HullManager.GetEnemyPlane (hull,eRadarType.triangle);
					}

					if (t!=null)
					{
						SetTarget(t);
					}
				}


				// Three 1 s waits, each followed by a death check, drop a dead target within a
				// second while the search itself repeats about every 3 s.
				yield return new WaitForSeconds(1f);

				if (target!=null && !target.IsAlive())
					SetTarget(null);

				yield return new WaitForSeconds(1f);
				
				if (target!=null && !target.IsAlive())
					SetTarget(null);
				
				yield return new WaitForSeconds(1f);
				
				if (target!=null && !target.IsAlive())
					SetTarget(null);
			}
		}
	}

	
	/// <summary>
	/// When changeDir is large (squared length over 5), the probe direction is rotated by a third
	/// of the turn. The sphere of radius 20 reaches max(200, 2*speed), so speed 150 probes 300
	/// units.
	/// </summary>
	public bool IsGroundAhead ()
	{
		Vector3 dir;

		if (plane.changeDir.sqrMagnitude>5)
		{
			Quaternion q = transform.rotation * Quaternion.Euler(plane.changeDir.x/3f, plane.changeDir.y/3f,0);
			
			dir = q * Vector3.forward;
		}
		else
			dir = transform.forward;

		RaycastHit info = new RaycastHit();
		return (Physics.SphereCast(transform.position, 20, dir, out info, Mathf.Max(200,plane.speed*2), groundLayerMask));
	}


	/// <summary>
	/// Probes more often the harder the plane turns: |changeDir| over 30 gives 0.3 s, over 20 gives
	/// 0.5 s, over 10 gives 0.7 s, else 1 s; while climbing it is always 1 s. flyUp is set when
	/// ground is ahead or height is under 30.
	/// </summary>
	void StepCheckGround ()
	{
		float dt = 1;
		
		float csqr = plane.changeDir.sqrMagnitude;

		if (flyUp)
		{
			dt = 1;
		}
		else
		{
			if (csqr>30*30)
				dt = 0.3f;
			else
				if (csqr>20*20)
				dt = 0.5f;
			else
				if (csqr>10*10)
				dt = 0.7f;
			else
				dt = 1;
		}
		
		if (lastCheckGroundTime+dt > Time.time)
		{
			return;
		}
		
		lastCheckGroundTime=Time.time;
		
		if (IsGroundAhead () || plane.GetH()<30)
		{
			flyUp=true;
		}
		else
		{
			flyUp=false;
		}
	}


	/// <summary>
	/// A friendly plane not flown by the player with damage over 0.7 heads home. An evasive window
	/// with more than 1 s left is not restarted. Bombers add Random.Range(3,5) seconds, an integer
	/// range giving 3 or 4.
	/// </summary>
	public void WasHit()
	{
		if(hull.party==eParty.friend &&
		   PlaneSteering.GetPlane() != plane &&
		   hull.GetDamage()>0.7f)
		{
			Radio.Message(eRadio.autoFlyingHome);

			FlyHome();
		}

		if (evasiveTime > Time.time+1f)
			return;

		evasiveTime = Time.time + Random.Range (1.8f,2.7f);

		if (myJoystick.x>0)
		{
			evasiveDir = -1;
		}
		else
		{
			evasiveDir = 1;
		}

		if (type == eAI.bomber)
		{
			evasiveTime+= Random.Range (3,5);
			evasiveDir = (int)(evasiveDir*0.5f);
		}
		else
		{
			myJoystick.x *=-0.8f;
		}
	}


	public bool HasMaxBombs()
	{
		return bombBay!=null && bombBay.HasMaxBombs();
	}


	/// <summary>
	/// True when any mounted weapon reports it needs a reload.
	/// </summary>
	public bool CanReload()
	{
		if (torpedoBay!=null && torpedoBay.NeedReload())
			return true;
		
		if (rocketBay!=null && rocketBay.NeedReload())
			return true;
		
		if (bombBay!=null && bombBay.NeedReload())
			return true;
		
		if (c20mm!=null && c20mm.NeedReload())
			return true;

		return false;
	}


	public void Update()
	{
		// Placed before the early returns, so flyUp stays current even while the player flies this
		// plane.
		StepCheckGround();

		if (plane==null || hull == null || !hull.IsAlive())
			return;

		if(PlaneSteering.GetPlane() == plane)
			return;

		if (flyUp)
		{
			FlyUp();
			return;
		}

		// After the reload delay, turns toward a point 500 above the origin and refills every
		// weapon; with flyReload cleared, the rest of Update runs this frame.
		if (flyReload && Time.time-flyReloadTime>maxFlyReloadTime)
		{
			flyReload=false;

			transform.LookAt(new Vector3(0,500,0));
			
			if (torpedoBay!=null)
				torpedoBay.Reload();

			if (rocketBay!=null)
				rocketBay.Reload();

			if (bombBay!=null)
				bombBay.Reload();

			if (torpedoBay!=null)
				torpedoBay.Fill();

			if (rocketBay!=null)
				rocketBay.FillRockets();

			if (c20mm!=null)
				c20mm.Reload();
		}

		if (flyHome || flyReload)
		{
			// Stick y is the negative pitch divided by 25, nudging the nose back toward level
			// while rolling nothing.
			SetJoystick(new Vector2(0,-plane.GetPitch()/25f));
			return;
		}

		if (CheckBack())
			return;

		if (avoidTime>Time.time)
		{
			AvoidPlane();
			return;
		}
		
		if(evasiveTime > Time.time)
		{
			Evasive();
			return;
		}

		if (target!=null)
		{
			if (target.IsBuilding())
			{
				if (bombBay!=null && bombBay.HasBombs())
				{
					BombTarget();
					return;
				}
				
				if (rocketBay!=null && rocketBay.HasRocket())
				{
					AttackTarget();
					return;
				}

				// A building with no bombs or rockets left is dropped, and structures are given up
				// for good.
				attackStructures=false;
				SetTarget(null);
			}
			else
			{
				if (bombBay!=null && bombBay.HasBombs() && target.IsShip())
				{
					BombTarget();
					return;
				}

				AttackTarget();
				return;
			}
		}

		// The idle timer wraps to 0 after 60 s.
		time += Time.deltaTime;
		
		if (time>60)
		{
			time=0;
		}
		
		Vector2 j=Vector2.zero;
		j.y = -plane.GetPitch()/15f;
		
		SetJoystick (j*0.3f);
	}


	/// <summary>
	/// Each axis may move at most 1 per call, then is scaled by deltaTime and a rate: 5 while
	/// climbing (sent as player input), 2 while evading or avoiding, 1 otherwise. At 60 fps the
	/// normal rate moves the stick about 0.017 per frame.
	/// </summary>
	public void SetJoystick(Vector2 j)
	{
		Vector2 dj = j-myJoystick;
		if (dj.x > 1)
			dj.x = 1;
		else if (dj.x < -1)
			dj.x = -1;
		
		if (dj.y > 1)
			dj.y = 1;
		else if (dj.y < -1)
			dj.y = -1;

		if (flyUp)
		{
			myJoystick += dj*Time.deltaTime*5;
			plane.SetJoystickPlayer(myJoystick);
		}
		else
		if (evasiveTime>Time.time || avoidTime>Time.time)
		{
			myJoystick += dj*Time.deltaTime*2;
			plane.SetJoystick(myJoystick);
		}
		else
		{
			myJoystick += dj*Time.deltaTime;
			plane.SetJoystick(myJoystick);
		}
	}


	/// <summary>
	/// Beyond 2000 units from the origin (including height), unless the nose already points back
	/// within about 26 degrees (dot at least 0.9), the plane banks 0.7 to one side, throttles to
	/// 0.7 and drops its target. Returning true stops Update for this frame.
	/// </summary>
	public bool CheckBack()
	{
		if (flyHome)
			return false;

		if (disableCheckBack)
		{
			disableCheckBack=false;
			return false;
		}

		Vector3 dir = transform.position;
		dir.y =0;

		float d = dir.magnitude;
		if (d > 2000)
		{
			dir/=d;
		
			float p = Vector3.Dot(transform.forward,-dir);
			if ( p<0.9f)
			{
				float p2 = Vector3.Dot(transform.right,dir);

				SetJoystick(new Vector2(p2>0?0.7f:-0.7f,-plane.GetPitch()/25f));
				plane.SetTrottle(0.7f);

				SetTarget(null);

				return true;
			}	
		}

		return false;
	}

	/// <summary>
	/// Reached through SendMessage from an enemy's PilotMagic; opens a 2.5 s avoidance window.
	/// </summary>
	public void AvoidThisPlane(Transform t)
	{
		planeToAvoid = t;
		avoidTime = Time.time+2.5f;
	}


	/// <summary>
	/// Rolls by five times the sideways component of the direction to the other plane, then lets
	/// SetJoystick limit the rate; a destroyed plane ends the window.
	/// </summary>
	public void AvoidPlane ()
	{
		if (planeToAvoid == null)
		{
			avoidTime=0;
			return;
		}

		Vector3 dir = planeToAvoid.position-transform.position;
		
		float d = dir.magnitude;
		dir/=d;

		SetJoystick(new Vector2(Vector3.Dot(dir,transform.right)*5f,-plane.GetPitch()/25f));
	}

	public void Evasive()
	{
		SetJoystick(new Vector2(evasiveDir,-plane.GetPitch()/25f));
	}


	/// <summary>
	/// Full stick y and throttle 0.4 while flyUp is set.
	/// </summary>
	public void FlyUp()
	{
		SetJoystick(new Vector2(0,-1));
		plane.SetTrottle(0.4f);
	}


	public void Shoot(Vector3 aimPos)
	{
		plane.Shoot(aimPos);
		plane.SetTrottle(0.8f);
	}

	
	/// <summary>
	/// Pilots above level 1 use Aim while approaching. Guns fire within 450 units and about 16
	/// degrees (dot over 0.96). A target behind triggers a hard turn. Inside clamp(200 - target
	/// height, 50, 200), for example 80 for a target at height 120, the plane pulls away unless
	/// chasing a plane flying the same way (dot at least 0.8). Pulling away mirrors x and damps y
	/// to 0.1 until 800 units out.
	/// </summary>
	public void AttackTarget()
	{
		if (state == 0 && pilotLevel > 1)
		{
			Aim();
			return;
		}

		Vector3 dir = target.transform.position-transform.position;
		
		float d = dir.magnitude;
		dir/=d;
		
		float p = Vector3.Dot(dir,transform.forward);

		if (p>0.96f && d<450)
			Shoot(new Vector3(0,-150,0));

		if (state == 0 && p<-0.7f)
		{
			SetJoystick(new Vector2(-Mathf.Sign(Vector3.Dot(dir,transform.right)),-plane.GetPitch()/45f));

			return;
		}
		
		Vector2 j=Vector2.zero;
		
		j.x = -Vector3.Dot(dir,transform.right);
		j.y = -Vector3.Dot(dir,transform.up);

		if (state == 0)
		{
			if (d < Mathf.Clamp(200-target.transform.position.y,50,200))
			{
				if (target.type!=eHull.plane || Vector3.Dot(target.transform.forward,transform.forward)<0.8f)
				{
					state = 1;
					return;
				}
			}
		}
		else
		if (state == 1)
		{
			j.x *= -1;
			j.y *= -0.1f;
			
			if (d > 800)
			{
				state = 0;
			}
		}

		SetJoystick (j*0.8f);
	}


	/// <summary>
	/// Every 5 s, a target plane within 600 units is told to avoid this plane, through its own
	/// AvoidThisPlane if it has one.
	/// </summary>
	public System.Collections.IEnumerator PilotMagic()
	{
		while (true)
		{
			yield return new WaitForSeconds(5);
			
			if (target!=null && target.type==eHull.plane && Vector3.SqrMagnitude(target.transform.position-transform.position)<600*600)
			{
				target.gameObject.SendMessage("AvoidThisPlane", transform, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Leads plane targets by forward*speed*d/1300; at d 650 and speed 100 that is 50 units ahead.
	/// Steering uses that lead, then the aim point gets ±(5-pilotLevel)*10 sideways scatter. It
	/// fires within about 23 degrees and 600 units, adding rockets on buildings or ships and the
	/// cannon when loaded. Throttle drops to 0.7 when off by over 45 degrees and rises to 1.6 when
	/// aligned and over 400 away.
	/// </summary>
	public void Aim()
	{
		Vector3 dir = target.transform.position-transform.position;

		float d = dir.magnitude;

		if (d < Mathf.Clamp(200-target.transform.position.y,50,200))
		{
			state = 1;
			return;
		}

		Vector3 p = target.transform.position;

		if (targetPlane!=null)
		{
			p+=target.transform.forward*(d/1300)*targetPlane.speed;
			
			dir = (p-transform.position).normalized;

			int br=(5-pilotLevel)*10;
			p+=target.transform.right*Random.Range(-br,br);
		}
		else
		{
			dir/=d;
		}

		float dot = Vector3.Dot(dir,transform.forward);
		
		if (dot>0.92f && d<600)
		{
			if (target.IsBuilding() || target.IsShip())
			{
				if (rocketBay!=null)
					rocketBay.LaunchRocketAI(p);
			}

			if (c20mm!=null && c20mm.HasAmmo())
			{
				c20mm.Shoot(p);
			}
			
			Shoot (p);
		}
		else
		if (dot<0.7f)
		{
			plane.SetTrottle(0.7f);
		}
		else
		if(dot>0.8f && d>400)
		{
			plane.SetTrottle(1.6f);
		}

		Vector2 j = Vector2.zero;
		j.x = -Vector3.Dot(dir,transform.right);
		j.y = -Vector3.Dot(dir,transform.up);
		
		SetJoystick(j);
	}

	public float bombardierTime;

	/// <summary>
	/// Uses horizontal distance only. bombDist = speed*sqrt(2h/98); with h 490 and speed 100 it is
	/// about 316, so bombs drop between 196 and 336 units out once inside 500. Under half bombDist
	/// it turns away at throttle 1.5 and starts a new run beyond 3000.
	/// </summary>
	public void BombTarget()
	{
		disableCheckBack=true;

		Vector3 dir = target.transform.position-transform.position;
		dir.y = 0;
		
		float d = dir.magnitude;
		dir/=d;
		
		if (Vector3.Dot(dir,transform.forward)<0.7f)
		{
			plane.SetTrottle(0.6f);
		}
		
		if (state == 0 && Vector3.Dot(dir,transform.forward)<-0.7f)
		{
			SetJoystick(new Vector2(-Mathf.Sign(Vector3.Dot(dir,transform.right)),-plane.GetPitch()/45f));

			return;
		}

		Vector2 j=Vector2.zero;
		
		j.x = -Vector3.Dot(dir,transform.right);
		j.y = -plane.GetPitch()/15f;

		if (state == 0)
		{
			if (d < 500)
			{
				float h = plane.transform.position.y - target.transform.position.y;
				bombDist = plane.speed * Mathf.Sqrt(2f*h/98f);
				
				if (d < bombDist+20 && d > bombDist-120)
				{
					if(radioTime1<Time.time && hull.party==eParty.friend)
					{
						Radio.Message(eRadio.bombsAway);
						radioTime1=Time.time+30;
					}
					
					bombBay.DropBomb();
					
					plane.SetTrottle(0.7f);

					if (bombardierLevel>0)
						StartCoroutine(BombardierMagic());
				}
				
				if (d < bombDist/2)
				{
					if(radioTime2<Time.time && hull.party==eParty.friend)
					{
						Radio.Message(eRadio.bomberMoveAway);
						radioTime2=Time.time+30;
					}
					
					state=1;
					return;
				}
			}
		}
		else
		if (state == 1)
		{
			j.x *= -1;
			
			plane.SetTrottle(1.5f);
			
			if (d > 3000)
			{
				state = 0;

				if(radioTime3<Time.time && hull.party==eParty.friend)
				{
					Radio.Message(eRadio.startBombingRun);
					radioTime3=Time.time+30;
				}
			}
		}
		
		SetJoystick (j);
	}
}
