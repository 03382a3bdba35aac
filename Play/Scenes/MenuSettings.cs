// The menu's settings screen: the display, monitor and quality pickers, the sliders and the
// low-resolution check that MUI_data keeps, the controls setup, purchase restore, newsletter and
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

        foreach (eSlider e in new[] { eSlider.music, eSlider.Sfx, eSlider.radioVolume, eSlider.HUDTransparency, eSlider.menuAlpha })
        {
            GameObject go = Obj(e + "Slider", s);
            Add<BoxCollider>(go);
            MUI_Slider slider = Add<MUI_Slider>(go);
            slider.slider = e;
            slider.knob = Obj("Knob", go).transform;
        }
        MUI_Checkbox lowRes = Add<MUI_Checkbox>(Obj("LowRes", s));
        lowRes.check = eCheck.lowRes;
        lowRes.checkMark = Obj("CheckMark", lowRes.gameObject);

        ws.checkboxFullScreen = Checkbox("Fullscreen", s, "OnSwitchFullscreen");
        Picker(s, "Resolution", out ws.resolutionLabel, out ws.resolutionValue, out ws.resolutionPrev, out ws.resolutionNext, out ws.resolutionPrev_off, out ws.resolutionNext_off);
        Picker(s, "Monitor", out ws.monitorLabel, out ws.monitorValue, out ws.monitorPrev, out ws.monitorNext, out ws.monitorPrev_off, out ws.monitorNext_off);
        Picker(s, "Quality", out ws.qualityLabel, out ws.qualityValue, out ws.qualityPrev, out ws.qualityNext, out ws.qualityPrev_off, out ws.qualityNext_off);
        ws.buttonApplyResolution = Button("ApplyResolution", s, s, "OnApplyResolutionChanges", "tApply");

        Button("ControlsSetup", s, s, "OnShowControlsSetup", "tControlsSetup");
        ws.restorePurchasesButton = Button("RestorePurchases", s, s, "OnClickRestorePurchases", "tRestorePurchases");
        Button("Privacy", s, s, "OnManageUnityPrivacy", "tPrivacy");
        ws.newsletterCheckbox = Checkbox("Newsletter", s, "OnChangedSignToNewsletterCheckbox");
        ws.newsletterInfo = Obj("NewsletterInfo", s);
        ws.newsletterDisabled = Obj("NewsletterDisabled", s);

        var code = Add<MUI_click_CallFunction_String>(Obj("MissionCode", s));
        code.target = s;
        code.functionName = "OnClickMissionCode";
        ws.missionTestCode = Obj("MissionTestCode", s);

        ws.buttonSkipTutorial = new[] { Obj("SkipTutorial", s) };
        ws.buttonHideIfSkipTutorial = new[] { Obj("HideIfSkipTutorial", s) };
        ws.testButtons = new[] { Obj("TestButtons", s) };
        ws.testCheckboxForceNightMission = Add<CloudSave_Checkbox>(Obj("TestForceNightMission", s));
        ws.testInputSetMissionNum = Add<MUI_InputText>(Obj("TestMissionNum", s));
        ws.testButtonSetMissionNum = Obj("TestSetMissionNum", s);
        ws.testButtonSetFinishedMissions = Obj("TestSetFinishedMissions", s);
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
