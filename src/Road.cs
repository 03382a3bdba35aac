/*
 * Builds a road ribbon mesh along a SplineCurve, sampling each segment into cross sections of four
 * vertices (left shoulder, left road edge, right road edge, right shoulder), with heights taken
 * from downward raycasts against the ground layer. Segments whose sampled ground is below 0.6
 * become bridges: a bridge prefab is spawned, the segment gets a single cross section and no
 * triangles. Awake and Start must run before BuildRoadMesh, since they set the renderer, width and
 * bridge prefab. The finished mesh goes to the MeshFilter, optionally the MeshCollider, and trees
 * are then planted along the shoulders.
 */
using UnityEngine;
using System;

public class Road : MonoBehaviour {

	public bool createTangent;
	public bool createPhysics;
	public int trianglesCount;
	public GameObject bridgePrefab;
	public Material mapMaterial;
	Material myMaterial;

	Vector3[] vertices;
	Vector2[] uv;
	Vector3[] norm;
	Color[] colors;
	int[] triangles;
	bool[] bridge;
	bool[] bridgeSegment;

	SplineCurve spline;

	int vert;
	float width = 10.0f;
	float sideWidth = 5.0f;

	Renderer r;
	public Mesh mesh;

	/// <summary>
	/// Written by GetH as a side effect; BuildRoadMesh reads it right after each GetH call, so that
	/// call order matters.
	/// </summary>
	static Vector3 lastNormal;

	public void Awake () {
		r = GetComponent <Renderer> ();
	}

	public void Start () {
		r.material = MissionGenerator.GetRoadMaterial ();
		bridgePrefab = MissionGenerator.GetBridgePrefab ();
		if (MissionGenerator.train)
			width = 6.0f;
		else
			width = 10.0f;
		sideWidth = 5.0f;
		myMaterial = GetComponent<Renderer> ().material;
		RoadManager.Add (this);
	}

	public void SwitchMaterial () { // used by map
		Debug.Log ("Road SwitchMaterial");
		if (r.material == myMaterial)
			r.material = mapMaterial;
		else
			r.material = myMaterial;
	}

	/// <summary>
	/// rnd is 0 or 1, so index picks the left (offset 0) or right (offset 3) shoulder vertex; the
	/// tree lands 0 to 0.8 of the way toward the same vertex of the next section, which is why the
	/// loop stops one section early.
	/// </summary>
	public void PlantTrees () {
		
		for (int i = 0; i < vert-4; i += 4) {
			int rnd = UnityEngine.Random.Range (0, 2);
			if (rnd >= 0) {
				float posB = UnityEngine.Random.Range (0.0f, 0.8f);
				int index = i + rnd * 3;
				ForestGenerator.AddTree( Vector3.Lerp(vertices[index], vertices[index+4], posB) );
			}
		}
	}

