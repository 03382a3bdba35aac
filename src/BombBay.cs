/*
 * Manages a plane's bomb load: choosing a loadout sets the bomb type and count, passes its rocket
 * count to a RocketBay and its torpedoes to a TorpedoBay on the same object, and FillBombs hangs
 * dummy models on the slot transforms to show what is carried. DropBomb spends one bomb per call,
 * no more often than every delay seconds, removes one dummy and launches a pooled missile from the
 * plane with the plane's forward speed. Start waits two frames before filling, and Reload replays
 * the last loadout that LoadBombs accepted.
 */
using UnityEngine;
using System.Collections;

public class BombBay : MonoBehaviour 
{
	public bool diveBomber=false;
	public static eMissile[] bType = new eMissile[]{eMissile.bombSmall, eMissile.bombMed, eMissile.bombBig, eMissile.bombHuge, eMissile.torpedo};
	public eMissile bombType=eMissile.bombMed;
	public int bombs=5;
	public float delay=1f;
	
	public Transform[] slots;

	// раскладки
	public Loadout[] loadout;
	public int kg=500;
	/// <summary>
	/// Stays -1 until LoadBombs accepts an id, so Reload before that does nothing, because
	/// LoadBombs rejects negative ids.
	/// </summary>
	int loadoutID=-1;

	private GameObject[] dummies;
	private float time;
	private PlaneBody plane;
	private Hull hull;
	/// <summary>
	/// Zero until LoadBombs runs; NeedReload and HasMaxBombs depend on it.
	/// </summary>
	private int maxBombs;

	public IEnumerator  Start (){
		yield return null;
		yield return null;
		FillBombs();
	}

	// дозаправляем
	public void  Reload (){
		LoadBombs(loadoutID);
	}

	public bool  NeedReload (){
		return (bombs == 0 && maxBombs > 0);
	}

	public bool HasMaxBombs (){
		return maxBombs > 0;
	}

	public void LoadBombs (int id){
		// An out-of-range or empty id returns before any state changes.
		if (id < 0 || id >= loadout.Length || loadout[id] == null){
			return;
		}
		loadoutID = id;
		TorpedoBay tb = GetComponent<TorpedoBay>();
		RocketBay rb = GetComponent<RocketBay>();

		// Every loadout's hook object is hidden first, so only the selected one ends up visible.
		for(int i=0; i < loadout.Length; i++){
			if (loadout[i] != null && loadout[i].hookObject != null){
				loadout[i].hookObject.SetActive (false);
			}
		}
		if (loadout[id].hookObject != null) { 
			loadout[id].hookObject.SetActive (true);
		}
		bombType = loadout[id].bombType;
		if (rb != null){
			rb.rockets = loadout[id].rockets;
		}
		bombs = loadout[id].bombs;

		// In a mission before the player has finished any mission, the plane carries no bombs.
		if (Mission.on && Player.finishedMissions < 1){
			bombs = 0;
		}

		// A torpedo loadout moves its count to the TorpedoBay and leaves zero bombs here, so
		// maxBombs becomes zero and NeedReload stays false; any other loadout empties the torpedo
		// bay.
		if (bombType == eMissile.torpedo){
			if (tb != null){
				tb.torpedos = bombs;
				tb.Fill();
			} else {
				Debug.LogError ("Bomb loudout has torpedos but there is no torpedo bay on the plane");
			}
			bombs = 0;
		} else if (tb != null){
			tb.torpedos = 0;
			tb.Fill();
		}

		maxBombs = bombs;
		FillBombs();
	}

	public void  FillBombs ()
	{
		if (dummies != null){
			foreach(GameObject g in dummies) {
				if (g != null) {
					Destroy(g);
				}
			}
			dummies = null;
		}
		if (slots == null || slots.Length == 0) {
			return;
		}
		GameObject d = MissileManager.GetDummy(bombType);
		if (d == null) {
			return;
		}
		dummies = new GameObject[slots.Length];
		int i = 0;
		// With two or more bombs, slot 0 stays empty: 3 bombs and 5 slots fill slots 1 to 3, while
		// a single bomb goes into slot 0.
		if (bombs > 1) {
			i = 1;
		} // для подвешанных бомб -- нижний слот не используется

		for (int s = i; s<slots.Length && s<bombs+i; s++){
			if (slots[s] != null){
				dummies[s] = GameObject.Instantiate(d, slots[s].position, slots[s].rotation) as GameObject;
				dummies[s].transform.parent = slots[s];
				// Reapplies the prefab's own local offset, now relative to the slot.
				dummies[s].transform.localPosition = d.transform.localPosition;
			}
		}
	}

	public bool  HasBombs (){
		return bombs>0;
	}

	// сброс бомб, если есть
	public bool DropBomb (){
		return DropBomb(false);
	}

	/// <summary>
	/// Drops the bomb, if possible.
	/// </summary>
	public bool DropBomb ( bool diveMode  ){
		if (hull == null) {
			hull = Hull.Get(transform); 
		}
		if (plane == null) {
			plane = GetComponent<PlaneBody>();
		}
		// time holds the earliest moment the next drop is allowed.
		if (plane == null || bombs < 1 || time > Time.time) return false;
		
		Missile m= MissileManager.Get(bombType);
		if(m!=null){
			time=Time.time+delay;
			
			bombs--;
			
			Transform t= transform;
			// Removes the first dummy still present, scanning from slot 0.
			if (dummies != null && bombs<dummies.Length) {
				foreach(GameObject g in dummies) {
					if (g != null) {
						Destroy(g);
						break;
					}
				}
			}
			// The bomb starts with the plane's speed along the plane's forward direction.
			m.SetupBomb(t.position, t.rotation, transform.forward*plane.speed, hull.party, gameObject, diveMode);

			SoundManager.Play(eSoundFX.bomb_spawn, m.gameObject);

			if (plane == PlaneSteering.GetPlane()) 
				Radio.Message( eRadio.bombDropped );

			return true;
		}
		return false;
	}
}
