// Stand-in for the engine (UnityEngine): the copy that Instantiate makes. Like the engine it copies what
// the engine serializes: of the game's scripts their public fields and [SerializeField] ones (not
// [NonSerialized], readonly or static), of the engine's own components all their state. References to
// objects inside the copied tree are pointed at the copy; others stay as they are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly HashSet<string> engineOwned = new HashSet<string> { "destroyed", "awoken", "started", "onEnableCalled", "children", "parentValue" };

        /// Copies the tree; the copy is an asset until the caller registers it.
        public static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = CopyObjects(source, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            return clone;
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.objectName, true);
            go.activeSelfValue = src.activeSelfValue;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add((src.transform, go.transform));
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            foreach (Transform child in src.transform.children) CopyObjects(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool own = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (own ? engineOwned.Contains(f.Name) || f.Name.Contains("<gameObject>") : !Serialized(f)) continue;
                    f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, own));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            // An auto-property marked [field: SerializeField] puts the attribute on a
            // compiler-generated backing field, so this stub skips that field, unlike Unity, which
            // serializes it.
            if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(CompilerGeneratedAttribute))) return false;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            // An array or List whose elements are themselves arrays or Lists passes this check and
            // is copied, unlike Unity, which does not serialize nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == engine && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        static object Copy(object value, Type declared, Dictionary<object, object> map, bool shallow)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), t.GetElementType(), map, shallow), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(Copy(e, t.GetGenericArguments()[0], map, shallow));
                return copy;
            }
            if (shallow || t.Assembly == engine) return value;
            if (!SerializableType(t)) return value;
            // A plain serializable object is copied as its runtime type, and one reached from
            // several fields gives one shared copy. Unity serializes such a field inline by its
            // declared type, so each field gets its own copy. A null field also stays null here,
            // where Unity fills it with a new instance.
            if (map.TryGetValue(value, out object done)) return done;
            object clone = Activator.CreateInstance(t, true);
            map[value] = clone;
            CopyFields(value, clone, map);
            return clone;
        }

        /// A field-by-field copy of an asset (a ScriptableObject, a Material, ...).
        public static object CopyObject(Object original, Dictionary<object, object> map)
        {
            object copy = Activator.CreateInstance(original.GetType(), true);
            map[original] = copy;
            CopyFields(original, copy, map);
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
