/*
 * After one frame, spawns each wagon prefab at this transform and links each to the next through
 * SetWagon. Each wagon gets the destroy callback, the objective flag and the party; wagons not
 * shown on radar get eParty.none. Once the first spawned car is gone, Update sends each remaining
 * car the party and AddToRadar, once.
 */
using UnityEngine;
using System.Collections;


public class TrainSetup : MonoBehaviour {

	public GameObject[] wagons;
	GameObject[] spawnedWagons;

	public static int maxCars = 1;
	public static int currentCars = 1;
	
	eParty party;
	bool check = false;
	public bool isObjective = false;

	
	public void Destroyed()
	{
		// Counts down currentCars, which Start sets to the number spawned; the counters are
		// static, so every TrainSetup shares them.
		currentCars--;
	}

	public void SetParty(eParty p)
	{
		party = p;
	}
	
	// Use this for initialization
	public IEnumerator Start ()
	{
		
		yield return null;
		
		GameObject prev = null;
		
		currentCars = 0;
		
		maxCars = this.wagons.Length;
		
		spawnedWagons = new GameObject[maxCars];
		
		for (int i = 0; i < this.wagons.Length; i++)
		{			
			currentCars++;

			GameObject wagon = this.wagons[i];
			
			GameObject newWagon = Instantiate(wagon, this.transform.position, this.transform.rotation) as GameObject;
			
			newWagon.SendMessage("SetDestroyCallback", this.gameObject);
			
			newWagon.SendMessage("SetObjective", this.isObjective);
			
				
				if(newWagon.GetComponent<Train>().showOnRadar)
				{
					newWagon.SendMessage("SetParty", party);
				}
				else
				{
					newWagon.SendMessage("SetParty", eParty.none);
				}
			
			if(prev != null)
			{
				prev.SendMessage("SetWagon", newWagon);
			}
			
			spawnedWagons[i] = newWagon;
			
			prev = newWagon;
		}
		
		check = true;
	}
	
	public void SetObjective(bool b)
	{
		this.isObjective = b;
	}
	
	// Update is called once per frame
	public void Update ()
	{		
		if(!this.check)
			return;
		
		if(spawnedWagons[0] != null)
			return;
		
		this.check = false;
		
		for(int i = 1; i < this.spawnedWagons.Length; i++)
		{
			GameObject go = this.spawnedWagons[i];
			
			if(go == null)
				continue;
			
			go.SendMessage("SetParty", party);
			go.SendMessage("AddToRadar");
		}
	}
}
