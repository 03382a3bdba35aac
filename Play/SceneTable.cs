// The scene table: for each scene that the game loads, the objects that its scripts and its buttons
// need, with their inspector values. No art, no layout. A scene's scripts wake once all its objects are made,
// so the values set here are there in their Awake, as a scene's inspector values are.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneTable
{
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);

    public static bool Build(string name)
    {
        if (!scenes.TryGetValue(name, out Action build)) return false;
        build();
        return true;
    }

    // ---- helpers for the scene files ----

    /// An object under the parent (or a root), active unless said otherwise.
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// A text, with the renderer that shows it.
    static TextMesh Text(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        Add<MeshRenderer>(go);
        return Add<TextMesh>(go);
    }

    /// A text that shows the translation of its key.
    static TextMesh Label(string name, GameObject parent, string key)
    {
        TextMesh text = Text(name, parent);
        text.text = key;
        Add<Translate>(text.gameObject);
        return text;
    }
}
