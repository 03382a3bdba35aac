// The main menu scene: the game's config and music, the cloud save's game side, the ad manager with
// its reward window (it lives on through the run), and the menu with its screens, language buttons
// and message box.
using UnityEngine;

public static partial class SceneTable
{
    /// <summary>
    /// The static constructor fills the scenes table, keyed by scene name, with the method that
    /// builds each scene; the language runs it once, before SceneTable is first used.
    /// </summary>
    static SceneTable()
    {
        scenes["menu"] = Menu;
        // The cloud save scene's key is read from CloudSave_Config.cloudSaveSceneName, so it
        // matches that name whatever it holds.
        scenes[CloudSave_Config.cloudSaveSceneName] = CloudSave;
        scenes["ChooseNation"] = ChooseNation;
        scenes["Intro"] = Intro;
        scenes["BaseLoader"] = BaseLoaderScene;
        scenes["base"] = Base;
        scenes["mission"] = MissionScene;
    }

    static void Menu()
    {
        GameConfig config = Add<GameConfig>(Obj("GameConfig"));
        // With Servers.Url set, the chained assignment gives all six server URL fields that one
        // value; with it null, GameConfig keeps its own values.
        if (Servers.Url != null)
            config.serverUrl = config.serverUrl_iOS = config.serverUrl_OSX = config.serverUrl_WindowsStore
                = config.serverUrl_Steam = config.serverUrl_Facebook = Servers.Url;

        Music(Obj("Music"), eMusic.menu);

        Add<CloudSave_Game>(Obj("CloudSave"));
        AdsManager ads = Add<AdsManager>(Obj("AdsManager"));
        ads.rewardWindow = Obj("RewardWindow", ads.gameObject, false);
        ads.rewardWindowText = Text("RewardWindowText", ads.rewardWindow);
        // The reward window's buttons target the AdsManager's object, so their handlers are looked
        // up there rather than on the menu root.
        ads.rewardWindowButtonYes = Button("RewardWindowYes", ads.rewardWindow, ads.gameObject, "OnRewardWindowYes", "tYes");
        ads.rewardWindowButtonNo = Button("RewardWindowNo", ads.rewardWindow, ads.gameObject, "OnRewardWindowNo", "tNo");
        ads.rewardWindowButtonClose = Button("RewardWindowClose", ads.rewardWindow, ads.gameObject, "OnRewardWindowClose", "tClose");

        GameObject root = Obj("MainMenu");
        MainMenu menu = Add<MainMenu>(root);
        menu.mainScreen = Obj("MainScreen", root);
        // MenuSelection finds these buttons under mainScreen by these exact names, so renaming one
        // breaks the pad column.
        Button("Play", menu.mainScreen, root, "OnStartGame", "tPlay");
        Button("Cloud", menu.mainScreen, root, "OnCloud", "tCloud");
        Button("Exit", menu.mainScreen, root, "OnExit", "tExit");
        Button("DeleteSave", menu.mainScreen, root, "OnDeleteSave", "tDeleteSave");
        // About is no Button: it gets no label child, so PadWindow-style checks for a "Label"
        // child would skip it; ShowMessageBox gets the text key.
        Add<ShowMessageBox>(Obj("About", menu.mainScreen)).text = "tAbout";
        menu.versionTexts = new[] { Text("Version", menu.mainScreen) };
        menu.versionUnderscores = new[] { Text("VersionUnderscore", menu.mainScreen) };
        menu.versionInfo = Text("VersionInfo", menu.mainScreen);
        menu.specialVersionInfo = Text("SpecialVersionInfo", menu.mainScreen);
        menu.updateAvailableInfo = Text("UpdateAvailable", menu.mainScreen);
        menu.testBuildText = Obj("TestBuild", menu.mainScreen);
        // MUI_click_OpenUrl is added here with no URL set.
        Add<MUI_click_OpenUrl>(menu.updateAvailableInfo.gameObject);
        menu.showTShirtObjects = new[] { Obj("TShirt", menu.mainScreen) };
        Add<MUI_click_OpenUrl>(menu.showTShirtObjects[0]);
        menu.hideTShirtObjects = new[] { Obj("Community", menu.mainScreen) };
        Add<PlatformCondition>(Obj("SteamOnly", menu.mainScreen)).showIfWindowsOther = false;

        menu.settingsScreen = Obj("SettingsScreen", root, false);
        GameObject credits = Obj("CreditsScreen", root, false);
        GameObject languages = Obj("LanguageScreen", root, false);
        // Languages passes no handler, so its click only swaps the screens; Credits also calls
        // UpdateCreditsText on root.
        Button("Languages", menu.mainScreen, root, null, "tLanguage", menu.mainScreen, languages);
        Button("Credits", menu.mainScreen, root, "UpdateCreditsText", "tCredits", menu.mainScreen, credits);
        Button("CreditsBack", credits, root, null, "tBack", credits, menu.mainScreen);
        menu.communityScreen = Obj("CommunityScreen", root, false);
        Button("CommunityBack", menu.communityScreen, root, null, "tBack", menu.communityScreen, menu.mainScreen);

        // PadWindow reaches the language screen through langButtonArea's parent, so this area must
        // stay a direct child of languages.
        menu.langButtonArea = Obj("LangButtonArea", languages);
        Add<MeshRenderer>(menu.langButtonArea);
        menu.langButtonArea.transform.localScale = new Vector3(6, 6, 1);
        // The template's click calls SetLanguage on root with a string; its label child is named
        // "Label", not "LangButtonLabel".
        menu.langButtonPrefab = Obj("LangButton", languages);
        var call = Add<MUI_click_CallFunction_String>(menu.langButtonPrefab);
        call.target = root;
        call.functionName = "SetLanguage";
        Text("Label", menu.langButtonPrefab);
        menu.langButtonBack = Button("LangBack", languages, root, null, "tBack", languages, menu.mainScreen);

        menu.newLanguageChangeScreen = Obj("NewLanguageScreen", root, false);
        menu.newLanguageChangeText = Text("NewLanguageQuestion", menu.newLanguageChangeScreen);
        Button("NewLanguageYes", menu.newLanguageChangeScreen, root, "OnApplyNewLanguageChange", "tYes", menu.newLanguageChangeScreen, menu.mainScreen);
        Button("NewLanguageNo", menu.newLanguageChangeScreen, root, null, "tNo", menu.newLanguageChangeScreen, menu.mainScreen);

        // MenuSelection reaches the credits screen through creditsAnchor's parent, so the anchor
        // must stay a direct child of credits.
        menu.creditsAnchor = Obj("CreditsAnchor", credits);
        menu.creditsAnchorTop = Obj("CreditsTop", menu.creditsAnchor);
        menu.creditsAnchorMid = Obj("CreditsMid", menu.creditsAnchor);
        menu.creditsScroller = Obj("CreditsScroller", menu.creditsAnchor);
        menu.creditsText = Text("CreditsText", menu.creditsScroller);
        // The collider gives MUI_Scroll a box to take drags on; it moves creditsText's transform
        // as content.
        Add<BoxCollider>(menu.creditsScroller);
        Add<MUI_Scroll>(menu.creditsScroller).content = menu.creditsText.transform;
        menu.creditsBkg = Obj("CreditsBackground", menu.creditsAnchor);

        menu.messageBoxWindow = Obj("MenuMessageBox", root, false);
        menu.messageBoxText = Text("MenuMessageText", menu.messageBoxWindow);
        // These buttons only call handlers: with no show screen given, Button adds no show/hide to
        // them.
        Button("MenuMessageYes", menu.messageBoxWindow, root, "OnMessageBoxYes", "tYes");
        Button("MenuMessageNo", menu.messageBoxWindow, root, "OnMessageBoxNo", "tNo");

        // The order matters: MenuSettings creates the "Settings" button that MenuSelection then
        // looks up by name in its column.
        MenuSettings(root, menu);
        MenuCloud(root, menu);
        MenuSelection(root, menu);
    }

    /// A menu button: its click hides one screen and shows another, where it names them, then calls
    /// the handler of the target, where it names one; its label is a translated text.
    static GameObject Button(string name, GameObject parent, GameObject target, string handler, string label,
        GameObject hide = null, GameObject show = null)
    {
        GameObject button = Obj(name, parent);
        // Hide is only used together with show: a hide given without show is ignored, and with
        // show but no hide the hide list holds one null.
        if (show != null)
        {
            var showHide = Add<MUI_click_ShowHideObjects>(button);
            showHide.objectToHide = new[] { hide };
            showHide.objectToShow = new[] { show };
        }
        // With no handler, no call component is added and target goes unused, as for Languages or
        // the back buttons.
        if (handler != null)
        {
            var click = Add<MUI_click_CallFunction_String>(button);
            click.target = target;
            click.functionName = handler;
        }
        // The label's name is the button's name plus "Label"; PadWindow makes a child selectable
        // only where it finds that child.
        Label(name + "Label", button, label);
        return button;
    }
}
