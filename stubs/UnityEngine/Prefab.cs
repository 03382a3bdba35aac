// Stand-in for the engine (UnityEngine): reads a prefab data file, Resources/<path>.prefab.json:
//   { "name": "...", "active": true, "tag": "...", "layer": 0,
//     "position": [x, y, z], "rotation": [x, y, z] (Euler degrees), "scale": [x, y, z],  (all local)
//     "components": [ { "type": "TypeName", "enabled": true, "fields": { "field": value, ... } } ],
//     "children": [ { ...the same... } ] }
// A field's value is read as the field's type: numbers, strings, enums by name, booleans; vectors,
// quaternions (Euler) and colors as arrays; arrays and lists as arrays; a [Serializable] class as an
// object of its fields. A field that refers to an object names a child inside the file by its path of
// names ("." for the root), or else an asset by its Resources path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    static class Prefab
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static GameObject Load(string file)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            var pending = new List<(Component, JsonElement)>();
            GameObject root = Build(doc.RootElement, null, pending, Path.GetFileName(file).Replace(".prefab.json", ""));
            foreach (var (c, fields) in pending) SetFields(c, fields, root);
            return root;
        }

        static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> pending, string defaultName)
        {
            var go = new GameObject(Str(e, "name") ?? defaultName, true);
            if (e.TryGetProperty("active", out JsonElement a)) go.activeSelfValue = a.GetBoolean();
            if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (parent != null) go.transform.SetParent(parent, false);
            if (e.TryGetProperty("position", out JsonElement p)) go.transform.localPosition = (Vector3)Read(p, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out JsonElement r)) go.transform.localRotation = (Quaternion)Read(r, typeof(Quaternion), null);
            if (e.TryGetProperty("scale", out JsonElement s)) go.transform.localScale = (Vector3)Read(s, typeof(Vector3), null);
            if (e.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    string typeName = Str(c, "type");
                    Type type = FindType(typeName) ?? throw new InvalidDataException("No component type " + typeName);
                    Component comp = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                    if (c.TryGetProperty("enabled", out JsonElement en) && comp is Behaviour b) b.enabled = en.GetBoolean();
                    if (c.TryGetProperty("fields", out JsonElement fields)) pending.Add((comp, fields));
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement c in children.EnumerateArray()) Build(c, go.transform, pending, "GameObject");
            return go;
        }

        static string Str(JsonElement e, string name) { return e.TryGetProperty(name, out JsonElement v) ? v.GetString() : null; }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
                .FirstOrDefault(x => x != null);
            if (t != null) types[name] = t;
            return t;
        }

        static void SetFields(object target, JsonElement fields, GameObject root)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                FieldInfo f = null;
                for (Type t = target.GetType(); t != null && f == null; t = t.BaseType)
                    f = t.GetField(p.Name, Fields | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, Read(p.Value, f.FieldType, root));
                    continue;
                }
                // Any field found by name is set, private ones without [SerializeField] included,
                // and a writable property is set where no field matches. Unity's serializer sets
                // neither of these.
                PropertyInfo prop = target.GetType().GetProperty(p.Name, Fields);
                if (prop == null || !prop.CanWrite) throw new InvalidDataException(target.GetType().Name + " has no field " + p.Name);
                prop.SetValue(target, Read(p.Value, prop.PropertyType, root));
            }
        }

        static float F(JsonElement a, int i) { return a.GetArrayLength() > i ? a[i].GetSingle() : 0f; }

        static object Read(JsonElement v, Type type, GameObject root)
        {
            // A JSON null leaves an array, a list or a [Serializable] class field null. Unity's
            // serializer never leaves those null after loading; it gives an empty or default
            // instance.
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            if (type.IsPrimitive) return Convert.ChangeType(v.GetDouble(), type);
            if (type == typeof(Vector2)) return new Vector2(F(v, 0), F(v, 1));
            if (type == typeof(Vector3)) return new Vector3(F(v, 0), F(v, 1), F(v, 2));
            if (type == typeof(Vector4)) return new Vector4(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
            if (type == typeof(Quaternion)) return Quaternion.Euler(F(v, 0), F(v, 1), F(v, 2));
            if (type == typeof(Color)) return new Color(F(v, 0), F(v, 1), F(v, 2), v.GetArrayLength() > 3 ? F(v, 3) : 1f);
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                Array arr = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray()) arr.SetValue(Read(item, et, root), i++);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in v.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0], root));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type)) return Reference(v.GetString(), type, root);
            object obj = Activator.CreateInstance(type, true);
            SetFields(obj, v, root);
            return obj;
        }

        static Object Reference(string path, Type type, GameObject root)
        {
            Transform inside = path == "." ? root.transform : root.transform.Find(path);
            if (inside != null)
            {
                if (type == typeof(GameObject)) return inside.gameObject;
                if (typeof(Component).IsAssignableFrom(type)) return inside.GetComponent(type);
            }
            Object asset = Resources.Load(path, type == typeof(Object) ? typeof(Object) : type);
            if (asset == null) throw new InvalidDataException("No child or asset " + path + " for a field of type " + type.Name);
            return asset;
        }
    }
}
