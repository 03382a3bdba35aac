/*
 * Generates a road mesh along the SplineCurve on the same object. Each spline sample becomes four
 * vertices across the road (outer left, road left, road right, outer right), with heights taken
 * from downward raycasts against the ground layer, and consecutive samples are joined by three
 * quads. Segments whose ground dips below a minimum height become bridges: a bridge prefab is
 * spawned over them, they get a single sample, and their strip gets no triangles. BuildRoadMesh
 * drives the whole pass, then hands the arrays to the MeshFilter and MeshCollider and scatters
 * trees along the edges. GetH stores the ground normal of its last hit in a static field, which
 * BuildRoadMesh reads right after each call.
 */
using UnityEngine;

public class House : MonoBehaviour
{
	public bool				createTangent;
	public bool				createPhysics;

	/// <summary>
	/// Counts triangle indices, not triangles: 18 per strip between two samples.
	/// </summary>
	public int					trianglesCount = 0;
	public float				width = 10;  // Width of your road segment
	public float				sideWidth = 5; // The width of your side, where we place the texture [0;0.5]

	public eBridgeType bridgeType = eBridgeType.steelRoad;
    
	/// <summary>
	/// Captured from the renderer in Start; SwitchMaterial flips between it and mapMaterial, so
	/// Start must have run first.
	/// </summary>
	private Material myMaterial;
	public Material mapMaterial;

    public Transform[] wall;
    
	private Vector3[]   vertices;
	private Vector2[]   uv;
	private	Vector3[]	norm;
	private Color[]		colors;
	private int[]		triangles;
	/// <summary>
	/// Per-vertex bridge flags, four per sample, while bridgeSegment holds one flag per spline
	/// segment.
	/// </summary>
	private bool[]		bridge;
	private bool[]		bridgeSegment;

	private SplineCurve		spline = null;
	private Renderer		r;
	/// <summary>
	/// Holds the vertex count, four per sample, once BuildRoadMesh has sized it.
	/// </summary>
	private int				vert;  // number of segments
	public Mesh				mesh;
	public float			uMul = 1;  // UV map multiplier
    static private Vector3  lastNormal;


    public void Awake()
    {
        r = GetComponent<Renderer>();
    }


    public void Start()
    {
        myMaterial = r.material;
    }


    public void SwitchMaterial()
    {
        Debug.Log("Road SwitchMaterial");
        
        if (r.material == myMaterial)
        {
            r.material = mapMaterial;
            return;
        }
        r.material = myMaterial;
    }


	public void PlantTrees()
	{
		// One tree per strip. Side 0 picks the outer left vertex (i) and side 1 the outer right
		// one (i+3), and the tree goes up to 80% of the way toward the same vertex of the next
		// sample; stopping at vert-4 keeps j+4 inside the array.
		for (int i = 0; i < vert - 4; i += 4)
		{
			int side = Random.Range(0, 2);  // 0 or 1
			if (side < 0) continue;
			float d = Random.Range(0.0f, 0.8f);
			int j = i + side * 3;
			ForestGenerator.AddTree(Vector3.Lerp(vertices[j], vertices[j+4], d));
		}
	}


