/*
 * Holds a plane's rockets, shows dummies on the slot transforms and fires pooled rockets toward a
 * point. LaunchRocket and LaunchRocketAI share LaunchRocketP and differ only in the cooldown
 * multiplier, 0.2 s against 1 s. The rockets count can be set from outside, for example by
 * BombBay.LoadBombs, and becomes the reload amount only when FillRockets runs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Запуск ракет
/// </summary>
public class RocketBay : MonoBehaviour 
{
	public eMissile rocketType=eMissile.rocket;
	public Transform[] slots;
	public int rockets=5;
	
	private static float delay=0.2f;
	
	private GameObject[]
		dummies;
	private float time;
	private PlaneBody plane;
	private Hull hull;
	private int maxRockets;
	
	
	/// <summary>
	/// Waits three frames before placing the dummies.
	/// </summary>
	public IEnumerator  Start (){
		yield return null;
		yield return null;
		yield return null;
		FillRockets();
	}

	public void  Reload (){
		rockets = maxRockets;
	}

	public bool  NeedReload (){
		return (rockets == 0 && maxRockets > 0);
	}

	public void  FillRockets (){
		// Applies the same first-mission rule as the other bays: no rockets until a mission is
		// finished.
		if (Mission.on && Player.finishedMissions<1){
			rockets=0;
		}
		maxRockets=rockets;

		if (dummies != null){
			foreach(GameObject g in dummies) {
				if (g != null) {
					Destroy(g);
				}
			}
		}
		dummies = new GameObject[slots.Length];
		GameObject d = MissileManager.GetDummy(rocketType);
		if (d == null) {
			return;
		}
		// Dummies are packed by count, and null slots are skipped: with slots A, null, B and 2
		// rockets, dummies[0] hangs on A and dummies[1] on B.
		int i=0;
		foreach(Transform t in slots){
			if (t != null && i<rockets){
				dummies[i] = GameObject.Instantiate(d, t.position, t.rotation) as GameObject;
				dummies[i].transform.parent = t;
				i++;
			}
		}
	}

	public bool  HasRocket (){
		return rockets>0;
	}

	/// <summary>
	/// Запускает ракету, если это возможно
	/// </summary>
	public bool  LaunchRocket ( Vector3 targetPos  ){
		return LaunchRocketP(targetPos, 1);
	}
	
	/// <summary>
	/// Запускает ракету, если это возможно
	/// Вариант для ии плоскости
	/// </summary>
	public bool  LaunchRocketAI ( Vector3 targetPos  ){
		return LaunchRocketP(targetPos, 5);
	}
	
	private bool  LaunchRocketP ( Vector3 targetPos, float delayMul  ){
		if (hull == null) {
			hull=Hull.Get(this.transform); 
		}
		if (plane == null) {
			plane = GetComponent<PlaneBody>();
		}
		if (plane == null || rockets < 1 || time > Time.time) return false;
		
		Missile m= MissileManager.Get(rocketType);
		if(m!=null){
			time=Time.time+delay*delayMul;
			rockets--;
			Transform t= null;
			// After the decrement, rockets indexes the last dummy filled, so rockets leave in
			// reverse order from that dummy's slot; if there is no dummy, slot rockets mod slot
			// count is used, then the plane itself.
			if (dummies != null && rockets<dummies.Length && dummies[rockets] != null) {
				t=dummies[rockets].transform.parent;
				Destroy(dummies[rockets]);
			} else if (slots != null && slots.Length > 0 && slots[rockets % slots.Length] != null){ 
				t=slots[rockets % slots.Length];
			} else {
				t=transform;
			}
			
			Quaternion q=Quaternion.identity;
			// A targetPos.y of -10 or lower means there is no aim point, and the slot's rotation
			// is used.
			if(targetPos.y>-10)
				q=Quaternion.LookRotation(targetPos-t.position, t.up);
				else q=t.rotation;
			
			m.Setup(t.position, q, Vector3.zero, hull.party);
			m.Hide();
			m.gameObject.SetActive(true);
			SoundManager.Play(eSoundFX.rocket_launch, m.gameObject);
			if (plane == PlaneSteering.GetPlane()) 
				Radio.MessageIfFree( eRadio.rocketDropped );
			
			return true;
		}
		return false;
	}
}
