// The menu's cloud save status line and the message box that tells of differing saves, where
// CloudSave_Game looks for them ("MUI_Camera/MENU/Anchor lower left/Cloud_Status_Text",
// "MUI_Camera/CloudConflictMessage"); the box's button opens the cloud save scene.
using UnityEngine;

public static partial class SceneTable
{
    static partial void MenuCloud(GameObject root, MainMenu menu)
    {
        GameObject mui = Obj("MUI_Camera");
        Text("Cloud_Status_Text", Obj("Anchor lower left", Obj("MENU", mui)));
        GameObject conflict = Obj("CloudConflictMessage", mui, false);
        Label("CloudConflictText", conflict, "tCloudSavesConflict");
        Button("CloudConflictCloud", conflict, root, "OnCloud", "tCloud");
    }
}
