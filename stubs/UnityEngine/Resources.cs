// Stand-in for the engine (UnityEngine): Resources. Assets come from the Resources/ folder beside the
// program: a TextAsset from <path>.txt, a prefab from <path>.prefab.json (see Prefab.cs), art (Material,
// Texture2D, AudioClip, Font, Mesh) as a blank placeholder named after the path, where asked for by type
// or where a placeholder file (<path>.<any other extension>) stands; null where nothing fits. Paths are
// read without regard to case, as the engine reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, string> files;

        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Reset() { cache.Clear(); }

        /// Path without extension (lower case) to file, for the files below Root.
        static Dictionary<string, string> Files
        {
            get
            {
                if (files != null) return files;
                files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (!Directory.Exists(Root)) return files;
                foreach (string f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
                {
                    string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                    string key = rel.EndsWith(".prefab.json", StringComparison.OrdinalIgnoreCase)
                        ? rel.Substring(0, rel.Length - ".prefab.json".Length)
                        : rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                    if (!files.ContainsKey(key) || f.EndsWith(".prefab.json")) files[key] = f;
                }
                return files;
            }
        }

        static readonly Type[] art = { typeof(Material), typeof(Texture), typeof(Texture2D), typeof(AudioClip), typeof(Font), typeof(Mesh) };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            path = path.Replace('\\', '/').Trim('/');
            Files.TryGetValue(path, out string file);
            Object asset = null;
            if (file != null)
            {
                if (!cache.TryGetValue(path, out asset))
                {
                    asset = LoadFile(path, file);
                    cache[path] = asset;
                }
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (asset != null && type.IsInstanceOfType(asset)) return asset;
            // Art types never come back null: with no matching file, a blank placeholder named
            // after the path is made and cached, unlike Unity, where a missing asset gives null.
            if (art.Contains(type) && (asset == null || asset is not GameObject))
            {
                string key = type.Name + ":" + path;
                if (!cache.TryGetValue(key, out asset))
                {
                    asset = Placeholder(type, path);
                    cache[key] = asset;
                }
                return asset;
            }
            return null;
        }

        static Object LoadFile(string path, string file)
        {
            string name = Path.GetFileName(path);
            if (file.EndsWith(".prefab.json", StringComparison.OrdinalIgnoreCase)) return Prefab.Load(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt":
                case ".json":
                case ".xml":
                case ".csv":
                case ".bytes":
                    return new TextAsset(File.ReadAllText(file)) { objectName = name };
                case ".mat": return Placeholder(typeof(Material), path);
                case ".ttf": return Placeholder(typeof(Font), path);
                case ".wav":
                case ".ogg": return Placeholder(typeof(AudioClip), path);
                case ".mesh": return Placeholder(typeof(Mesh), path);
                default: return Placeholder(typeof(Texture2D), path);
            }
        }

        static Object Placeholder(Type type, string path)
        {
            var o = (Object)Activator.CreateInstance(type, true);
            o.objectName = Path.GetFileName(path);
            return o;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// The load happens at once, so asset is already set when the request is returned, unlike
        /// Unity, where the asset is ready only once the request has finished loading.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }

        /// Every object of the type that is loaded: assets and the objects of the scenes, inactive ones too.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var list = new List<Object>(cache.Values.Where(type.IsInstanceOfType));
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (type == typeof(GameObject)) list.Add(go);
                else list.AddRange(go.Live().Where(type.IsInstanceOfType));
            }
            return list.ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() { return text; }
    }
}