	public void BuildRoadMesh () {

		spline = GetComponent<SplineCurve> ();

		// A bridge segment keeps one section, so its Sectors(i)*4 vertices become 4; a 5-sector
		// bridge segment contributes 4 instead of 20.
		vert = spline.SectorsNum() * 4;
		bridgeSegment = new bool[spline.SegmentsNum()];
		int i = 0;
		int bridgeSectorsNum = 0;
		while (i < spline.SegmentsNum()) {
			if (IsBridge (i)) {
				bridgeSectorsNum ++;
				spline.MakeBridge (i);
				bridgeSegment[i] = true;
				BuildBridge (i);
				vert -= spline.Sectors (i)*4;
				vert += 4;

			} else {
				bridgeSegment [i] = false;
			}
			i ++;
		}

		vertices = new Vector3[ vert ];
		norm = new Vector3[ vert ];
		uv = new Vector2[ vert ];
		colors = new Color[ vert ];

		// Each gap between consecutive sections gets three quads, i.e. 18 indices; with vert 40
		// that is 9 gaps, 162 indices, minus 18 per bridge section.
		trianglesCount = (vert - 4) / 4 * 18;
		trianglesCount -= bridgeSectorsNum * 18; // - bridges
		triangles = new int[ trianglesCount ];
		bridge = new bool[vert];

		float half = width/2.0f;
		float halfSide = sideWidth + half;

		int index = 0;
		i = 0;
		int ncc = 0;
		float posX = 0.0f;
		float localY = 0.0f;
		Vector3 previousIteration = Vector3.zero;
		int localSectorsNum;

		if (IsBridge(i))
			localSectorsNum = 1;
		else
			localSectorsNum = spline.Sectors (0);

		while(i < spline.SegmentsNum() && index < vert) {

			bridge [index] = bridgeSegment [i];
			bridge [index + 1] = bridge [index];
			bridge [index + 2] = bridge [index];
			bridge [index + 3] = bridge [index];

			Vector3 posCenter = spline.GetPoint (i, posX);
			Vector3 posNext = posCenter;
			Vector3 posPrev = posCenter;
			// Neighbour samples sit 0.45 of a sector step ahead and behind, falling back to the
			// centre near the segment ends.
			if (posX < 1.0f - (0.45f/localSectorsNum))
				posNext = spline.GetPoint (i, posX + (0.45f/localSectorsNum));
			if (posX > 0.45f/localSectorsNum)
				posPrev = spline.GetPoint (i, posX - (0.45f/localSectorsNum));

			Vector3 ort = spline.Rotate90L( spline.GetDirection(i, posX) );
			Vector3 pos0 = posCenter - ort * halfSide; 
			Vector3 pos1 = posCenter - ort * half;
			Vector3 pos2 = posCenter + ort * half;
			Vector3 pos3 = posCenter + ort * halfSide;
			// Each shoulder normal is the ground normal that GetH just stored; the two road
			// vertices face up and are raised 0.5.
			pos0.y = GetH (pos0);
			norm [index] = lastNormal;
			pos1.y = GetH (pos1) + 0.5f;
			pos2.y = GetH (pos2) + 0.5f;
			pos3.y = GetH (pos3);
			norm [index + 3] = lastNormal;
			norm [index + 1] = Vector3.up;
			norm [index + 2] = Vector3.up;

			// A section right after a bridge copies the previous section's road height
			// (vertices[index-3]) so it meets the bridge end; a bridge section sits at 20;
			// otherwise both edges are levelled to the higher one and lifted 2 above the higher
			// neighbour sample if below it.
			if (index > 3 && bridge [index - 4]) {
				pos1.y = vertices[index - 3].y;
				pos2.y = pos1.y;
			} else if (bridge[index]) {
				pos1.y = 20;
				pos2.y = 20;
			} else {
				posNext.y = GetH (posNext) + 0.5f;
				posPrev.y = GetH (posPrev) + 0.5f;
				if (posPrev.y > posNext.y)
					posNext.y = posPrev.y;
				if (pos1.y > pos2.y)
					pos2.y = pos1.y;
				if (pos1.y < pos2.y)
					pos1.y = pos2.y;
				if (pos1.y < posNext.y) {
					pos1.y = posNext.y + 2.0f;
					pos2.y = posNext.y + 2.0f;
				}
			}

			// A 6-unit drop from shoulder to road gives alpha 0.5; the result is clamped to
			// 0.2..1.
			float colAlpha = Mathf.Clamp (Mathf.Abs (pos0.y-pos1.y)/12.0f, 0.2f, 1.0f);
			vertices [index] = pos0;
			vertices [index + 1] = pos1;
			vertices [index + 2] = pos2;
			vertices [index + 3] = pos3;
			if (index > 0) {
				// V advances by centreline distance over the full width: with half 5 and sideWidth
				// 5 the divisor is 20, so 5 units of travel add 0.25.
				localY = localY + (posCenter-previousIteration).magnitude / (2.0f*halfSide);
			}
			previousIteration = posCenter;
			uv [index] = new Vector2 (localY, 1.0f); 
			uv [index + 1] = new Vector2 (localY, .75f); 
			uv [index + 2] = new Vector2 (localY, .25f); 
			uv [index + 3] = new Vector2 (localY, 0.0f); 

			colors [index] = new Color (1.0f, 1.0f, 1.0f, 0.0f);
			colors [index + 1] = new Color (1.0f, 1.0f, 1.0f, colAlpha);
			colors [index + 2] = new Color (1.0f, 1.0f, 1.0f, colAlpha);
			colors [index + 3] = new Color (1.0f, 1.0f, 1.0f, 0.0f);

			index += 4;

			// After the last sample of a segment, the next segment starts at posX 0, which also
			// stands in for this segment's end point.
			ncc ++;
			if (ncc < localSectorsNum)
				posX = ncc * 1.0f / localSectorsNum;
			else {
				posX = 0.0f;
				ncc = 0;
				i ++;
				if (IsBridge (i))
					localSectorsNum = 1;
				else
					localSectorsNum = spline.Sectors (i);
			}
		}
		// Fades the road alpha at the first and last sections.
		colors[1].a = 0.0f;
		colors[2].a = 0.0f;
		colors[index-2].a = 0.0f;
		colors[index-3].a = 0.0f;

		// Index offsets for three quads between a section (0..3) and the next (4..7), two
		// triangles each.
		int[] bl = new int[]{0, 1, 4, 1, 5, 4, 
			1, 2, 5, 2, 6, 5,
			2, 3, 6, 3, 7, 6};

		int tri = 0;
		index = 0;
		while (index < vert-4) {
			// A strip starting at a bridge section is skipped, leaving the gap the bridge prefab
			// fills.
			if ( !bridge[index] ) {
				for(int j = 0; j < 18; j++) {
					triangles [tri + j] = index + bl [j];
				}
				tri += 18;
			}
			index += 4;
		}
		UpdateMesh ();
		UpdateMeshCollider ();
		PlantTrees ();	
	}

