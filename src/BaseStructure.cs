/*
 * In missions, removes base structures beyond the number the player owns. The static per-type
 * counter rises on each Start, so with 2 owned, the third structure of that type is destroyed.
 */
using UnityEngine;
public class BaseStructure : MonoBehaviour {
	public eBuilding type;
	static public int[] data;

    public void Awake()
	{
		Reset ();
	}
    public void Start()
    {
		if (Mission.on)
		if (CanDestroy (type))
		{
			Destroy (gameObject);
			return;
		}

        BaseStructures.Add(type, gameObject);
    }

	static public bool CanDestroy(eBuilding t)
	{
		data[(int)t]++;
		return (data[(int)t] > Player.GetBuildingsCount ((int)t) );
	}

	static public void Reset()
	{
		data = new int[(int)eBuilding.num];

		for (int i = 0; i < (int)eBuilding.num; i++)
		{
			data[i] = 0;
		}

	}
}
