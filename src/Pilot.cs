/*
 * Serializable pilot record. It holds a random textureID that picks the name and face parts, a
 * state that Hurt sets to hurtState and Init and Heal reset to 0, and four skill levels. Hurt
 * remembers the plane and seat the pilot occupied so that Heal can put the pilot back if that seat
 * is still empty. GetSaveString and LoadFromString round-trip these fields as a pipe-separated
 * string. The name, texture and material accessors first initialise a pilot with no skills array
 * as a fighter pilot.
 */
using System;
using UnityEngine;

[Serializable]
public class Pilot {
	/// <summary>
	/// This value doubles as the ePilotState that GetState returns for a wounded pilot.
	/// </summary>
	const int hurtState = 2;
	
	public int textureID=0;
	int state=0;
	public int []skills = null;
	
	int planeBeforeHurtIdx = -1;
	int pilotBeforeHurtIdx = -1;
	
	Texture2D texture;
	Material material;
	
	public void Init (ePilotSkill s) {
		// 0 to 999999; GetMaterial picks face parts from separate decimal digits of this number.
		textureID = UnityEngine.Random.Range(0, 1000000);
		state = 0;
		int l= 4;
		skills = new int[l];
		while(l-->0)	skills[l] = 0;
		// Only the starting skill gets level 1; s must cast to 0 to 3 to index the four-slot
		// array.
		skills[(int)s] = 1;
	}
	public void Heal () {
		state = 0;
		// The pilot is reseated only if the remembered plane index is still valid, the seat index
		// fits that plane, and the seat is empty; otherwise the pilot simply becomes ready.
		if(planeBeforeHurtIdx>=0 && planeBeforeHurtIdx < Player.GetPlanesCount()) {
			PlayerPlane pp = Player.GetPlayerPlane(planeBeforeHurtIdx);
			if(pp!=null && pilotBeforeHurtIdx>=0 && pilotBeforeHurtIdx < pp.GetPilotTypes().Length && pp.GetPilotAtIndex(pilotBeforeHurtIdx) < 0) {
				pp.SetPilot(pilotBeforeHurtIdx, Player.GetPilotIndex(this));
			}
		}
		planeBeforeHurtIdx = -1;
	}
	public void Hurt () {
		// A pilot who is not in any plane stores -1 for both indices, so Heal skips reseating.
		PlayerPlane pp = Player.GetPlayerPlaneWithPilot(this);
		if(pp!=null) {
			planeBeforeHurtIdx = Player.GetPlaneIndex(pp);
			pilotBeforeHurtIdx = pp.GetPilotIndex(Player.GetPilotIndex(this));
		} else {
			planeBeforeHurtIdx = pilotBeforeHurtIdx = -1;
		}
		state = hurtState;
	}
	public bool IsWounded ()	{return state == hurtState;}
	/// <summary>
	/// Being wounded takes priority over sitting in a plane.
	/// </summary>
	public ePilotState GetState () {
		if(state == hurtState) return (ePilotState)state;
		if(Player.GetPlayerPlaneWithPilot(this)!=null) return ePilotState.inPlane;
		return ePilotState.ready;
	}
	public int RecruitPrice () {
		// For example, skills {1,0,0,0} cost 25, and {2,1,0,0} cost 2*25+30 = 80.
		return skills[0]*25+skills[1]*30+skills[2]*15+skills[3]*20;
	} 
	public void AddSkill(int i) {
		// Skill levels stop at 5.
		if(skills[i]<5) skills[i]++;
	}
	public int GetSkill (int i) {return skills[i];}
	public string GetName () {
		if(skills == null) {
			Init(ePilotSkill.fighterPilot);
		}
		// The rank is the highest skill level; for example, {0,3,1,0} gives tRank_3.
		int r=0;
		int l= 4;
		while(l-->0) r=Mathf.Max(r, skills[l]);
		return Trl.Get("tRank_"+r)+" "+PilotNames.GetName(textureID);
	}
	public Texture2D GetTexture() {
		if(skills == null){ 
			Init(ePilotSkill.fighterPilot);
		}
		if(texture == null)
			texture = Resources.Load("PILOTS/Pilot_"+textureID) as Texture2D;
		return texture;
	}
	public Material GetMaterial() {
		if(skills == null) {
			Init(ePilotSkill.fighterPilot);
		}
		if(material == null) {
			// The material is created once per pilot, but its textures are reassigned on every
			// call, so it follows the wound state and nation.
			material = new Material(Resources.Load("PILOTS/Generator/Pilot") as Material);
		}
		string nation = Player.GetNationID();
		// Each part uses one digit, reduced to the number of variants. For textureID 123456: eyes
		// 6%8=6, nose 5%6=5, mouth 4%5=4, beard 3%7=3, and headwear and jacket use digit 2.
		material.SetTexture("_MainTex2", Resources.Load("PILOTS/Generator/Eyes_0"+textureID%10%8) as Texture2D);
		material.SetTexture("_MainTex3", Resources.Load("PILOTS/Generator/Nose_0"+(textureID/10)%10%6) as Texture2D);
		material.SetTexture("_MainTex4", Resources.Load("PILOTS/Generator/Mouth_0"+(textureID/100)%10%5) as Texture2D);
		material.SetTexture("_MainTex5", Resources.Load("PILOTS/Generator/Beard_0"+(textureID/1000)%10%7) as Texture2D);
		
		// Headwear order: bandage if wounded, else hat for skill 1, else helmet for skill 0, else
		// hair.
		if(IsWounded()) {
			material.SetTexture("_MainTex6", Resources.Load("PILOTS/Generator/Bandage_0"+(textureID/10000)%10%3) as Texture2D);
		} else if(skills[1]>0) {
			material.SetTexture("_MainTex6", Resources.Load("PILOTS/Generator/Hat_"+nation+"_0"+(textureID/10000)%10%4) as Texture2D);
		} else if (skills[0]>0) {
			material.SetTexture("_MainTex6", Resources.Load("PILOTS/Generator/Helmet_"+nation+"_0"+(textureID/10000)%10%6) as Texture2D);
		} else {
			material.SetTexture("_MainTex6", Resources.Load("PILOTS/Generator/Hair_0"+(textureID/10000)%10%10) as Texture2D);
		}
		
		if(IsWounded()) {
			material.SetTexture("_MainTex7", Resources.Load("PILOTS/Generator/Hospital_pyjamas_00") as Texture2D);
		} else {
			material.SetTexture("_MainTex7", Resources.Load("PILOTS/Generator/Jacket_"+nation+"_0"+(textureID/10000)%10%8) as Texture2D); 
		} 
		return material;
	}
	public string GetSaveString() {
		// For example, "123456|0|1|0|0|0|-1|-1|", ending in a trailing separator.
		string s = textureID+"|"+state+"|";
		for(int i=0;i<skills.Length;i++) {
			s = s+skills[i]+"|";
		}
		s = s+planeBeforeHurtIdx+"|";
		s = s+pilotBeforeHurtIdx+"|";
		return s;
	}
	public void LoadFromString(string s) {
		// The id, state and four skills are required, and int.Parse throws on a missing or bad
		// value; the two hurt indices are optional.
		string []p = s.Split(new char[] {'|'});
		int i = 0;
		textureID = int.Parse(p[i++]);
		state = int.Parse(p[i++]);
		skills = new int[4];
		for(int k=0;k<4;k++) {
			skills[k] = int.Parse(p[i++]);
		}
		planeBeforeHurtIdx = pilotBeforeHurtIdx = -1;
		// An absent or empty hurt field leaves that index at -1, including the empty piece after
		// the trailing separator.
		if(i>=p.Length || p[i].Length==0)	return;
		int.TryParse(p[i++], out planeBeforeHurtIdx);
		if(i>=p.Length || p[i].Length==0)	return;
		int.TryParse(p[i++], out pilotBeforeHurtIdx);
	}
	public void RemoveFromPlane() {
		PlayerPlane pp = Player.GetPlayerPlaneWithPilot(this);
		if(pp!=null) {
			pp.RemovePilot(Player.GetPilotIndex(this));
		}
	}
}
