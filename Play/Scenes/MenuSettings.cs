// The menu's settings screen: the display, monitor and quality pickers, the checks and sliders that
// MUI_data keeps, the controls setup (where a pad can be set up), purchase restore, newsletter and
// privacy buttons, the mission code and the tester tools (hidden). GraphicQuality and ButtonsAlpha,
// which apply the low-resolution check and the buttons' alpha, run on the menu.
using UnityEngine;

public static partial class SceneTable
{
    static partial void MenuSettings(GameObject root, MainMenu menu)
    {
        Add<GraphicQuality>(root);
        Add<ButtonsAlpha>(root);

        GameObject s = menu.settingsScreen;
        WindowSettings ws = Add<WindowSettings>(s);
        Button("Settings", menu.mainScreen, root, null, "tSettings", menu.mainScreen, s);
        Button("SettingsBack", s, root, "SaveSettings", "tBack", s, menu.mainScreen);

        SettingsControls(s);

        ws.checkboxFullScreen = Checkbox("Fullscreen", s, "OnSwitchFullscreen");
        Picker(s, "Resolution", out ws.resolutionLabel, out ws.resolutionValue, out ws.resolutionPrev, out ws.resolutionNext, out ws.resolutionPrev_off, out ws.resolutionNext_off);
        Picker(s, "Monitor", out ws.monitorLabel, out ws.monitorValue, out ws.monitorPrev, out ws.monitorNext, out ws.monitorPrev_off, out ws.monitorNext_off);
        Picker(s, "Quality", out ws.qualityLabel, out ws.qualityValue, out ws.qualityPrev, out ws.qualityNext, out ws.qualityPrev_off, out ws.qualityNext_off);
        ws.buttonApplyResolution = Button("ApplyResolution", s, s, "OnApplyResolutionChanges", "tApply");

        Condition(Button("ControlsSetup", s, s, "OnShowControlsSetup", "tControlsSetup"), s, "CanShowControllerSetupButton");
        ws.restorePurchasesButton = Button("RestorePurchases", s, s, "OnClickRestorePurchases", "tRestorePurchases");
        Button("Privacy", s, s, "OnManageUnityPrivacy", "tPrivacy");
        ws.newsletterCheckbox = Checkbox("Newsletter", s, "OnChangedSignToNewsletterCheckbox");
        ws.newsletterInfo = Obj("NewsletterInfo", s);
        ws.newsletterDisabled = Obj("NewsletterDisabled", s);

        var code = Add<MUI_click_CallFunction_String>(Obj("MissionCode", s));
        code.target = s;
        code.functionName = "OnClickMissionCode";
        ws.missionTestCode = Obj("MissionTestCode", s);

        ws.testButtons = new[] { Obj("TestButtons", s) };
        ws.testCheckboxForceNightMission = Add<CloudSave_Checkbox>(Obj("TestForceNightMission", s));
        ws.testInputSetMissionNum = Add<MUI_InputText>(Obj("TestMissionNum", s));
        ws.testButtonSetMissionNum = Obj("TestSetMissionNum", s);
        ws.testButtonSetFinishedMissions = Obj("TestSetFinishedMissions", s);
    }

    /// The settings' checkboxes and sliders (those MUI_data keeps), each with its label and a box that
    /// the mouse clicks; the pad's helpers, its vibration and the touch steering are shown where the
    /// settings window (WindowSettings, on s) says.
    static void SettingsControls(GameObject s)
    {
        foreach (eCheck e in new[] { eCheck.subtitles, eCheck.voiceDE, eCheck.tVibration, eCheck.InGameHelpers, eCheck.InGameHelperSwap,
            eCheck.HUDTemp, eCheck.lowRes, eCheck.autoShoot, eCheck.disableAim, eCheck.frontPitchControl, eCheck.useVirtualJoystick,
            eCheck.invertYinExterior, eCheck.missionLevelHard })
        {
            MUI_Checkbox box = Add<MUI_Checkbox>(Setting(s, e + "Check", e.ToString()));
            box.check = e;
            box.checkMark = Obj("CheckMark", box.gameObject);
        }
        foreach (eSlider e in System.Enum.GetValues<eSlider>())
        {
            MUI_Slider slider = Add<MUI_Slider>(Setting(s, e + "Slider", e.ToString()));
            slider.slider = e;
            slider.knob = Obj("Knob", slider.gameObject).transform;
        }
    }

    /// A setting's object with its box and label, shown where its condition holds.
    static GameObject Setting(GameObject s, string name, string setting)
    {
        GameObject go = Obj(name, s);
        Add<BoxCollider>(go);
        Label(name + "Label", go, "tSetting_" + setting);
        string condition = setting switch
        {
            "tVibration" => "CanShowVibrationCheckbox",
            "InGameHelpers" or "InGameHelperSwap" or "UiTransparency" => "CanShowControlsHelpersCheckbox",
            "useVirtualJoystick" or "accSensitivity" or "touchJoystickSize" => "CanNotShowControllerSetupButton",
            _ => null,
        };
        if (condition != null) Condition(go, s, condition);
        return go;
    }

    /// Shows the object only where the target's Condition_ function says (the settings window's, the
    /// base menu's).
    static void Condition(GameObject go, GameObject target, string condition)
    {
        var when = Add<ShowWhenScriptConditionResult>(go);
        when.target = target;
        when.function = "Condition_" + condition;
    }

    /// A picker of the settings window (Resolution, Monitor, Quality): its value (a text with a shadow),
    /// its buttons to the previous and next choice, which call On{Prev|Next}{name}, and their places
    /// shown where there is no choice that way.
    static void Picker(GameObject s, string name, out GameObject label, out TextMesh value, out GameObject prev, out GameObject next,
        out GameObject prevOff, out GameObject nextOff)
    {
        label = Obj(name + "Label", s);
        value = Text(name + "Value", s);
        Add<MUI_CreateTextShadow>(value.gameObject);
        prev = Button(name + "Prev", s, s, "OnPrev" + name, "<");
        next = Button(name + "Next", s, s, "OnNext" + name, ">");
        prevOff = Obj(name + "PrevOff", s);
        nextOff = Obj(name + "NextOff", s);
    }

    /// A checkbox whose click tells the target's function its new state.
    static CloudSave_Checkbox Checkbox(string name, GameObject target, string function)
    {
        CloudSave_Checkbox box = Add<CloudSave_Checkbox>(Obj(name, target));
        box.target = target;
        box.function = function;
        return box;
    }
}
