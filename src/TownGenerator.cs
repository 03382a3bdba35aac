/*
 * Builds a town at this object's position. SetSize stores its footprint in a static rectangle,
 * which the static InsideTown and GetH checks read. Generate runs once as a coroutine and either
 * places one random airfield, coal mine or HQ prefab, or lays out a building grid through
 * GenerateTown. GenerateTown fills the parts and rotation arrays, which Generate applies two
 * frames later before sending MergeMeshNow to this object.
 */
using UnityEngine;
using System.Collections;

public class TownGenerator : MonoBehaviour {
	public  bool generateOnStart = false;
	public  GameObject[] prefabHi, prefabLo, prefabSide, prefabFactory, prefabAirfield, prefabStorage, prefabFuelTank, prefabHQ, prefabRefinery, prefabCoalMine, prefabTownAA;
	public  static eParty party = eParty.enemy;

	bool factory = false, airfield = false, coalMine = false, camp = false, ready = false;
	/// <summary>
	/// Holds min x, min z, max x and max z of the town, shared by every instance.
	/// </summary>
	static  Vector4 area = new Vector4(20000,20000,20000,20000);
	public  Vector2 size = new Vector2(3f, 3f);
	int[] rotation = null;
	Transform[] parts = null;
	int blockSize = 300;
	
	public void Awake () {
		area = Vector4.zero;
	}

	public void Start () {
		if (generateOnStart)
			StartCoroutine(Generate());
	}

	public void OnDisable () {
		area = new Vector4(20000,20000,20000,20000);
	}
	
	/// <summary>
	/// Each cell adds 150 units on each side. For example, s = (3,3) at x = 1000 spans x from 550
	/// to 1450. An airfield town is forced to 2 by 2.
	/// </summary>
	public void SetSize(Vector2 s) {
		generateOnStart = false;
		Debug.Log("TownType=" + MissionGenerator.GetTownType());
		if (MissionGenerator.GetTownType() == eqType.airfield) {
			s = new Vector2(2,2);
		}
		size = s;

		area.x = transform.position.x - s.x * 150;
		area.y = transform.position.z - s.y * 150;
		area.z = transform.position.x + s.x * 150;
		area.w = transform.position.z + s.y * 150;
	}

	public static bool InsideTown(Vector3 pos) {
		return InsideTown(pos, 100f);
	}

	/// <summary>
	/// The margin widens every side, so the one-argument overload also accepts points up to 100
	/// units outside.
	/// </summary>
	public static bool InsideTown(Vector3 pos, float margin) {
		if (pos.x + margin < area.x) return false;
		if (pos.x - margin > area.z) return false;
		if (pos.z + margin < area.y) return false;
		if (pos.z - margin > area.w) return false;
		return true;
	}

	public static float GetH(Vector3 pos, float h) {
		if (InsideTown(pos, 0)) return 19.5f;
		return h;
	}
	
	public IEnumerator Generate () {
		// wywolaj tylko raz
		if (ready) yield break;
		ready = true;
		airfield = false;
		factory = false;
		coalMine = false;
		camp = false;

		switch(MissionGenerator.GetTownType()) {
		case eqType._____PLANES__:
		case eqType.airfield:
			airfield = true;
			break;
		case eqType.coalMine:
			coalMine = true;
			break;
		case eqType.headquaters:
			camp = true;
			break;
		default:
			factory = true;
			break;
		}
		
		GameObject go = null;
		if (airfield) {
			go = Instantiate(prefabAirfield[Random.Range(0, prefabAirfield.Length)], transform.position, transform.rotation) as GameObject;
			go.transform.Rotate(0,Random.Range(0,360),0);
		} else if (coalMine) {
			go = Instantiate(prefabCoalMine[Random.Range(0, prefabCoalMine.Length)], transform.position, transform.rotation) as GameObject;
			go.transform.Rotate(0,Random.Range(0,360),0);
		} else if (camp) {
			go = Instantiate(prefabHQ[Random.Range(0, prefabHQ.Length)], transform.position, transform.rotation) as GameObject;
			go.transform.Rotate(0,Random.Range(0,360),0);
		}
		else {
			GenerateTown();
		}

		yield return null;
		yield return null;

		// Only placed cells fill parts, so slots left over by skipped corners stay null with
		// rotation 0.
		if (parts != null) {
			for(int a = 0; a < parts.Length; a++) {
				if (parts[a] != null && rotation[a] != 0) {
					parts[a].Rotate(0,rotation[a],0);
				}
			}
		}

		yield return null;
		yield return null;
		yield return null;
		yield return null;

		gameObject.SendMessage("MergeMeshNow");
	}

