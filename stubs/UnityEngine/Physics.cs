// Stand-in for the engine (UnityEngine): colliders, layers and Physics casts against the colliders' boxes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// The collider's box in the object's own space.
        protected virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.one); }

        public Bounds bounds { get { return Renderer.WorldBounds(transform, LocalBounds()); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        protected override Bounds LocalBounds() { return new Bounds(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// A sphere is cast against here as a cube of side 2 × radius, so a ray past the sphere
        /// near a corner still hits. Unity tests the sphere itself.
        /// </summary>
        protected override Bounds LocalBounds() { return new Bounds(center, Vector3.one * radius * 2f); }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        protected override Bounds LocalBounds()
        {
            // Casts test only the box around the mesh's vertices, not its triangles as Unity does.
            return sharedMesh != null && sharedMesh.vertices.Length > 0 ? sharedMesh.bounds : base.LocalBounds();
        }
    }

    /// Layers by number; the names are the project's (Ground 8, Hull 9) beside the engine's own.
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Hull" };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(new Ray(origin, direction), 0f, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray, 0f, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(new Ray(origin, direction), radius, out hitInfo, maxDistance, layerMask);
        }

        /// The nearest enabled collider on an active object of the layers asked for, its box grown by the radius;
        /// as in the engine, not one that the cast starts inside.
        static bool Cast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = maxDistance;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    // Triggers are always skipped here. Unity's casts hit triggers unless
                    // Physics.queriesHitTriggers is turned off or a trigger option says otherwise.
                    if (!c.enabled || c.isTrigger) continue;
                    Bounds b = c.bounds;
                    b.extents += Vector3.one * radius;
                    if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > best) continue;
                    best = d;
                    found = true;
                    // For a SphereCast this point is the sphere's centre at impact, on the grown
                    // box. Unity gives the contact point on the collider's surface.
                    Vector3 p = ray.GetPoint(d);
                    hitInfo = new RaycastHit { point = p, distance = d, collider = c, normal = Normal(b, p) };
                }
            }
            return found;
        }

        static Vector3 Normal(Bounds b, Vector3 p)
        {
            Vector3 local = p - b.center, e = b.extents;
            float bx = Mathf.Abs(Mathf.Abs(local.x) - e.x), by = Mathf.Abs(Mathf.Abs(local.y) - e.y), bz = Mathf.Abs(Mathf.Abs(local.z) - e.z);
            if (by <= bx && by <= bz) return new Vector3(0, Mathf.Sign(local.y), 0);
            if (bx <= bz) return new Vector3(Mathf.Sign(local.x), 0, 0);
            return new Vector3(0, 0, Mathf.Sign(local.z));
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;

        /// The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.activeInHierarchy && go.CompareTag("MainCamera") && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

        /// Pixels from the bottom left, and the distance in front of the camera as z.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            float halfH = orthographic ? orthographicSize : Mathf.Abs(p.z) * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * Aspect;
            if (halfH <= 0f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, p.z);
            return new Vector3((p.x / halfW * 0.5f + 0.5f) * Screen.width, (p.y / halfH * 0.5f + 0.5f) * Screen.height, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
            if (orthographic)
            {
                Vector3 o = transform.TransformPoint(new Vector3(nx * orthographicSize * Aspect, ny * orthographicSize, 0f));
                return new Ray(o, transform.forward);
            }
            float t = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 dir = transform.TransformDirection(new Vector3(nx * t * Aspect, ny * t, 1f));
            return new Ray(transform.position, dir);
        }
    }
}
