/*
 * At start, makes sure the player has a usable plane. If no undamaged plane exists, it finishes
 * repairs on a damaged default plane or, failing that, on the first damaged plane, and stops if
 * there is none. Then, for each pilot slot type of the chosen plane, it heals a wounded pilot who
 * has that skill.
 */
using UnityEngine;

public class FixDeadlock : MonoBehaviour {
	public FixDeadlock() {
		
	}
	void Start () {
		PlayerPlane pp = GetPlane(false);
		if(pp == null) {
			
			pp = GetDefaultDamagedPlane(false);
			if(pp == null) {
				pp = GetPlane(true); 
			}
			if(pp == null)	return;
			pp.FinishRepair();
			Debug.Log("Plane fixed "+pp.GetName());
		}
		ePilotSkill []sk = pp.GetPilotTypes();
		for(int i=0;i<sk.Length;i++) {
			// b lets only the first matching wounded pilot be healed for each slot type.
			bool b = true;
			foreach(Pilot p in Player.pilots) {
				if(b && p!=null&&p.IsWounded() && p.GetSkill((int)sk[i])>0) {
					p.Heal();
					b=false;
				}
			}
		}
	}
	PlayerPlane GetDefaultDamagedPlane(bool damaged) {
		foreach(PlayerPlane pp in Player.planes) {
			if(pp!=null && pp.isDefaultPlane && pp.IsDamaged()){
				return pp;
			}
		}
		return null;
	}
	PlayerPlane GetPlane(bool damaged) {
		foreach(PlayerPlane pp in Player.planes) {
			if(pp != null) {
				if(pp.IsDamaged() && damaged) {
					return pp;
				}
				if(!pp.IsDamaged() && !damaged) {
					return pp;
				}
			}
		}
		return null;
	}
}
