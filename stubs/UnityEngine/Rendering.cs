// Stand-in for the engine (UnityEngine): renderers, text, lights, particles and audio as plain holders
// of what the game sets and reads. Nothing is drawn or heard.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = { new Material() };

        public bool enabled { get; set; } = true;
        /// <summary>
        /// Returns the stored Material itself, unlike Unity, where reading material gives this
        /// renderer its own copy, so a change made through it here also reaches any other renderer
        /// holding that Material.
        /// </summary>
        public Material material { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; } }
        public Material[] materials { get { return mats; } set { mats = value; } }

        /// The world box of the object's mesh, or of a unit box where it has none.
        public Bounds bounds
        {
            get
            {
                Mesh mesh = GetComponent<MeshFilter>()?.sharedMesh;
                Bounds local = mesh != null && mesh.vertices.Length > 0 ? mesh.bounds : LocalBounds();
                return WorldBounds(transform, local);
            }
        }

        /// A text is as wide as its longest line, a character size a character, and a line high a line.
        protected virtual Bounds LocalBounds()
        {
            TextMesh text = GetComponent<TextMesh>();
            if (text == null) return new Bounds(Vector3.zero, Vector3.one);
            string[] lines = text.text.Split('\n');
            int width = 0;
            foreach (string l in lines) width = System.Math.Max(width, l.Length);
            return new Bounds(Vector3.zero, new Vector3(width * text.characterSize, lines.Length * text.characterSize * text.lineSpacing, 0f));
        }

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            Vector3 mn = local.min, mx = local.max;
            var b = new Bounds(t.TransformPoint(mn), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
            return b;
        }
    }

    public class MeshRenderer : Renderer { }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh
        {
            // With a shared mesh set, this returns that same Mesh, unlike Unity, which hands back
            // a duplicate and assigns it; only the no-mesh case, a new empty Mesh that is then
            // assigned, works as in Unity.
            get { return sharedMesh ?? (sharedMesh = new Mesh()); }
            set { sharedMesh = value; }
        }
    }

    public enum TextAnchor { }

    public enum TextAlignment { }

    /// A 3D text; what the screen shows is its text.
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        bool playing;
        float playStart;

        /// A clip plays for its length (unscaled time), a looped one until stopped.
        public bool isPlaying { get { return playing && clip != null && (loop || Time.unscaledTime < playStart + clip.length); } }

        public void Play() { playing = clip != null; playStart = Time.unscaledTime; }
        public void Stop() { playing = false; }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float value) { return new MinMaxCurve { constant = value }; }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
            public MinMaxCurve startRotation { get { return system.startRotation; } set { system.startRotation = value; } }
            public float startSpeedMultiplier { get { return system.startSpeedMultiplier; } set { system.startSpeedMultiplier = value; } }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rateOverTime { get { return system.rateOverTime; } set { system.rateOverTime = value; } }
        }

        int maxParticles = 1000;
        MinMaxCurve startRotation, rateOverTime = 10f;
        float startSpeedMultiplier = 1f;
        Particle[] particles = new Particle[0];

        /// Seconds into the effect.
        public float time { get; set; }

        public MainModule main { get { return new MainModule { system = this }; } }
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only marks the system as playing and emits nothing, so GetParticles gives back only what
        /// SetParticles stored, unlike Unity, where a playing system emits particles as time
        /// passes.
        /// </summary>
        public void Play() { isPlaying = true; }

        public int GetParticles(Particle[] buffer)
        {
            int n = System.Math.Min(buffer.Length, particles.Length);
            System.Array.Copy(particles, buffer, n);
            return n;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles = new Particle[size];
            System.Array.Copy(buffer, particles, size);
        }
    }
}
