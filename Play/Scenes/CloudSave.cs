// The cloud save scene (CloudSave_Config.cloudSaveSceneName): the cloud save's game side, which the
// cloud save's screens ask for the save, and the button back to the menu.
using UnityEngine;

public static partial class SceneTable
{
    static void CloudSave()
    {
        GameObject cloud = Obj("CloudSave");
        Add<CloudSave_Game>(cloud);
        Button("CloudBack", Obj("CloudScreen"), cloud, "BackToMainMenuScene", "tBack");
    }
}
