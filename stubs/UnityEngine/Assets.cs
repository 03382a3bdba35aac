// Stand-in for the engine (UnityEngine): art assets as plain holders of what the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
        public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
        public static Color GetGlobalColor(string name) { return globals.TryGetValue(name, out object v) ? (Color)v : Color.clear; }
        public static float GetGlobalFloat(string name) { return globals.TryGetValue(name, out object v) ? (float)v : 0f; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        /// <summary>
        /// Unity's Material has no parameterless constructor; this stub allows one, which starts
        /// with no shader and no properties.
        /// </summary>
        public Material() { }

        /// <summary>
        /// Only the name and the properties dictionary are copied, so the copy's mainTextureOffset
        /// starts at zero, unlike Unity, where a material copy keeps the source's texture offset.
        /// </summary>
        public Material(Material source)
        {
            objectName = source.objectName;
            foreach (var p in source.properties) properties[p.Key] = p.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get; set; }

        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) { return properties.TryGetValue(name, out object v) ? (Color)v : Color.white; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public Texture GetTexture(string name) { return properties.TryGetValue(name, out object v) ? (Texture)v : null; }
        public void SetFloat(string name, float value) { properties[name] = value; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }

        public void Clear()
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            triangles = new int[0];
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public class AudioClip : Object
    {
        /// A placeholder clip is silent and lasts one second.
        public float length { get { return 1f; } }
    }

    public class Font : Object
    {
        public Material material { get; set; } = new Material();
    }
}
