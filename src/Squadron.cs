using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sends a task's units in waves: numInWave copies of prefab at a time, the next wave once the
/// last one is destroyed. The *Start values are the setup; Awake copies them to the running
/// numInWave and waves, which a caller may still change before StartSquadron.
/// </summary>
public class Squadron : MonoBehaviour
{
	public int ID;
	public GameObject prefab;
	public eParty party = eParty.enemy;
	public bool isObjective;
	public eFormation formation = eFormation.v;
	public Vector3 spread = new Vector3(80, 10, 80);
	public bool randomXY;
	public bool randomR;
	/// <summary>
	/// num: no spawn area, the squadron's own position is used.
	/// </summary>
	public eSpawnArea spawnInArea = eSpawnArea.num;
	public bool onRoad;
	public int numInWaveStart = 1;
	public int wavesStart = 1;
	public eRadio radioMsg = eRadio.none;

	[HideInInspector]
	public int numInWave;
	[HideInInspector]
	public int waves;

	private List<Hull> units = new List<Hull>();

	public void Awake()
	{
		numInWave = numInWaveStart;
		waves = wavesStart;
	}

	public void StartSquadron()
	{
		StartCoroutine(SendWaves());
	}

	IEnumerator SendWaves()
	{
		while (waves > 0)
		{
			waves--;
			SpawnWave();
			while (GetAliveCount() > 0) yield return new WaitForSeconds(1f);
		}
	}

	void SpawnWave()
	{
		if (prefab == null) return;
		Vector3 center = transform.position;
		if (spawnInArea != eSpawnArea.num)
		{
			SpawnArea area = SpawnArea.Get(spawnInArea);
			if (area != null)
			{
				Vector3 s = area.transform.localScale;
				center.x = area.transform.position.x + Random.Range(-0.5f, 0.5f) * s.x;
				center.z = area.transform.position.z + Random.Range(-0.5f, 0.5f) * s.z;
			}
		}
		if (party == eParty.enemy && radioMsg != eRadio.none) Radio.Message(radioMsg);

		units.Clear();
		for (int i = 0; i < numInWave; i++)
		{
			Vector3 pos = center;
			Quaternion rot = transform.rotation;
			// Road units find their own place on the road, so they all start at the centre.
			if (!onRoad)
			{
				pos += transform.rotation * GetOffset(i);
				if (randomXY) pos += new Vector3(Random.Range(-0.5f, 0.5f) * spread.x, 0, Random.Range(-0.5f, 0.5f) * spread.z);
				if (randomR) rot = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
			}
			GameObject go = Instantiate(prefab, pos, rot);
			go.SendMessage("SetParty", party, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("SetObjective", isObjective, SendMessageOptions.DontRequireReceiver);
			// A plane steers by its own heading, so it flies off the way the squadron faces.
			go.SendMessage("SetHeading", rot.eulerAngles.y, SendMessageOptions.DontRequireReceiver);
			Hull h = go.GetComponent<Hull>();
			if (h != null) units.Add(h);
		}
	}

	/// <summary>
	/// Place of unit i in the formation, before turning it to the squadron's heading.
	/// </summary>
	Vector3 GetOffset(int i)
	{
		switch (formation)
		{
			case eFormation.lineRight:
				return new Vector3(i * spread.x, 0, 0);
			case eFormation.lineFollow:
				return new Vector3(0, 0, -i * spread.z);
			case eFormation.square:
				int side = Mathf.CeilToInt(Mathf.Sqrt(numInWave));
				return new Vector3((i % side) * spread.x, 0, -(i / side) * spread.z);
			default:
				// v: the leader first, then one each side per row, a row further back and higher.
				int row = (i + 1) / 2;
				float dir = (i % 2 == 1) ? 1 : -1;
				return new Vector3(dir * row * spread.x, row * spread.y, -row * spread.z);
		}
	}

	int GetAliveCount()
	{
		int n = 0;
		foreach (Hull h in units) if (h != null && h.IsAlive()) n++;
		return n;
	}

	/// <summary>
	/// Units alive and units of the waves still to come.
	/// </summary>
	public int GetCount()
	{
		return GetAliveCount() + waves * numInWave;
	}
}
