/*
 * Fires cannon shells from a barrel transform, with a fixed 0.25 s between shots, an ammo count
 * and an optional homing target. Shoot checks the cooldown, ammo and camera distance, and
 * SingleShoot then shows the barrel object for 0.08 s while it spawns a pooled missile. Reload
 * restores the ammo captured in Awake.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Стрельба снарядами
/// </summary>
public class Cannon20mm : MonoBehaviour 
{
	public eMissile missileType;
	public Transform barrel;
	
	private float time;
	public int ammo=500;
	public int barrelsCount=2;
	public int caliber=20;
	private float shootDelay=0.25f; // задержка от одного выстрела до следующего	
	
	private Hull hull;
	private Transform target;
	private int maxAmmo;
			
	public void  Awake (){
		maxAmmo=ammo;

		hull=Hull.Get(transform);
		if(barrel!=null){
			barrel.gameObject.SetActive(false);
		} else Debug.LogError("no barrelin 20mm cannon");

		// The first shot is possible only shootDelay after Awake.
		time=Time.time+shootDelay;
		if(barrel!=null) barrel.gameObject.AddComponent<BarrelFireRotator>();
		// Before the player finishes any mission the cannon starts empty, and maxAmmo is taken
		// after this, so Reload also gives zero.
		if(Player.finishedMissions<1){
			ammo=0;
		}
		maxAmmo=ammo;
	}

	public void  Reload (){
		ammo = maxAmmo;
	}

	public bool  NeedReload (){
		return (ammo == 0 && maxAmmo > 0);
	}

	public void  OnEnable (){
        if(barrel!=null){
            barrel.gameObject.SetActive(false);
        }
	}

	public void  ParentBarrel ( Transform t  ){
        if(barrel!=null){
		    barrel.parent=t;
        }
	}

	public bool  HasAmmo (){
		return ammo>0;
	}

	public void  SetTarget ( Transform t  ){
		target=t;
	}

	public bool Shoot(){
		// The default y of -100 is at or below the -10 threshold in SingleShoot, so the shell
		// follows the barrel's own rotation.
		return Shoot(new Vector3(0, -100, 0));
	}
			
	public bool  Shoot ( Vector3 vTarget  ){
		
		if (time>Time.time || ammo<1) return false;
		time=Time.time+shootDelay;
		// The cooldown is already restarted here, so a shot more than 1500 units from the camera
		// returns false and spends no ammo but still waits shootDelay.
		if (Vector3.SqrMagnitude (PlaneCamera.t.position-this.transform.position)>1500f*1500f) return false;
		PlaneBody p=PlaneSteering.GetPlane();
		if(p!=null && transform==p.transform){
			PlaneCamera.Shake(4);
		}
		ammo--;
		StartCoroutine(SingleShoot(vTarget));
		// StartCoroutine runs SingleShoot up to its first yield at once, so the target is read
		// before it is cleared here; a SetTarget call applies to one shot.
		target=null;
		return true;
	}

	public IEnumerator  SingleShoot ( Vector3 vTarget  ){
			
		barrel.gameObject.SetActive(true);

		Missile m= MissileManager.Get(missileType);
		if(m!=null){
			Transform t=barrel;
			Quaternion q;
			if(vTarget.y>-10)
				q=Quaternion.LookRotation(vTarget-t.position, t.up);
				else q=t.rotation;
			
			// The shell spawns 5 units ahead of the barrel and inherits no velocity.
			m.Setup(t.position+t.forward*5, q, Vector3.zero, hull.party);

			if (target!=null){
				m.SetTarget(target);
			}
			SoundManager.Play(eSoundFX.cannon20mm, m.gameObject);
		}

		yield return new WaitForSeconds(0.08f);
		
		barrel.gameObject.SetActive(false);
	}
}
