// The nation choice: a button for each nation sets the player's nation and shows the start screen,
// which names the nation chosen; its start button goes on to the intro (a new player) or the base.
// A new player on a tilt device first sees the joystick screen: tilt or the virtual joystick, then
// on to the intro. A pad picks a nation from the column of nation buttons, then starts or goes back.
using UnityEngine;

public static partial class SceneTable
{
    static void ChooseNation()
    {
        GameObject root = Obj("ChooseNation");
        SelectNationMenu menu = Add<SelectNationMenu>(root);
        menu.mainScreen = Obj("NationScreen", root);
        Add<ControllerSelectionWindow>(menu.mainScreen);
        menu.joysticScreen = Obj("JoystickScreen", root, false);
        GameObject start = Obj("NationStartScreen", root, false);

        GameObject camera = Obj("UICamera");
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(camera).orthographic = true;
        Add<MUI_Input>(camera);

        menu.nationButtons = new GameObject[(int)eNation.num];
        for (int n = 0; n < (int)eNation.num; n++)
        {
            string id = ((eNation)n).ToString().ToUpper();
            GameObject button = menu.nationButtons[n] = Obj("Nation" + id, menu.mainScreen);
            button.transform.localPosition = new Vector3(0, 2 - n, 0);
            Add<BoxCollider>(button);
            Add<ControllerSelectable>(button);
            Add<InitNationOnClick>(button).nation = (eNation)n;
            var showHide = Add<MUI_click_ShowHideObjects>(button);
            showHide.objectToHide = new[] { menu.mainScreen };
            showHide.objectToShow = new[] { start };
            Label("Nation" + id + "Label", button, "tNationName_" + n);
            Add<ShowWhenNation>(Label("ChosenNation" + id, start, "tNationName_" + n).gameObject).nations = new[] { (eNation)n };
        }
        GameObject startGame = Button("StartGame", start, root, "OnStartGame", "tPlay");
        GameObject back = Button("NationBack", start, root, null, "tBack", start, menu.mainScreen);
        back.transform.localPosition = new Vector3(0, -1, 0);
        Add<ControllerSelectionWindow>(start).defaultFirstSelected = startGame;
        Add<BoxCollider>(startGame);
        Add<ControllerSelectable>(startGame);
        Add<BoxCollider>(back);
        Add<ControllerSelectable>(back).action = ControllerInput.eAction.UI_Action_Cancel;

        MUI_Checkbox joystick = Add<MUI_Checkbox>(Obj("UseVirtualJoystick", menu.joysticScreen));
        joystick.check = eCheck.useVirtualJoystick;
        joystick.checkMark = Obj("CheckMark", joystick.gameObject);
        Label("UseVirtualJoystickLabel", joystick.gameObject, "tSetting_useVirtualJoystick");
        var go = Add<MUI_click_LoadScene_Fade>(Obj("JoystickGo", menu.joysticScreen));
        go.sceneName = "Intro";
        Label("JoystickGoLabel", go.gameObject, "tPlay");
    }
}