	/// <summary>
	/// Casts down from y 2000 over 2000 units; a miss returns 0 and leaves lastNormal as it was.
	/// </summary>
	public static float GetH (Vector3 pos) {
		
		RaycastHit hit = new RaycastHit ();
		pos.y = 2000.0f;

		if ( Physics.Raycast (pos, -Vector3.up, out hit, 2000f, AIPilot.groundLayerMask) ) {
			lastNormal = hit.normal;
			return hit.point.y;
		} else
			return 0;
	}

	public void UpdateMesh () {
		
		MeshFilter meshFilter = GetComponent <MeshFilter> ();
		if (meshFilter == null) {
			Debug.LogError ("MeshFilter not found!");
			return;
		}
		// Reading sharedMesh back makes mesh refer to the instance the filter actually holds.
		meshFilter.mesh = new Mesh ();
		mesh = meshFilter.sharedMesh;
		mesh.Clear ();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.normals = norm;
		mesh.colors = colors;
		mesh.triangles = triangles;
		mesh.RecalculateBounds ();
		if (createTangent)
			gameObject.SendMessage ("CreateTangent", mesh);
	}

	/// <summary>
	/// Uses the mesh set by UpdateMesh, so it has to run after it.
	/// </summary>
	public void UpdateMeshCollider () {
		if (!createPhysics)
			return;
		MeshCollider meshCollider = GetComponent <MeshCollider> ();
		if (meshCollider == null) {
			Debug.LogError ("MeshCollider not found!");
			return;
		}
		meshCollider.sharedMesh = mesh;
	}

	/// <summary>
	/// The last segment is never a bridge because it has no next start point; a raycast miss gives
	/// 0, which counts as below minH.
	/// </summary>
	public bool IsBridge (int segment) {
		if (segment > spline.SegmentsNum () - 2)
			return false;
		Vector3 sg0 = spline.GetPoint (segment, 0.0f);
		Vector3 sg1 = spline.GetPoint (segment+1, 0.0f);
		float h = GetH ((sg0+sg1)/2.0f);
		float h0 = GetH (sg0 * 0.35f + sg1 * 0.65f);
		float h1 = GetH (sg0 * 0.65f + sg1 * 0.35f);
		float minH = 0.6f;
		return (h < minH || h0 < minH  || h1 < minH);
	}

	public void BuildBridge (int segment) {

		Vector3 a = spline.GetPoint (segment, 0.0f);
		Vector3 b = spline.GetPoint (segment + 1, 0.0f);

		a.y = 25.0f;
		b.y = 25.0f;

		GameObject go = Instantiate (bridgePrefab, a, Quaternion.identity) as GameObject;
		// Without an instance or Bridge component nothing is generated, though the segment is
		// still treated as a bridge.
		if (go == null)
			return;
		Bridge scr = go.GetComponent<Bridge> ();
		if (scr == null)
			return;

		scr.Generate (a, b);
	}

	/// <summary>
	/// Returns the arrays themselves, so callers see and can change the mesh data.
	/// </summary>
	public Vector3[] GetVertices () {
		return vertices;
	}

	public bool[] GetBridges () {
		return bridge;
	}

	/// <summary>
	/// Horizontal distance, found from four samples per segment (localP 0, 0.25, 0.5, 0.75); the
	/// squared minimum is truncated to int and the starting value caps the result at 9000.
	/// </summary>
	public float DistanceToRoad (Vector3 pos) {

		pos.y = 0.0f;
		int mindist = 81000000;
		float localP = 0.0f;
		int i = 0;
		while (i < spline.SegmentsNum ()) {

			Vector3 point = spline.GetPoint (i, localP);
			point.y = 0.0f;
			float dist = (point-pos).sqrMagnitude;
			if (mindist > dist)
				mindist = (int)dist;

			localP += 0.25f;
			if (localP > 0.95f) {
				localP = 0.0f;
				i ++;
			}
		}
		return Mathf.Sqrt(mindist);
	}
}
