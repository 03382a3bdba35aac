/*
 * Turns a marker object into a real vehicle. A few frames after being enabled, it spawns the
 * prefab of the player's nation for its equipment type at the marker's pose and configures it by
 * messages. It then destroys the marker during a mission, or parents the vehicle to it and hides
 * its renderer otherwise.
 */
using System;
using System.Collections;
using UnityEngine;

public class BaseVehicle : MonoBehaviour
{
	public void OnEnable()
	{
		base.StartCoroutine(this.Initialize());
	}

	public IEnumerator Initialize()
	{
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		// Initialize restarts on every OnEnable, and this flag lets only the first run spawn
		// anything.
		if (this.initialized)
		{
			yield break;
		}
		this.initialized = true;
		// With the marker at scale 1, a vehicle later parented to it keeps a local scale equal to
		// its prefab's.
		base.transform.localScale = new Vector3(1f, 1f, 1f);
		eParty party = eParty.friend;
		GameObject prefab = ArmyManager.Get((eNation)Player.GetNation(), this.type);
		if (prefab != null)
		{
			GameObject go = UnityEngine.Object.Instantiate<GameObject>(prefab, base.transform.position, base.transform.rotation);
			go.SendMessage("SetParty", party);
			// Factory vehicles are objectives; every other vehicle is non-objective.
			if (this.addFactory)
			{
				go.SendMessage("SetObjective", true);
				go.AddComponent<Factory>();
			}
			else
			{
				go.SendMessage("SetObjective", false);
			}
			go.SendMessage("DestroyRoadVechicle", SendMessageOptions.DontRequireReceiver);
			go.SendMessage("RestorePositionOnMission", SendMessageOptions.DontRequireReceiver);
			if (this.track != null)
			{
				TrackVehicle trackVehicle = go.AddComponent<TrackVehicle>();
				trackVehicle.track = this.track;
			}
			if (!Mission.on)
			{
				go.transform.parent = base.transform;
			}
		}
		if (Mission.on)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			base.GetComponent<Renderer>().enabled = false;
		}
		yield break;
	}

	public eqType type;

	public Track track;

	public bool addFactory;

	public bool initialized;
}
