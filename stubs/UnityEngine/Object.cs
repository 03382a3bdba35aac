// Stand-in for the engine (UnityEngine): Object, the base of everything the engine holds.
// A destroyed Object compares equal to null and is false in `if (obj)`, as the game expects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        internal string objectName;
        readonly int instanceId = ++nextId;

        public string name
        {
            get { return this is Component c && c.gameObject is not null ? c.gameObject.objectName : objectName; }
            set { if (this is Component c && c.gameObject is not null) c.gameObject.objectName = value; else objectName = value; }
        }

        public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other is null && destroyed; }
        public override int GetHashCode() { return instanceId; }
        /// <summary>
        /// The type is given by its short name here, such as "Player (GameObject)". Unity writes
        /// the full type name, such as "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, (position, rotation));
        }
        public static Object Instantiate(Object original) { return Clone(original, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, (position, rotation)); }

        static Object Clone(Object original, (Vector3, Quaternion)? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                // A plain asset (ScriptableObject, Material, ...): a field-by-field copy.
                var map0 = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                Object copy = (Object)Cloner.CopyObject(original, map0);
                copy.objectName = original.objectName + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Cloner.CloneTree(source, map);
            clone.objectName = source.objectName + "(Clone)";
            Transform t = clone.transform;
            if (pose.HasValue)
            {
                t.localPosition = pose.Value.Item1;
                t.localRotation = pose.Value.Item2;
            }
            Engine.Register(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        // ---- Destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        /// Active objects of the loaded scenes only, as the engine gives.
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) { list.Add(go); continue; }
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && (c is not Behaviour b || b.enabled)) list.Add(c);
            }
            // Typed as the type asked for, so the caller may cast it to that array type, as the engine allows.
            Array typed = Array.CreateInstance(type, list.Count);
            Array.Copy(list.ToArray(), typed, list.Count);
            return (Object[])typed;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.objectName = "";
            return so;
        }
    }
}
