// The scene table: for each scene that the game loads, the objects that its jobs run through, with
// their inspector values. No art, no layout.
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

    static TextMesh Text(string name, GameObject parent, bool active = true)
    {
        return Add<TextMesh>(Obj(name, parent, active));
    }
}
