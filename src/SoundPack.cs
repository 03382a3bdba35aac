/*
 * Holds clips for one sound effect type; GetClip picks one at random, or returns null when none
 * exist.
 */
using UnityEngine;

public class SoundPack : MonoBehaviour
{
	public eSoundFX type;
	public int pitchVariationInPercent;
	public AudioClip[] clip;	
	public float volumeMul = 1.0f;
	public float maxDist = 700.0f;
	
	public AudioClip GetClip()
	{
		if(clip == null || clip.Length < 1)
			return null;
			
		return clip[Random.Range(0, clip.Length)];
	}	
	
	public void UpdateName()
	{
		this.gameObject.name = "SP_" + type;
	}
}
