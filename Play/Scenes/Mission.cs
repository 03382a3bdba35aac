// The mission scene: the mission with its objectives, and the windows its end opens: the fail window,
// the complete window with the rewards, and the question of the bonus round; the steering of the
// player's planes with its camera, the HUD and the in-game menu. The location, the player's planes and the squadrons
// come from what the mission generator made before the scene loads.
using UnityEngine;

public static partial class SceneTable
{
    static void MissionScene()
    {
        GameObject root = Obj("Mission");
        Add<InitiateLayerMasks>(Obj("LayerMasks", root));
        Mission mission = Add<Mission>(root);
        GameObject hud = Obj("InGameUI", root);
        mission.goalText = Text("Objectives", hud);
        mission.goalSymbol = new Renderer[5];
        for (int i = 0; i < 5; i++) mission.goalSymbol[i] = Add<MeshRenderer>(Obj("ObjectiveSymbol" + i, hud));

        GameObject fail = Obj("FailWindow", root, false);
        mission.failButton = ShowButton("FailButton", root, hud, fail);
        mission.failText = Text("FailText", fail);
        ToBase(Button("FailBase", fail, null, null, "tBackToBase"), fail);

        GameObject complete = Obj("CompleteWindow", root, false);
        mission.completeButton = ShowButton("CompleteButton", root, hud, complete);
        Label("CompleteTitle", complete, "tMissionCompleted");
        // By Mission.Print's slots: the reward paid in gold, silver, fuel and exp, the bonus round's
        // silver and exp, the exp for no damage, the premium mission's gold and the base's cost.
        string[] slots = { "Gold", "Silver", "Fuel", "Exp", "BonusSilver", "BonusExp", "NoDamageExp", "PremiumGold", "BaseCost" };
        mission.reward = new TextMesh[slots.Length];
        for (int i = 0; i < slots.Length; i++) mission.reward[i] = Text(slots[i], complete);
        mission.textLabelPremium = Text("PremiumLabel", complete);
        ToBase(Button("Claim", complete, root, "ClaimMissionReward", "tBackToBase"), complete);

        GameObject question = Obj("QuestionWindow", root, false);
        mission.questionButton = ShowButton("QuestionButton", root, hud, question);
        Label("QuestionText", question, "tBonusRoundQuestion");
        Button("BonusRound", question, root, "ContinueMission", "tYes", question, hud);
        Button("EndNow", question, root, "EndMission", "tNo", question, hud);

        MissionSteering(root, hud);
        MissionHud(root, hud);
        MissionWorld(root, mission);
    }

    /// After the button's own click, the way back to the base through its loader; the window closes,
    /// so it is clicked once.
    static void ToBase(GameObject button, GameObject window)
    {
        Add<MUI_click_LoadScene_Fade>(button).sceneName = "BaseLoader";
        ShowButton(button, window, null);
    }

    /// The steering of the player's planes: the steered plane, its camera and crosshair, and the
    /// in-game buttons (the keys and the mouse press them through ControllerInput) with their key hints,
    /// the in-game menu and the virtual joystick.
    static void MissionSteering(GameObject root, GameObject ui)
    {
        PlaneSteering steering = Add<PlaneSteering>(Obj("PlaneSteering", root));
        steering.ingameUI = ui;
        steering.pausedMessage = Obj("PausedMessage", root, false);
        steering.cannon20mmText = Text("Cannon20mmText", ui);
        steering.rocketText = Text("RocketText", ui);
        steering.bombText = Text("BombText", ui);
        steering.planesText = Text("PlanesText", Obj("Planes", ui));
        steering.torpedoText = Text("TorpedoText", ui);
        steering.bombModeButton = Obj("BombMode", ui);
        Add<MeshRenderer>(steering.bombModeButton);
        steering.backCannonsButton = Obj("BackCannons", ui);
        Add<MeshRenderer>(steering.backCannonsButton);
        steering.gunButton = Obj("Gun", ui);
        steering.aimButton = Obj("Aim", ui);
        steering.accelerateButton1 = Obj("Accelerate", ui);
        steering.missileViewButton = Obj("MissileView", ui);
        steering.missileViewOffButton = Obj("MissileViewOff", ui, false);
        steering.planesListButton = steering.planesText.transform.parent.gameObject;
        BaseCall(null, steering.planesListButton, steering.gameObject, "NextPlane", "true");
        steering.menuButton = Obj("Menu", ui);
        steering.inGameButtonsColliders = new Collider[0];
        steering.gunTemp = Add<MeshRenderer>(Obj("GunTemp", ui));
        steering.accTemp = Add<MeshRenderer>(Obj("AccTemp", ui));
        steering.planeHP = Add<MeshRenderer>(Obj("PlaneHP", ui));
        steering.hideInBombMode = steering.showInBombMode = steering.hideInBackCannonsMode =
            steering.showInBackCannonsMode = steering.hideIfNoBackCanons = new GameObject[0];

        GameObject cam = Obj("Camera", root);
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        PlaneCamera planeCamera = Add<PlaneCamera>(cam);
        planeCamera.missileViewButton = steering.missileViewButton;
        planeCamera.missileViewOffButton = steering.missileViewOffButton;
        // The missile view's buttons switch it on and off and each other in.
        BaseCall(null, ShowButton(steering.missileViewButton, steering.missileViewButton, steering.missileViewOffButton), cam, "MissileViewOnOff");
        BaseCall(null, ShowButton(steering.missileViewOffButton, steering.missileViewOffButton, null), cam, "MissileViewOnOff");
        Add<Crosshair>(Obj("Crosshair", root));
        MissionMenu(root, ui, steering);

        // The virtual joystick that a touch steers with, and the key hints of the in-game buttons.
        VirtualJoystick stick = Add<VirtualJoystick>(Obj("VirtualJoystick", ui));
        stick.pivot = Obj("Pivot", stick.gameObject).transform;
        stick.bkg = Obj("Background", stick.pivot.gameObject).transform;
        stick.stick = Obj("Stick", stick.pivot.gameObject).transform;
        var hints = new[] { (steering.gunButton, ControllerInput.eAction.ShootPrimary), (steering.aimButton, ControllerInput.eAction.Aim),
            (steering.accelerateButton1, ControllerInput.eAction.Accelerate), (steering.bombModeButton, ControllerInput.eAction.SwitchGunBomb),
            (steering.backCannonsButton, ControllerInput.eAction.SwitchBackCannons), (steering.rocketText.gameObject, ControllerInput.eAction.LaunchRocket),
            (steering.cannon20mmText.gameObject, ControllerInput.eAction.Shoot20mm), (steering.torpedoText.gameObject, ControllerInput.eAction.DropTorpedo),
            (steering.missileViewButton, ControllerInput.eAction.MissileView), (steering.planesListButton, ControllerInput.eAction.PlanesList),
            (steering.menuButton, ControllerInput.eAction.Menu) };
        foreach ((GameObject button, ControllerInput.eAction action) in hints)
            Add<ControllerShortcut>(Text(button.name + "Key", button).gameObject).action = action;
    }

