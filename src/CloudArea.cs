/*
 * Scatters cloud quads around the world origin and keeps them ordered far to near from the plane
 * camera. Create places the segments, builds one mesh with a four-vertex quad per cloud, and
 * starts a sort. After that, Update launches a sort every 2.31 seconds, spread over several
 * frames, and if any pair swapped, UpdateMesh rewrites only the triangle indices. The static
 * Create and Hide reach the component through the instance set in Awake.
 */
using UnityEngine;
using System.Collections;

public class CloudArea : MonoBehaviour
{
	/// <summary>
	/// Clouds get x and z between -spread and spread, so the default covers 6000 by 6000 units.
	/// </summary>
	public float spread=3000;

    public static Transform sun;

    CloudSegment[] segments;
    int segmentsCount;

    private static CloudArea instance;

    /// <summary>
    /// Game time at which Update may start the next sort; Awake delays the first one by one second.
    /// </summary>
    float time =0;
    /// <summary>
    /// Set only when the last sort swapped at least one pair; UpdateClouds rewrites the triangles
    /// only then.
    /// </summary>
    bool lastSortSuccesful;
    bool sorting;

    Mesh mesh;

    public void Awake()
    {
        instance = this;
        time = Time.time + 1;
    }

    public static void Create(int count)
    {
        if (instance == null)
            return;

        if (count < 1)
        {
            Hide();
            return;
        }


        // At least 5 segments are always built, shown again if an earlier call hid them. Zero or
        // fewer hides the area instead.
        instance.gameObject.SetActive(true);
        instance.CreateInt(Mathf.Max(5, count));
    }

    public static void Hide()
    {
        if (instance == null)
            return;
        instance.gameObject.SetActive(false);
    }

    void CreateInt(int count)
    {
        transform.position = new Vector3(0, 0, 0);
        transform.rotation = Quaternion.identity;

        segmentsCount = count;
        segments = new CloudSegment[count];
        segmentsCount = 0;

        for (int t = 0; t < count; t++)
        {

            Vector3 offset = new Vector3(Random.Range(-spread, spread),
                                        Random.Range(0, 500),
                                        Random.Range(-spread, spread));

            segments[segmentsCount] = new CloudSegment();
            segments[segmentsCount].Init(t, offset);          
            segmentsCount++;
        }

        // A sort already running is not restarted; clearing time lets Update start a new one as
        // soon as it ends.
        if (!sorting)
            StartCoroutine(Sort());
        else
            time = 0;

        GenerateMesh();

        GraphicQuality.clouds = gameObject;
    }

    public void Update()
    {
        if (time > Time.time)
            return;

        if (sorting)
            return;

        time = Time.time + 2.31f;
        StartCoroutine(UpdateClouds());
    }

    public IEnumerator UpdateClouds()
    {
        yield return StartCoroutine(Sort());
        if (lastSortSuccesful)
            UpdateMesh();
    }

    /// <summary>
    /// Takes every distance in one frame, then for each position i swaps in any later segment that
    /// is farther, so the farthest ends up first. It yields after a row once more than 200
    /// comparisons have built up: with 100 segments, rows of 99, 98 and 97 reach 294 before the
    /// first yield.
    /// </summary>
    IEnumerator Sort()
    {
        if (segments == null)
            yield break;

        if (sorting)
            yield break;

        sorting = true;
        lastSortSuccesful = false;

        Vector3 cPos = PlaneCamera.t.position;

        foreach (CloudSegment s in segments)
        {
            // Only the ordering matters; a cloud 3000 units away scores 9000.
            s.dist = Vector3.SqrMagnitude(s.offset - cPos) / 1000;
        }

        yield return null;

        int counter = 0;

        for (int i = 0; i < segmentsCount - 1; i++)
        {
            CloudSegment s1 = segments[i];
            for (int j = i + 1; j < segmentsCount; j++)
            {
                counter++;
                CloudSegment s2 = segments[j];
                if (s1.dist < s2.dist)
                {
                    lastSortSuccesful = true;
                    Swap(j, i);
                    s1 = segments[i];
                }
            }

            if (counter > 200)
            {
                counter = 0;
                yield return null;
            }
        }

        sorting = false;
    }

    void Swap(int a, int b)
    {
        CloudSegment s = segments[a];
        segments[a] = segments[b];
        segments[b] = s;
    }

