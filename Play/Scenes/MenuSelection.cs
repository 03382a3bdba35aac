// The menu's controller selection: a selection window over the main screen with its buttons in a
// column, Play first, each one selectable and a box that the mouse clicks; Exit answers the cancel
// action. The UI camera takes the mouse clicks and places the action icons.
using UnityEngine;

public static partial class SceneTable
{
    static partial void MenuSelection(GameObject root, MainMenu menu)
    {
        GameObject camera = Obj("UICamera");
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(camera).orthographic = true;
        Add<MUI_Input>(camera);

        var window = Add<ControllerSelectionWindow>(menu.mainScreen);
        string[] column = { "Play", "Languages", "Credits", "Cloud", "DeleteSave", "About", "Exit" };
        for (int i = 0; i < column.Length; i++)
        {
            GameObject button = menu.mainScreen.transform.Find(column[i]).gameObject;
            button.transform.localPosition = new Vector3(0, 3 - i, 0);
            Add<BoxCollider>(button);
            ControllerSelectable selectable = Add<ControllerSelectable>(button);
            if (i == 0) window.defaultFirstSelected = button;
            if (column[i] == "Exit") selectable.action = ControllerInput.eAction.UI_Action_Cancel;
        }
    }
}
