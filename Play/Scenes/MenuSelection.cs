// The menu's controller selection: a selection window over the main screen with its buttons in a
// column, Play first, each one selectable and a box that the mouse clicks; Exit answers the cancel
// action. The other screens' windows, where their back button answers it. The UI camera takes the
// mouse clicks and places the action icons.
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
        string[] column = { "Play", "Languages", "Settings", "Credits", "Cloud", "DeleteSave", "About", "Exit" };
        for (int i = 0; i < column.Length; i++)
        {
            GameObject button = menu.mainScreen.transform.Find(column[i]).gameObject;
            button.transform.localPosition = new Vector3(0, 3 - i, 0);
            Add<BoxCollider>(button);
            ControllerSelectable selectable = Add<ControllerSelectable>(button);
            if (i == 0) window.defaultFirstSelected = button;
            if (column[i] == "Exit") selectable.action = ControllerInput.eAction.UI_Action_Cancel;
        }

        // The language buttons (made from their template), the settings in a column, the credits,
        // the community screen and the new language question.
        Add<ControllerSelectable>(menu.langButtonPrefab);
        PadWindow(menu.langButtonArea.transform.parent.gameObject, "LangBack", false);
        PadWindow(menu.settingsScreen, "SettingsBack", true);
        PadWindow(menu.creditsAnchor.transform.parent.gameObject, "CreditsBack", false);
        PadWindow(menu.communityScreen, "CommunityBack", false);
        PadWindow(menu.newLanguageChangeScreen, "NewLanguageNo", false);
    }

    /// A screen that a pad moves through: its labelled buttons selectable, the one named back on the
    /// cancel action, and where it says so, all its objects in a column.
    static void PadWindow(GameObject screen, string back, bool column)
    {
        Add<ControllerSelectionWindow>(screen);
        for (int i = 0; i < screen.transform.childCount; i++)
        {
            GameObject go = screen.transform.GetChild(i).gameObject;
            if (column) go.transform.localPosition = new Vector3(0, 3 - i, 0);
            if (go.transform.Find(go.name + "Label") == null || go.GetComponent<MUI_Slider>() || go.GetComponent<MUI_Checkbox>()) continue;
            ControllerSelectable selectable = Add<ControllerSelectable>(go);
            if (go.name == back) selectable.action = ControllerInput.eAction.UI_Action_Cancel;
        }
    }
}
