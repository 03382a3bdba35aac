/*
 * Holds a plane's torpedoes, hangs a dummy under each filled slot and drops them one at a time.
 * Fill records the current count as the reload amount and rebuilds the dummies; BombBay.LoadBombs
 * sets torpedos and calls Fill. DropTorpedo keeps a delay-second cooldown, launches from a slot,
 * and for the player's plane makes the camera follow the torpedo.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Запуск торпед
/// </summary>
public class TorpedoBay : MonoBehaviour 
{
	public eMissile rocketType=eMissile.torpedo;
	public Transform[] slots;
	public int torpedos=1;
	public float delay=1f;
	
	private float time;
	private PlaneBody plane;
	private Hull hull;
	
	private GameObject[]
		dummies;
	private int maxTorp;
	


	public IEnumerator  Start (){
		yield return null;
		yield return null;
		Fill();
		
	}

	// дозаправляем
	public void  Reload (){
		torpedos = maxTorp;
	}

	public bool  NeedReload (){
		return (torpedos == 0 && maxTorp > 0);
	}

	public void  Fill (){
		// Reload later restores this count, so it reflects the last Fill.
		maxTorp=torpedos;

		if (dummies != null){
			foreach(GameObject g in dummies) {
				if (g != null) {
					Destroy(g);
				}
			}
		}
		dummies = new GameObject[slots.Length];
		GameObject d = MissileManager.GetDummy(rocketType);
		// The old dummies are already destroyed and the array replaced, so returning here leaves
		// no dummies.
		if (d == null || torpedos < 0) {
			return;
		}
		int i=0;
		foreach(Transform t in slots){
			if (t != null && i<torpedos){
				t.gameObject.SetActive(true);
				// The dummy hangs 0.5 units below the slot in world space.
				dummies[i] = GameObject.Instantiate(d, t.position-new Vector3(0,0.5f,0), t.rotation) as GameObject;
					dummies[i].transform.parent = t;
					i++;
				}
		}
	}

	public bool  HasTorpedo (){
		return torpedos>0;
	}

	// сброс торпед, если есть
	public bool  DropTorpedo (){
		if (hull == null) {
			hull=Hull.Get(this.transform); 
		}
		if (plane == null) {
			plane = GetComponent<PlaneBody>();
		}
		if (plane == null || torpedos < 1 || time > Time.time) return false;
		
		Missile m= MissileManager.Get(rocketType);
		if(m!=null){
			time=Time.time+delay;
			
			torpedos--;
			Transform t= null;
			// Dropping disables the whole slot object, which also hides its dummy child; Fill
			// enables it again for the torpedo it hangs there.
			if (slots != null && torpedos<slots.Length && slots[torpedos] != null) {
				t=slots[torpedos];
				slots[torpedos].gameObject.SetActive(false);
			} else if (slots != null && slots.Length > 0 && slots[torpedos % slots.Length] != null){
				t=slots[torpedos % slots.Length];
				
			} else {
				t=transform;
			}
			// The torpedo starts with the plane's speed along the slot's forward direction.
			m.SetupTorpedo (t.position, t.rotation, t.forward*plane.speed, hull.party, gameObject);
			
			SoundManager.Play(eSoundFX.bomb_spawn, m.gameObject);
			if (plane == PlaneSteering.GetPlane()) {
				// Only for the player's own plane does the camera switch to follow the torpedo.
				PlaneCamera.SetMissile(m);
				Radio.Message(eRadio.torpedoDropped);
			}
			return true;
		}
		return false;
	}
}