	public void BuildRoadMesh()
	{
		spline = GetComponent<SplineCurve>();
		vert = spline.SectorsNum()*4;

		bridgeSegment = new bool[spline.SegmentsNum()];

		int i = 0;
		int bridgeNum = 0;
		for (; i < spline.SegmentsNum(); i++)
		{
			if (IsBridge(i))
			{
				bridgeNum++;
				spline.MakeBridge(i);
				bridgeSegment[i] = true;
				BuildBridge(i);
				// A bridge segment keeps a single sample, so its sectors' vertices are taken off
				// and four are added back; with 5 sectors, vert drops by 20 and regains 4.
				vert -= spline.Sectors(i)*4;
				vert += 4;
			}
			else
			{
				bridgeSegment[i] = false;
			}
		}

		vertices = new Vector3[vert]; 
		norm = new Vector3[vert];
		uv = new Vector2[vert];
		colors = new Color[vert];

		// Each pair of consecutive samples is joined by 3 quads, which is 18 indices, and the
		// strip starting at a bridge sample is skipped; vert 40 gives 9 strips or 162 indices, and
		// one bridge leaves 144.
		trianglesCount = (vert - 4) / 4 * 18 - bridgeNum * 18;
		triangles = new int[trianglesCount];
		bridge = new bool[vert];

		float hw = width / 2.0f;
		float w = sideWidth + hw;  // side + road

		int idx = 0;
		i   = 0;
		float lu = 0;   // last uv
		int subdivision = 0;
		float uStep = 0;
		Vector3 lastPoint = Vector3.zero;
		int sect;
		// Bridge segments get a single sample, at u 0.
		if (IsBridge(i)) sect = 1; else sect = spline.Sectors(0);
		while (i < spline.SegmentsNum() && idx < vert)
		{
			// bridge section?
			bridge[idx] = bridgeSegment[i];
			bridge[idx+1] = bridge[idx];
			bridge[idx+2] = bridge[idx];
			bridge[idx+3] = bridge[idx];

			// Build a coordinate system out of the spline data, so with a
			// few lines of code we get the position and normal.

			// middle point
			Vector3 p = spline.GetPoint(i, uStep);
			
			// points for derivative calculation (tangent = velocity = direction)
			Vector3 rightPoint = p;
			// The neighbours lie 0.45/sect along the parameter ahead and behind, and stay at p
			// where that would leave 0..1; with sect 4 the offset is 0.1125.
			Vector3 leftPoint  = p;
			if (uStep < 1.0f - 0.45f/sect) rightPoint = spline.GetPoint(i, uStep + 0.45f/sect);
			if (uStep > 0.45f/sect) leftPoint  = spline.GetPoint(i, uStep - 0.45f/sect);
		
			// points left-to-right
			Vector3 right = spline.Rotate90L(spline.GetDirection(i, uStep));
			// right is the spline direction turned 90 degrees in the XZ plane; the four points sit
			// at -w, -hw, +hw and +w along it.
			Vector3 a = p - right*w; 
			Vector3 b = p - right*hw; 
			Vector3 c = p + right*hw; 
			Vector3 d = p + right*w; 

			vertices[idx]   = a;
			vertices[idx+1] = b;
			vertices[idx+2] = c;
			vertices[idx+3] = d;

			// vertical rise
			a.y = House.GetH(a);
			// Read straight after GetH(a), so it is the ground normal under a; the same holds for
			// d below.
			norm[idx] = lastNormal;
			b.y = House.GetH(b) + 0.5f;
			c.y = House.GetH(c) + 0.5f;
			d.y = House.GetH(d);
			norm[idx+3] = lastNormal;

			norm[idx+1] = Vector3.up;
			norm[idx+2] = Vector3.up;

			if (idx > 3 && bridge[idx - 4])
			{
				// A sample that follows a bridge sample copies that sample's road height, so the
				// road meets the deck level.
				b.y = vertices[idx-3].y;
				c.y = b.y;
			}
			else 
			{
				if (bridge[idx])
				{
					// Bridge samples put both road edges at a fixed height of 20.
					b.y = 20;
					c.y = 20;
				}
				else
				{

					// Otherwise the road is levelled across at the higher of its two edges, and if
					// that lies below the higher neighbour along the curve it is lifted to that
					// height plus 2; edges 3.5 and 4.5 become 4.5, and a neighbour at 6 lifts both
					// to 8.
					leftPoint.y = House.GetH(leftPoint) + 0.5f;
					rightPoint.y = House.GetH(rightPoint) + 0.5f;

					if (leftPoint.y > rightPoint.y)
						rightPoint.y = leftPoint.y;

					if (b.y > c.y)
						c.y = b.y;
					if (b.y < c.y)
						b.y = c.y;

					if (b.y < rightPoint.y)
					{
						b.y = rightPoint.y + 2;
						c.y = rightPoint.y + 2;
					}
				}
			}
			

			// Alpha grows with the drop from the outer edge to the road: a difference of 6 gives
			// 0.5, and a difference of 1 gives 0.083, clamped up to 0.2.
			float h = Mathf.Clamp(Mathf.Abs(a.y - b.y) / 12, 0.2f, 1);

			// Stored again because the heights changed after the first store; the next sample's
			// bridge check reads vertices[idx-3] from here.
			vertices[idx]   = a;
			vertices[idx+1] = b;
			vertices[idx+2] = c;
			vertices[idx+3] = d;

			// Texturing :
			if (idx > 0)
				lu += (p - lastPoint).magnitude / (2 * w);
			lastPoint = p;

			// U grows by the centre-line distance divided by the full width 2w, so the texture
			// repeats every 2w of road; with width 10 and sideWidth 5, w is 10 and a 20-unit step
			// adds 1.
			uv[idx]   = new Vector2(lu, 1);
			uv[idx+1] = new Vector2(lu, 0.75f);
			uv[idx+2] = new Vector2(lu, 0.25f);
			uv[idx+3] = new Vector2(lu, 0);

			// Outer edges are fully transparent and the road edges use h.
			colors[idx]   = new Color(1, 1, 1, 0);
			colors[idx+1] = new Color(1, 1, 1, h);
			colors[idx+2] = new Color(1, 1, 1, h);
			colors[idx+3] = new Color(1, 1, 1, 0);

			idx += 4;

			// next point
			subdivision++;
			// After sect samples the parameter resets to 0 and the next segment begins.
			if (subdivision < sect)
				uStep = subdivision / (float) sect;
			else 
			{
				uStep = 0;
				subdivision = 0;
				i++;
			    if (IsBridge(i)) sect = 1; else sect = spline.Sectors(i);
			}
		}

		// Road-edge alpha of the first and last samples is zeroed, so the road fades out at both
		// ends.
		colors[1].a = 0;
		colors[2].a = 0;
		colors[idx-2].a = 0;
		colors[idx-3].a = 0;

		// Triangles

		int[] t = new int[] { 0, 1, 4, 1, 5, 4, 1, 2, 5, 2, 6, 5, 2, 3, 6, 3, 7, 6 };
		// t lists the three quads between one sample's vertices 0..3 and the next sample's 4..7,
		// each quad as two triangles.
		int ti = 0;

		for (i = 0; i < vert - 4; i += 4)
		{
			// Skipping bridge samples matches the bridgeNum*18 taken off trianglesCount.
			if (!bridge[i])
			{
				for (int j = 0; j < 18; j++)
					triangles[ti + j] = i + t[j];
				ti += 18;
			}
		}
        
        // Pass Mesh to UnityEngine
		UpdateMesh();
		UpdateMeshCollider();

		PlantTrees();
	}


