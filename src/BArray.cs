/*
 * Holds the scene objects registered for one building type and activates as many of them, in
 * registration order, as the player owns.
 */
using System;
using UnityEngine;

[Serializable]
public class BArray
{
	public void Add(GameObject p)
	{
		if (this.data == null)
		{
			this.data = new GameObject[32];
			this.num = 0;
		}
		this.data[this.num++] = p;
	}

	public void Apply()
	{
		int count = Player.GetBuildingsCount((int)this.type);
		for (int i = 0; i < this.num; i++)
		{
			if (this.data[i] != null)
			{
				this.data[i].SetActive(i < count);
			}
		}
	}

	public eBuilding type;

	public GameObject[] data;

	public int num;
}