    /// <summary>
    /// All four vertices of a quad sit at the segment's position and differ only in UV and color.
    /// Vertices go at i*4 in array order, but triangles use the segment's triangle field, which
    /// UpdateMesh relies on after sorting.
    /// </summary>
    void GenerateMesh()
    {
        Vector3[] v=new Vector3[segmentsCount*4];
        int[]tris=new int[segmentsCount*6];
        Vector2[] uvs = new Vector2[segmentsCount * 4];
        Color[] colors = new Color[segmentsCount * 4];

        for (int i=0;i<segmentsCount;i++)
        {
            CloudSegment s = segments[i];

            Vector3 point = s.offset;
             int offsetIndex=i*4;

            v[offsetIndex]=point;
            v[offsetIndex + 1] = point;
            v[offsetIndex + 2] = point;
            v[offsetIndex + 3] = point;

            float cellSize = 1f / 4;

            // Odd segments swap the UVs of corners 2 and 3 relative to even ones.
            if (i % 2 == 1)
            {
                uvs[offsetIndex] = s.uv+new Vector2(1,1)*cellSize;
                uvs[offsetIndex + 1] = s.uv;
                uvs[offsetIndex + 2] = s.uv +new Vector2(1,0) *cellSize;
                uvs[offsetIndex + 3] = s.uv + new Vector2(0, 1) * cellSize; ;
            }
            else
            {
                uvs[offsetIndex] = s.uv + new Vector2(1, 1) * cellSize;
                uvs[offsetIndex + 1] = s.uv;
                uvs[offsetIndex + 3] = s.uv + new Vector2(1, 0) * cellSize;
                uvs[offsetIndex + 2] = s.uv + new Vector2(0, 1) * cellSize;
            }

            colors[offsetIndex] = new Color(1, 0.5f, 1, 1);
            colors[offsetIndex + 1] = new Color(0.7f, 0.5f, 0, 0);
            colors[offsetIndex + 2] = new Color(0.9f, 0,  0.5f,0.65f);
            colors[offsetIndex + 3] = new Color(0.9f, 1, 0.5f,0.65f);

           
            offsetIndex = s.triangle * 4;
            int triangleIndex = i* 6;
            tris[triangleIndex] = offsetIndex;
            tris[triangleIndex+1] = offsetIndex + 3;
            tris[triangleIndex+2] = offsetIndex + 2;

            tris[triangleIndex+3] = offsetIndex + 1;
            tris[triangleIndex+4] = offsetIndex + 2;
            tris[triangleIndex+5] = offsetIndex + 3;
        }

		mesh = GetComponent<MeshFilter>().mesh;
        if(mesh == null)
        {
            mesh = new Mesh();
        }
        // Clear drops the old triangles, so vertex arrays of a different length can be assigned;
        // vertices must be set before triangles.
        GetComponent<MeshFilter>().mesh = null;
        mesh.Clear();
        mesh.vertices = v;
        mesh.triangles = tris;
        mesh.uv = uvs;
        mesh.colors = colors;
        mesh.RecalculateBounds();
        
        GetComponent<MeshFilter>().mesh=mesh;
    }


    /// <summary>
    /// The i-th group of six indices draws the quad of whichever segment is now at position i, so
    /// sorted order becomes draw order while vertex data stays untouched.
    /// </summary>
    void UpdateMesh()
    {
        int[] tris = new int[segmentsCount * 6];
     
        for (int i = 0; i < segmentsCount; i++)
        {
            CloudSegment s = segments[i];           

            int offsetIndex = s.triangle*4;
            int triangleIndex = i * 6;
            tris[triangleIndex] = offsetIndex;
            tris[triangleIndex+1] = offsetIndex + 3;
            tris[triangleIndex+2] = offsetIndex + 2;

            tris[triangleIndex+3] = offsetIndex + 1;
            tris[triangleIndex+4] = offsetIndex + 2;
            tris[triangleIndex+5] = offsetIndex + 3;          
        }

        mesh.triangles = tris;

        GetComponent<MeshFilter>().mesh = mesh;
    }

   
}

[System.Serializable]
public class CloudSegment
{
    public int triangle;
    public float dist;
    public Vector3 offset;
    public Vector2 uv;

    /// <summary>
    /// Shared by all segments, so clouds cycle through the 16 cells of a 4 by 4 atlas, even across
    /// Create calls.
    /// </summary>
    static int uvIndex=0;

    public void Init(int t, Vector3 _offset)
    {
        triangle = t;
        offset=_offset;
        // A uvIndex of 6 gives column 1 and row 2, so uv is (0.25, 0.5).
        uv = 1f/4 * new Vector2(uvIndex / 4, uvIndex % 4);
        uvIndex = (uvIndex + 1) % 16;
        CheckH();
    }

    /// <summary>
    /// Casts a sphere of radius 300 from 500 above the cloud down 2000 units against the ground
    /// layers. A cloud less than 350 above the hit is raised to 350 above it, so y 100 over a hit
    /// at 200 becomes 550.
    /// </summary>
    public void CheckH()
    {
        RaycastHit hit;

        if (Physics.SphereCast(offset + Vector3.up * 500, 300, -Vector3.up, out hit, 2000, AIPilot.groundLayerMask))
        {
            if (offset.y-hit.point.y<350)
            {
                offset.y = hit.point.y + 350;
            }
        }
    }
}