    /// The in-game menu that the menu button (Escape, the pad's Start) opens in place of the HUD:
    /// back to the mission, the tutorial's skip while it runs, the accelerometer's calibration and
    /// the controls setup; and the window shown while the player has the HUD hidden.
    static void MissionMenu(GameObject root, GameObject ui, PlaneSteering steering)
    {
        GameObject menu = Obj("InGameMenu", root, false);
        WindowSettings ws = Add<WindowSettings>(menu);
        Add<MUI_backButton>(ShowButton(steering.menuButton, ui, menu));
        Button("Resume", menu, steering.gameObject, "UnPause", "tResume", menu, ui);
        // Skipped once, the skip is gone.
        GameObject skip = Button("SkipTutorial", menu, root, "OnSkipTutorial", "tSkipTutorial", menu, ui);
        ws.buttonSkipTutorial = new[] { ShowButton(skip, skip, null) };
        Button("Calibrate", menu, steering.gameObject, "CallibrateAccelerometer", "tCalibrate");
        Button("ControlsSetup", menu, menu, "OnShowControlsSetup", "tControlsSetup");
        SettingsControls(menu);

        GameObject hidden = Obj("HiddenUIWindow", root, false);
        Add<HiddenUIWindow>(hidden);
        root.GetComponent<Mission>().hiddenUIWindow = hidden;
        Button("HideUI", menu, null, null, "tHideUI", menu, hidden);
        ShowButton(hidden, hidden, ui);
    }

    /// The HUD: the speed streaks, the radar and its arrow to the nearest enemy, the aim mark, the
    /// message line, the hint and the accelerometer's readout.
    static void MissionHud(GameObject root, GameObject ui)
    {
        GameObject speed = Obj("Speed", root);
        Add<MeshFilter>(speed);
        Add<MeshRenderer>(speed);
        Add<Speed>(speed);
        Add<Radar>(Obj("Radar", root)).on = true;
        Add<RadarArrows>(Obj("RadarArrows", ui)).arrow = Obj("Arrow", ui);
        GameObject aim = Obj("CrosshairAim", root);
        Add<MeshRenderer>(aim);
        Add<CrosshairAim>(aim);
        Message message = Add<Message>(Obj("Message", ui));
        message.text = Text("MessageText", message.gameObject);
        message.bkg = Obj("MessageBkg", message.gameObject);
        Add<MUI_setup_TextArea>(message.bkg);
        Add<HintText>(Text("Hint", ui).gameObject);
        Add<DisplayAcceleration>(Text("Acceleration", ui).gameObject);
    }

    /// A button that the mission clicks: it hides one window and shows another.
    static GameObject ShowButton(string name, GameObject parent, GameObject hide, GameObject show)
    {
        return ShowButton(Obj(name, parent), hide, show);
    }

    static GameObject ShowButton(GameObject button, GameObject hide, GameObject show)
    {
        var showHide = Add<MUI_click_ShowHideObjects>(button);
        showHide.objectToHide = new[] { hide };
        showHide.objectToShow = show != null ? new[] { show } : new GameObject[0];
        return button;
    }
}
