// What several scenes hold: the mission generator with its regions (the data file
// Resources/_PARAMETERS/MissionGenerator.prefab.json), and the places where the parts of a scene that
// other scene files fill in are joined to it.
using UnityEngine;

public static partial class SceneTable
{
    /// The mission generator of the intro and the base, with its inspector data.
    static MissionGenerator Generator(GameObject parent)
    {
        var go = (GameObject)Object.Instantiate(Resources.Load("_PARAMETERS/MissionGenerator"));
        go.name = "MissionGenerator";
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go.GetComponent<MissionGenerator>();
    }

    // The menu's settings screen, its cloud save status and its controller selection.
    static partial void MenuSettings(GameObject root, MainMenu menu);
    static partial void MenuCloud(GameObject root, MainMenu menu);
    static partial void MenuSelection(GameObject root, MainMenu menu);

    // The mission's tutorial, radio, music and weather.
    static partial void MissionWorld(GameObject root, Mission mission);

    // The base's shop and ads, and its controller selection.
    static partial void BaseShop(GameObject root, BaseMenu menu);
    static partial void BaseSelection(GameObject root, BaseMenu menu);

    // The base's pilots window, the tutorial's train window.
    static partial void BasePilots(GameObject root, BaseMenu menu);
}
