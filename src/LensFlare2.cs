/*
 * Builds one mesh of five square flare elements, each a scaled quad with its own colour and one
 * quarter of a 2x2 texture sheet, and hands it to the MeshFilter in Start. On night missions the
 * colours are dimmed. Each frame, Update passes the sun direction in camera space and a brightness
 * falloff to shaders as global values. It also places the object 4 units from its parent, against
 * the sun's forward.
 */
using UnityEngine;

public class LensFlare2 : MonoBehaviour
{
    private Mesh mesh;

    public Vector3[]    vertices;
    public Color[]      colors;
    public Vector2[]    uv;
    public int[]        triangles;

    private Vector3[] vert = new Vector3[] 
    { 
        new Vector3(-0.5f, -0.5f, 0), 
        new Vector3(-0.5f,  0.5f, 0),
        new Vector3( 0.5f,  0.5f, 0),
        new Vector3( 0.5f, -0.5f, 0) 
    };
    
    private Vector2[] uvs = new Vector2[]
    {
        new Vector2(0, 0),
        new Vector2(0, 1),
        new Vector2(1, 1),
        new Vector2(1, 0)
    };
    
    private int[] triangle = new int[] { 0, 1, 2, 0, 2, 3 };
    
    /// <summary>
    /// This, uvIndex and scale each hold one entry per element, five in all.
    /// </summary>
    private Color[] color = new Color[]
    {
        new Color(0.3f, 0.27f, 0, 0.1f),
        new Color(0.2f, 0   , 1, 0.3f),
        new Color(0.3f, 0,    0, 0.4f),
        new Color(0.3f, 0,  0.5f, 1),
        new Color(0, 0, 1, 0.8f)
    };
    
    /// <summary>
    /// Picks each element's cell on the 2x2 sheet: u is the index mod 2, v is the index divided by
    /// 2, and both are halved below.
    /// </summary>
    private int[] uvIndex = new int[]
    {
        0, 3, 1, 3, 0
    };
    
    private float[] scale = new float[]
    {
        0.6f, 0.4f, 2.5f, 1, 0.4f
    };

    public void Start()
    {
        CreateMesh();
        UpdateMesh();
    }
    
    public void Update()
    {
        if (PlaneCamera.t == null || Weather.sun == null) return;
        
        // Calculate occlusion by dot product

        float x =  Vector3.Dot(PlaneCamera.t.right, Weather.sun.forward);
        float y =  Vector3.Dot(PlaneCamera.t.up, Weather.sun.forward);
        // z is 1 when the camera looks straight into the sun; squared it drops off fast when
        // looking away, and it is 0 with the sun behind the camera.
        float z = Mathf.Max(0, -Vector3.Dot(PlaneCamera.t.forward, Weather.sun.forward));

        // x and y are the sun's forward projected onto the camera's right and up axes.
        Shader.SetGlobalVector("_FlareDir", (Vector3.right * x + Vector3.up * y));
        Shader.SetGlobalFloat("_FlareMul", z*z);
        
        transform.position = transform.parent.position - Weather.sun.forward * 4;
    }

    public void CreateMesh()
    {
        vertices = new Vector3[20];
        colors = new Color[20];
        uv = new Vector2[20];
        triangles = new int[30];
        
        int i = 0;
        
        for (i = 0; i < 20; i++)
        {
            // Vertex i is corner i%4 of element i/4; i 9 gives corner (-0.5,0.5) scaled by 2.5,
            // and uvIndex 1 maps to cell (1,0), which plus corner uv (0,1) and halved gives
            // (0.5,0.5).
            vertices[i] = vert[i % 4] * scale[i / 4];
            uv[i] = new Vector2(uvIndex[i / 4] % 2, uvIndex[i / 4] / 2) + uvs[i % 4];
            uv[i] *= 0.5f;
            colors[i] = color[i / 4];
            // At night, red and green drop to 10% and blue to 30%.
            if (MissionGenerator.nightMission)
            {
                colors[i].r *= 0.1f;
                colors[i].g *= 0.1f;
                colors[i].b *= 0.3f;
            }
        }

        for (i = 0; i < 30; i++)
        {
            // Index i belongs to quad i/6 and reuses the two-triangle pattern, offset by 4
            // vertices per quad; i 7 gives 4 + 1 = 5.
            triangles[i] = i / 6 * 4 + triangle[i % 6];
        }

        mesh = new Mesh();
        mesh.vertices  = vertices;
        mesh.uv        = uv;
        mesh.colors    = colors;
        mesh.triangles = triangles;
        
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }

    public void UpdateMesh()
    {
        MeshFilter m = GetComponent<MeshFilter>();

        if (m == null) {
            Debug.LogError("MeshFilter not found!");
            return;
        }

        // Relies on CreateMesh having built mesh first, as Start does.
        m.mesh = mesh;
    }
}
