/*
 * Draws speed streaks while the player's throttle is above 1.01. Init builds a 50-triangle mesh
 * once. LateUpdate moves it onto the camera and sets global shader values: _SpeedY scrolls with
 * throttle, wraps at 2 and flips sign in back-cannons mode, and _SpeedA is throttle minus one.
 */
using UnityEngine;

public class Speed : MonoBehaviour
{
	private float offset = 0;
	private Renderer r;
	private int dropsCount = 50;
    private Vector3[] vertices;
    private int[] triangles;
    private Vector2[] uv;
	
	public void Awake()
	{
		this.r = this.GetComponent<Renderer>();
	}
	public void Start()
	{
		Init();	
	}
	public void LateUpdate()
	{		
		PlaneBody p = PlaneSteering.GetPlane();
		
		if(p == null || p.GetTrottle() < 1.010f)
		{
			r.enabled = false;
			return;
		}
		
		r.enabled = true;
		this.transform.position = PlaneCamera.t.position;
		this.transform.rotation = PlaneCamera.t.rotation;	
		
		// Skipped while paused, so the streaks stop scrolling.
		if(Time.timeScale > 0)
		{
			// At throttle 1.5, a 0.1 s frame adds 0.15, and a value of 2.1 wraps to 0.1.
			offset += Time.deltaTime * p.GetTrottle();
			if(offset > 2.0f)
				offset -= 2.0f;
				
			Shader.SetGlobalFloat("_SpeedY", offset * (PlaneSteering.IsInBackCannonsMode()? -1 : 1));
			Shader.SetGlobalFloat("_SpeedA", p.GetTrottle()-1);			
		}	
	}

    public void Init()
	{		
        int count = dropsCount;
		
        float d = 50.0f;

        vertices = new Vector3[count * 3];
        uv = new Vector2[count * 3];
        triangles = new int[count * 3];
		
        for (int i = 0; i < count; i++)
        {
            float x = Random.Range(-d, d);
            float y = Random.Range(-d, d)/2.0f;
            float z = Random.Range(300.0f, 200.0f);
				
            int j = i * 3;
            int j2 = j + 1;
            int j3 = j2 + 1;
			
			float r = 0.02f;
			// Each streak is a thin triangle with a far tip. Its two base points sit at z 0,
			// offset from (x, y) by 2% of the perpendicular (-y, x), so the base widens with
			// distance from the view axis.
			vertices[j] = new Vector3(x, y, z);
            vertices[j2] = new Vector3(x - y*r, y + x*r, 0.0f);
            vertices[j3] = new Vector3(x + y*r, y - x*r, 0.0f);
            triangles[j] = j;
            triangles[j2] = j2;
            triangles[j3] = j3;

            // U picks one of three columns and V one of five rows, cycling with the streak index.
            float U = (i % 3) * 0.333f;
            float V = (i % 5) * 0.7f;
            uv[j] = new Vector2(U + 0.15f, V + 1);
            uv[j2] = new Vector2(U, V);
            uv[j3] = new Vector2(U+0.333f , V);
			
        }
 
        UpdateMesh();
    }
	
	public void UpdateMesh()
	{
		MeshFilter mf = GetComponent<MeshFilter>();
        if (mf == null)
        {
            Debug.LogError("MeshFilter not found!");
            return;
        }
        mf.mesh = new Mesh();
        Mesh mesh = mf.sharedMesh;
        if (mesh == null)
        {
            mesh = new Mesh();
        }
        else
        {
			mesh.Clear();
        }

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
	}
}