    /// <summary>
    /// Casts down from y 2000 over 2000 units, so only ground between 0 and 2000 is found; a miss
    /// returns 0 and leaves lastNormal unchanged.
    /// </summary>
    static public float GetH(Vector3 pos)
    {
        RaycastHit hit = new RaycastHit();
        pos.y = 2000;
        if (Physics.Raycast(pos, -Vector3.up, out hit, 2000, AIPilot.groundLayerMask))
        {
            lastNormal = hit.normal;
            return hit.point.y;
        }

        return 0;
    }


    public void UpdateMesh()
	{
		MeshFilter m = GetComponent<MeshFilter>();
		if (m == null)
		{
			Debug.LogError("MeshFilter not found!");
			return;
		}

		// The new mesh assigned here is the one sharedMesh returns, so the field and the collider
		// use this instance.
		m.mesh = new Mesh();
		mesh = m.sharedMesh;

		mesh.Clear();

		mesh.vertices	= vertices;
		mesh.uv			= uv;
		mesh.normals	= norm;
		mesh.colors		= colors;
		mesh.triangles	= triangles;

		mesh.RecalculateBounds();

		if (createTangent) gameObject.SendMessage("CreateTangent", mesh);
	}


	public void UpdateMeshCollider()
	{
		// Uses the mesh set by UpdateMesh, so it must run after it.
		if (!createPhysics) return;

		MeshCollider meshCollider = GetComponent<MeshCollider>();
		if (meshCollider == null)
		{
			Debug.LogError("MeshCollider not found!");
			return;
		}

		meshCollider.sharedMesh = mesh;
	}


	public bool IsBridge(int segment)
	{
		if (segment > spline.SegmentsNum()-2) return false;  // last segment never bridge

		// Ground is sampled on the straight line between the segment's end nodes at 35%, 50% and
		// 65%, not on the curve; any sample below 0.6, including a miss that returns 0, makes a
		// bridge.
		Vector3 a = spline.GetPoint(segment, 0);
		Vector3 b = spline.GetPoint(segment + 1, 0);

		float hmid = GetH((a + b) / 2.0f);
		float l1 = GetH(a*0.35f + b*0.65f);
		float l2 = GetH(a*0.65f + b*0.35f);

		float H_MIN = 0.6f;  // minimal height of bridge

		return (hmid < H_MIN || l1 < H_MIN || l2 < H_MIN);
	}


	public void BuildBridge(int segment)
	{
		// 1) Select a type of a bridge (pass-type, etc)

		int bType = (int) bridgeType;

		// 2) Place it over the segment

		Vector3 p1 = spline.GetPoint(segment, 0);
		Vector3 p2 = spline.GetPoint(segment + 1, 0);

		p1.y = 25;
		p2.y = 25;

		// The prefab path uses bridgeType's integer value; the bridge is placed at height 25 at
		// the segment start and spans to its end.
		GameObject g = (GameObject) Instantiate(Resources.Load("BRIDGES/Bridge_" + bType) as GameObject, p1, Quaternion.identity);
		if (g == null) return;

		Bridge b = g.GetComponent<Bridge>();
		if (b == null) return;

		b.Generate(p1, p2);
	}


	public Vector3[] GetVertices()
	{
		return vertices;
	}


	public bool[] GetBridges()
	{
		return bridge;
	}
	

	// calculate the distance from some 3D pos to the road
	
	public float DistanceToRoad(Vector3 pos)
	{
		pos.y = 0;
		int dist = 81000000;
		float ucut = 0;
		int i = 0;

		while (i < spline.SegmentsNum())
		{
			Vector3 p = spline.GetPoint(i, ucut);
			p.y = 0;
			float d = (p - pos).sqrMagnitude;
			// The minimum squared XZ distance is kept as an int, so its fraction is dropped before
			// the square root.
			if (dist > d) dist = (int)d;

			// After the fourth step ucut reaches 1.0, which passes 0.95 and moves on to the next
			// segment, so each segment is sampled at u 0, 0.25, 0.5 and 0.75.
			ucut += 0.25f;  // average step
			if (ucut > 0.95f)
			{
				ucut = 0;
				i++;
			}
		}

		return Mathf.Sqrt(dist);
	}
}
