/*
 * Swaps a high- and a low-detail child by distance about three times a second. Distance is taken
 * from the plane camera or, without one, from the world origin divided by mul. Beyond distHideAll
 * neither child shows, and the static off flag skips the whole loop.
 */
using UnityEngine;
using System.Collections;

public class L_O_D : MonoBehaviour
{
	public GameObject hiRes;
	public GameObject lowRes;
	public static bool off = false;
	public float distLOD=500;
	public float distHideAll=2000;
	public static float mul = 1;
	public bool warningOnMissingLOD=true;


	public void Start ()
	{
		if (off)
			return;

		if (warningOnMissingLOD)
		{
			if (hiRes == null)
			{
				Debug.LogError ("Missiong hi res lod in object "+gameObject.name);
			}

			if (lowRes == null)
			{
				Debug.LogError ("Missiong low res lod in object "+gameObject.name);
			}
		}

		StartCoroutine (Idle ());
	}


	public IEnumerator Idle ()
	{
		// Squared once so they compare against squared distances; Idle must therefore start only
		// once per component.
		distLOD *= distLOD;
		distHideAll *= distHideAll;

		yield return new WaitForSeconds(Random.Range(0f,0.3f));

		while (true)
		{
			float dist;

			if (PlaneCamera.t != null)
				dist = (PlaneCamera.t.position-transform.position).sqrMagnitude;
			else
				dist = transform.position.sqrMagnitude/mul;

			if (hiRes != null)
			{
				hiRes.SetActive (dist < distLOD);
			}

			if (lowRes != null)
			{
				lowRes.SetActive (dist>distLOD && dist<distHideAll);
			}

			yield return new WaitForSeconds(0.32f);
		}
	}


	/// <summary>
	/// Forces high detail until the Idle loop's next pass decides again.
	/// </summary>
	public void SetCloseLOD ()
	{
		if (hiRes != null)
		{
			hiRes.SetActive (true);
		}
		
		if (lowRes != null)
		{
			lowRes.SetActive (false);
		}
	}
}
