/*
 * When the mission has a town party, spawns the town prefab here at y 20.3 and sends it SetSize.
 * It then waits four frames, sends Generate, and removes itself. Without a town party, it only
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class TownLoader : MonoBehaviour
{
	public GameObject prefab;
	public Vector2 size = new Vector2(3,3);
	public void Start()
	{
		StartCoroutine(StartYielded());
	}

	public IEnumerator StartYielded()
	{
		if(MissionGenerator.GetTownParty() == eParty.none)
		{
			Destroy(this.gameObject);
			yield break;
		}
		
		Vector3 pos = this.transform.position;
		pos.y = 20.3f;
		GameObject go = Instantiate(prefab, pos, this.transform.rotation) as GameObject;
		go.SendMessage("SetSize", size);
		
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		
		
		go.SendMessage("Generate", size);		
		
		Destroy(this.gameObject);
	}
}