	void GenerateTown() {
		eqType t = MissionGenerator.GetTownType();
		eParty party = MissionGenerator.GetTownParty();
		int bNum = Random.Range(0, 10);

		// A 1 by 2 grid becomes 2 by 1 and a 2 by 1 grid is kept, while any other size is raised
		// to at least 3 per axis.
		if (size.x == 1 && size.y == 2) {
			size.x = 2;
			size.y = 1;
		} 
		else if (size.x == 2 && size.y == 1) {
		}
		else {
			size.x = Mathf.Max(size.x, 3);
			size.y = Mathf.Max(size.y, 3);
		}

		// Computed after size is adjusted, so the grid is centred on the size it is built with.
		Vector3 pos = transform.position - new Vector3(size.x - 1, 0, size.y - 1) * blockSize * 0.5f;

		parts = new Transform[(int)(size.x * size.y)];
		rotation = new int[(int)(size.x * size.y)];

		int id = 0;
		int factPos = 1;
		if (factory && size.x > 2 && size.y > 2) {
			// Picks a 1-based index among the non-corner edge cells in loop order. For 3 by 3 the
			// span is 9 - 4 - 1 = 4.
			factPos = (int)(1 + Random.Range(0, size.x * size.y - 4 - (size.x - 2) * (size.y - 2)));
		}

		for (int i = 0; i < size.x; i++) {
			for (int j = 0; j < size.y; j++) {
				
				bool mergeParent = true;
				
				// n-4 units
				int n = i + j;
				// Skips the four corner cells (first, last and the two mixed ends), but only when
				// both axes exceed 1.
				if (size.x > 1 && size.y > 1 && (n == 0 || n == size.x + size.y - 2
				    || (i == 0 && j == size.y - 1) || (j == 0 && i == size.x - 1)))
					continue;
				
				// pick prefab
				GameObject[] prefabs = null;
				if (i == 0 || j == 0 || i == size.x - 1 || j == size.y - 1) {
					prefabs = prefabSide;
					// factPos drops on each non-corner edge cell, and the cell where it hits 1
					// gets the type prefab and stays unparented. Without factory the prefab stays
					// a side one, but that first edge cell is still unparented.
					if (factPos-- == 1) {
						if (factory) {
							switch (t) {
							case eqType.refinery:	prefabs = prefabRefinery;	break;
							case eqType.storage:	prefabs = prefabStorage;	break;
							case eqType.fuelTank:	prefabs = prefabFuelTank;	break;
							case eqType.headquaters:prefabs = prefabHQ;			break;
							case eqType.factory:	prefabs = prefabFactory;	break;
							case eqType.townAA:		prefabs = prefabTownAA;		break;
							}
						}
						mergeParent = false;
						Debug.Log(prefabs);
					}
				}
				else if (i == 1 || j == 1 || i == size.x - 2 || j == size.y - 2)
					prefabs = prefabLo;
				else
					prefabs = prefabHi;
				
				Vector3 offset = new Vector3(i, 0, j) * blockSize;
				GameObject prefab = prefabs[bNum % prefabs.Length];
				// Advancing by 1 or 2 per building varies the choice between neighbouring cells.
				bNum += Random.Range(1, 3);
				GameObject go = Instantiate(prefab, pos + offset, prefab.transform.rotation) as GameObject;

				parts[id] = go.transform;
				// Edge cells get a fixed angle per side, with the i edges checked first. Inner
				// cells get a random multiple of 90.
				if (i == 0) {
					rotation[id] = 180;
				}
				else if (i == size.x - 1) {
					rotation[id] = 0;
				}
				else if (j == 0) {
					rotation[id] = 90;
				}
				else if (j == size.y - 1) {
					rotation[id] = 270;
				}
				else {
					rotation[id] = 90 * Random.Range(0, 4);
				}
				id++;

				if (mergeParent)
					go.transform.parent = transform;
				
				go.SetActive(true);

				// In friendly towns other than airfields, each building's direct children get
				// ResetPartyIfEnemy, with the receiver optional.
				if (t != eqType.airfield) {
					if (party == eParty.friend) {
						foreach(Transform tr in go.transform) {
							tr.gameObject.SendMessage("ResetPartyIfEnemy", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
		}
	}
}
