// The base scene: the camera and the plane stand, the base's own scripts (structures, deadlock fix,
// mechanic, fuel offer, bank reminder) and the base menu with its tabs, counters and windows:
// structures, resources, planes, hangar (upgrades, paint with colours and decals), skills, tokens
// and boosters, bank, daily challenge, and the mission choice and briefing. The base location, with
// its buildings, is the nation's Resources/MISSIONS/BASE_LOCATION_<nation>, which BaseMenu loads.
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneTable
{
    /// <summary>
    /// Builds the base scene in a fixed order: every window made through BaseWnd goes into the
    /// windows list, so the tab buttons can get their hide lists near the end. BaseShop, BasePilots
    /// and BaseSelection run last because they read fields set here: the menu-button row,
    /// allWIndowsHide, hideUtilsButtons, the premium promo, the planes tab, the plane stand's IAP
    /// price and the root's Tutorial.
    /// </summary>
    static void Base()
    {
        // Made first: BaseMenu's Awake points the camera.
        GameObject cameraObj = Obj("BaseCamera");
        // The camera's Camera child and the Inside and Outside objects are roots or children of
        // BaseCamera. Outside's transform is also handed to BaseMenu below, so both scripts share
        // one object.
        BaseCamera camera = Add<BaseCamera>(cameraObj);
        camera.cam = Obj("Camera", cameraObj).transform;
        camera.inside = Obj("Inside");
        camera.outside = Obj("Outside");

        // Many buttons below name this root as the target of handlers such as Overview, Hangar and
        // OnDeleteSave, so those handlers must be found on one of the scripts added to it.
        GameObject root = Obj("BaseMenu");
        BaseMenu menu = Add<BaseMenu>(root);
        Add<FixDeadlock>(root);
        Add<Mechanic>(root);
        Add<FuelExchange>(root);
        Add<BankReminder>(root);
        // The generator's briefing text and reward texts are not set here; they are filled in once
        // the briefing window exists.
        menu.missionGenerator = Generator(root);
        menu.outside = camera.outside.transform;
        // Two stand positions, made as roots, in this order: overview first, hangar second.
        menu.basePos = new[] { Obj("OverviewPosition").transform, Obj("HangarPosition").transform };
        // Both arrays are empty rather than null, so the key and value lists both have length
        // zero.
        menu.preferredButtonsInTutorialKeys = new eTutorial[0];
        menu.preferredButtonsInTutorialValues = new GameObject[0];
        menu.menuButtonsSelector1 = Obj("MenuSelector1", root);
        menu.menuButtonsSelector2 = Obj("MenuSelector2", root);
        Add<MeshRenderer>(menu.menuButtonsSelector1);
        Add<MeshRenderer>(menu.menuButtonsSelector2);
        // Starts inactive; BaseShop later turns it into a tab that opens the shop window.
        menu.buttonPremiumStorePromo = Obj("PremiumStorePromo", root, false);
        // Four counters, one for each of these currencies; each text object gets a CashCounter
        // whose type is that currency.
        foreach (eCash cash in new[] { eCash.gold, eCash.silver, eCash.fuel, eCash.exp })
            Add<CashCounter>(Text("Cash_" + cash, root).gameObject).type = cash;
        Add<BaseCostCounter>(Text("BaseCost", root).gameObject);
        // The button calls OnDeleteSave on the root and is passed to Condition with the root and
        // IsTutorialFinished.
        Condition(BaseCall("DeleteNationSave", root, root, "OnDeleteSave"), root, "IsTutorialFinished");

        // The stand is a root object holding PlayerPlanes, and its HangarStand child holds
        // PlaneStand. The planes window's buttons below all target this stand.
        PlayerPlanes planes = Add<PlayerPlanes>(Obj("PlaneStand"));
        planes.hangarPos = Obj("HangarStand", planes.gameObject).transform;
        Add<PlaneStand>(planes.hangarPos.gameObject);
        // One prefab list per nation, loaded from Resources/PLANES in the order given. BaseShop
        // appends one premium plane each to the EN, RUS and GER lists.
        planes.planeUS = BaseShopPlanes("Uf__P40", "Ub__SBD", "Uf__F4F");
        planes.planeEN = BaseShopPlanes("Ef__Hurricane", "Eb__Blenheim", "Ef__Spitfire_IX", "Eb__Wellington", "Eb__Lancaster");
        planes.planeRUS = BaseShopPlanes("Rf__I16", "Rb__SB2", "Rs__Lagg3", "Rb__PE2", "Rs__IL2M");
        planes.planeGER = BaseShopPlanes("Gf__Bf109E", "Gb__Ju87", "Gs__BF110", "Gb__He111", "Gs__Do335");
        planes.planeJAP = BaseShopPlanes("Jf__A6M2", "Jb__B5N", "Jf__Ki61");
        GameObject p = planes.gameObject;

        // Collects every window made through BaseWnd in this method; the hide-list loop near the
        // end copies it into each tab.
        var windows = new List<GameObject>();
        GameObject tabs = Obj("MenuButtons", root);
        // The tab row: BaseSelection lays out this object's children left to right, and BasePilots
        // and BaseShop add their tabs under it.
        menu.controllerWindowMenuButtons = Add<ControllerSelectionWindow>(tabs);

        // Structures: a tag for each building type, whose button builds one more.
        GameObject structures = BaseWnd("StructuresWindow", root, windows);
        Add<StructuresMenu>(structures);
        // BaseTab returns the button object, so the tutorial gate goes on the tab itself, at the
        // raiseStructures step.
        Add<HideWhenTutorialBelow>(BaseTab("ButtonStructures", tabs, structures, root, "Overview")).step = eTutorial.raiseStructures;
        // One tag per building type, from 0 up to but not including eBuilding.num; each child's
        // name carries the enum name, e.g. Building_aa.
        for (eBuilding t = 0; t < eBuilding.num; t++)
        {
            BuildingTag tag = Add<BuildingTag>(Obj("Building_" + t, structures));
            tag.type = t;
            // Only the balloon and AA types are priced in gold.
            tag.useGold = t == eBuilding.baloon || t == eBuilding.aa;
            tag.tmN = Shadowed(Text("BuildingCount_" + t, tag.gameObject));
            tag.tmP = Text("BuildingPrice_" + t, tag.gameObject);
            tag.progress = Add<MeshRenderer>(tag.gameObject);
            // The Build button is the tag's own object and targets the tag, so each button calls
            // Build on its own BuildingTag.
            tag.btn = BaseCall("Build_" + t, tag.gameObject, tag.gameObject, "Build");
        }

        // Resources: the exchange rates and the fuel that the planes set to fly need.
        GameObject resources = BaseWnd("ResourcesWindow", root, windows);
        Add<ResourcesMenu>(resources);
        BaseTab("ButtonResources", tabs, resources, root, "Overview");
        // Three exchange prices; each object's name pairs two currencies, while its type holds one
        // of them.
        Add<ExchangePrice>(Text("PriceGoldFuel", resources).gameObject).type = eCash.gold;
        Add<ExchangePrice>(Text("PriceGoldSilver", resources).gameObject).type = eCash.silver;
        Add<ExchangePrice>(Text("PriceSilverFuel", resources).gameObject).type = eCash.fuel;
        Add<FuelForMission>(Text("FuelForMission", resources).gameObject);

        // Planes: the plane on the stand, its state (fly, stay, repair), the default plane, loadouts.
        GameObject planesWnd = BaseWnd("PlanesWindow", root, windows);
        menu.controllerWindowHangar = Add<ControllerSelectionWindow>(planesWnd);
        menu.menuButtonPlanes = BaseTab("ButtonPlanes", tabs, planesWnd, root, "Hangar");
        // BaseClose gives PlanesClose a hide of the planes window and a call to the root's
        // Overview. This BaseCall then adds a second call component to the same object, so the
        // close also runs SaveGameNow on the stand.
        menu.planesCloseButton = BaseCall(null, BaseClose("PlanesClose", planesWnd, root, "Overview"), p, "SaveGameNow");
        planes.tm = Shadowed(Text("PlaneName", planesWnd));
        planes.tmState = Shadowed(Text("PlaneState", planesWnd));
        // The state text is itself the button; clicking it calls ChangePlaneState on the stand.
        BaseCall(null, planes.tmState.gameObject, p, "ChangePlaneState");
        planes.checkboxDefaultPlane = Add<CloudSave_Checkbox>(Obj("DefaultPlane", planesWnd));
        planes.checkboxDefaultPlane.target = p;
        planes.checkboxDefaultPlane.function = "OnSwitchIsDefaultPlane";
        BaseCall("NextPlane", planesWnd, p, "ShowNextShopPlane");
        BaseCall("PrevPlane", planesWnd, p, "ShowPrewShopPlane");
        // One handler for both directions; the string parameter gives the step, "1" forward and
        // "-1" back.
        BaseCall("NextReadyPlane", planesWnd, p, "ShowNextReadyToFlyPlane", "1");
        BaseCall("PrevReadyPlane", planesWnd, p, "ShowNextReadyToFlyPlane", "-1");
        planes.paramsTM = Text("PlaneParams", planesWnd);
        planes.paramsListTM = Text("PlaneParamsList", planesWnd);
        planes.buttonInfo = Obj("PlaneInfo", planesWnd);
        Add<ShowMessageBox>(planes.buttonInfo).plane = true;
        planes.tmP = Shadowed(Text("PlanePrice", planesWnd));
        // Starts inactive and must stay a direct child of the planes window. BaseShop finds that
        // window through this object's parent and then moves it into the plane shop panel.
        planes.iapPrice = Add<IAP_click_Purchase>(Obj("PlaneIAPPrice", planesWnd, false));
        planes.purchaseLoadout = Obj("PurchaseLoadout", planesWnd);
        planes.purchaseLoadoutText = Text("PurchaseLoadoutText", planes.purchaseLoadout);
        planes.purchaseLoadoutBkg = Obj("PurchaseLoadoutBackground", planes.purchaseLoadout);
        // Five slots: 0 to 3 are loadout buttons that pass their index as the parameter, and slot
        // 4 is a marker with only a renderer.
        planes.bombButtons = new GameObject[5];
        for (int i = 0; i < 4; i++)
            planes.bombButtons[i] = BaseCall(null, Text("Loadout_" + i, planesWnd).gameObject, p, "Loadout", i.ToString());
        planes.bombButtons[4] = Obj("LoadoutMarker", planesWnd);
        Add<MeshRenderer>(planes.bombButtons[4]);

        // Hangar: the upgrades of the plane on the stand, its paint, and the hint to repair it.
        GameObject hangar = BaseWnd("HangarWindow", root, windows);
        menu.controllerWindowInterior = Add<ControllerSelectionWindow>(hangar);
        menu.menuButtonHangar = BaseTab("ButtonHangar", tabs, hangar, root, "Hangar");
        menu.hangarCloseButton = BaseClose("HangarClose", hangar, root, "Overview");
        // The repair hint's script and its renderer sit on the same object.
        Add<MeshRenderer>(Add<ShowWhenCurrentPlaneDamaged>(Obj("RepairHint", hangar)).gameObject);
        GameObject upgrades = Obj("Upgrades", hangar);
        UpgradesList list = Add<UpgradesList>(upgrades);
        GameObject buy = Obj("UpgradeBuyWindow", hangar, false);
        UpgradeBuyWindow buyWnd = Add<UpgradeBuyWindow>(buy);
        // One button per upgrade type, all sharing the single buy window. Progress and icon are
        // one renderer.
        for (eUpgrade u = 0; u < eUpgrade.num; u++)
        {
            UpgradeButton b = Add<UpgradeButton>(Obj("Upgrade_" + u, upgrades));
            b.upgrade = u;
            b.progress = b.icon = Add<MeshRenderer>(b.gameObject);
            b.upgradeBuyWindow = buyWnd;
        }
        // Both are found by the names given in the loop above, so these two enum values must lie
        // below eUpgrade.num; otherwise Find returns null and .gameObject throws.
        list.button20mm = upgrades.transform.Find("Upgrade_" + eUpgrade.cannonAmmp20mm).gameObject;
        list.buttonCannon = upgrades.transform.Find("Upgrade_" + eUpgrade.cannonCooling).gameObject;
        buyWnd.hangarWindow = upgrades;
        buyWnd.icon = Add<MeshRenderer>(buy);
        buyWnd.progress = Add<MeshRenderer>(Obj("UpgradeProgress", buy));
        buyWnd.tm = Shadowed(Text("UpgradeName", buy));
        buyWnd.tmD = Shadowed(Text("UpgradeDescription", buy));
        buyWnd.tmP = Text("UpgradePriceGold", buy);
        buyWnd.tmPs = Text("UpgradePriceSilver", buy);
        // The buy and token buttons call Click and UpgradeByToken on the buy window's own object.
        buyWnd.buyButton = BaseCall("BuyUpgrade", buy, buy, "Click");
        buyWnd.buyForTokenButton = BaseCall("BuyUpgradeForToken", buy, buy, "UpgradeByToken");
        // UpgradeBack hides the buy window and shows the upgrade list again.
        BaseShowHide("UpgradeBack", buy, buy, upgrades);

        // The paint window is in the windows list but has no tab; it is reached from the hangar's
        // ButtonPaint. That button has a hide target, so the later hide-list loop leaves it as it
        // is.
        GameObject paint = BaseWnd("PaintWindow", root, windows);
        BaseShowHide("ButtonPaint", hangar, hangar, paint);
        // PaintBack hides the paint window, shows the hangar again and saves through the stand.
        BaseCall(null, BaseShowHide("PaintBack", paint, paint, hangar), p, "SaveGameNow");
        // Five scheme buttons whose type runs from 0 to 4; the names come from casting each index
        // to eCondition.
        for (int i = 0; i < 5; i++)
            Add<ColorSchemeButton>(Obj("ColorScheme_" + (eCondition)i, paint)).type = i;
        // Runs up to and including decal6_right and skips colorA3_unused, so that slot gets no
        // picker.
        for (eColorSetup c = 0; c <= eColorSetup.decal6_right; c++)
        {
            if (c == eColorSetup.colorA3_unused) continue;
            ColorTypePick pick = Add<ColorTypePick>(Obj("ColorSlot_" + c, paint));
            pick.type = c;
            pick.color = Add<MeshRenderer>(pick.gameObject);
        }
        PaintDecalList paints = Add<PaintDecalList>(Obj("PaintList", paint));
        paints.colors = new[] { new Color(0.33f, 0.4f, 0.2f), new Color(0.8f, 0.7f, 0.5f), new Color(0.5f, 0.5f, 0.55f), Color.white };
        // One colour button per colour, Color_0 to Color_3, each with an active padlock child.
        for (int i = 0; i < paints.colors.Length; i++)
        {
            ColorButton b = Add<ColorButton>(Obj("Color_" + i, paints.gameObject));
            b.colorR = Add<MeshRenderer>(b.gameObject);
            b.padlock = Obj("Padlock_" + i, b.gameObject);
        }
        // The decal buttons, after the colour ones: decals for the shape and decal slots, and
        // whole-plane textures (a negative number) shown on the plane with its background.
        foreach (int d in new[] { 1, 2, 3, -1, -2 })
        {
            // Positive numbers make decal buttons and negative ones make whole-plane texture
            // buttons. For example, d = -2 gives PlaneTexture_2 with the "Plane_" prefix and
            // SetDecal(-2), while d = 1 gives Decal_1 with "Decal_".
            ColorButton b = Add<ColorButton>(Obj(d > 0 ? "Decal_" + d : "PlaneTexture_" + -d, paints.gameObject));
            b.decalR = Add<MeshRenderer>(Obj("DecalImage", b.gameObject));
            b.planeR = Add<MeshRenderer>(Obj("PlaneImage", b.gameObject));
            b.planeBkg = Obj("PlaneBackground", b.gameObject);
            Add<MeshRenderer>(b.planeBkg);
            // The padlock starts inactive here, unlike the colour buttons' padlocks.
            b.padlock = Obj("DecalPadlock", b.gameObject, false);
            b.SetTextureName(d > 0 ? "Decal_" : "Plane_");
            b.SetDecal(d);
        }
        // The label shows the translation of tColorEditorUnlocked and is passed to Condition with
        // the root and CanShowButtonEditorUnlocked.
        Condition(Label("EditorUnlocked", paint, "tColorEditorUnlocked").gameObject, root, "CanShowButtonEditorUnlocked");

        // Skills: a button for each skill opens its buy window.
        GameObject skills = BaseWnd("SkillsWindow", root, windows);
        Add<HideWhenTutorialBelow>(BaseTab("ButtonSkills", tabs, skills, root, "Overview")).step = eTutorial.learnSkills;
        // Starts hidden; the tutorial is given this window as its learnWindow.
        GameObject learn = Obj("SkillBuyWindow", skills, false);
        SkillBuyWindow learnWnd = Add<SkillBuyWindow>(learn);
        learnWnd.icon = Add<MeshRenderer>(learn);
        learnWnd.progress = Add<MeshRenderer>(Obj("SkillProgress", learn));
        learnWnd.tm = Text("SkillBuyName", learn);
        learnWnd.tmD = Shadowed(Text("SkillBuyDescription", learn));
        learnWnd.tmP = Text("SkillPrice", Obj("SkillPriceBox", learn));
        learnWnd.tokenButton = BaseCall("LearnSkillForToken", learn, learn, "LearnByToken");
        // The plain learn button is not stored; it calls Click on the skill buy window itself.
        BaseCall("LearnSkill", learn, learn, "Click");
        // One skill button per skill below eSkills.num, all sharing one buy window.
        for (eSkills s = 0; s < eSkills.num; s++)
        {
            SkillButton b = Add<SkillButton>(Obj("Skill_" + s, skills));
            b.skill = s;
            b.icon = Add<MeshRenderer>(b.gameObject);
            b.tm = Shadowed(Text("SkillName_" + s, b.gameObject));
            b.skillBuyWindow = learnWnd;
        }

        // Tokens and boosters: the base's tokens (a click uses one) and the active boosters.
        GameObject tokens = BaseWnd("TokensWindow", root, windows);
        Add<TokenWindow>(tokens);
        BaseTab("ButtonTokens", tabs, tokens, root, "Overview");
        // The base's own token list, so the mission flag is false.
        BaseTokens("TokenList", tokens, false);
        // In the windows list but without a menu tab; each booster tag opens it.
        GameObject boosterWnd = BaseWnd("BoosterWindow", root, windows);
        BoosterWindow booster = Add<BoosterWindow>(boosterWnd);
        booster.icon = Add<MeshRenderer>(boosterWnd);
        booster.tm = Shadowed(Text("BoosterName", boosterWnd));
        booster.tmD = Shadowed(Text("BoosterDescription", boosterWnd));
        var boosters = new List<GameObject>();
        // Starts at merchant, so booster values below it get no tag.
        for (eBooster b = eBooster.merchant; b < eBooster.num; b++)
        {
            BoosterTag tag = Add<BoosterTag>(Obj("Booster_" + b, root));
            tag.booster = b;
            // The tag itself becomes the button, with no view call, so a click only swaps windows.
            BaseTab(null, tag.gameObject, boosterWnd, null, null);
            tag.icon = Add<MeshRenderer>(Obj("BoosterIcon_" + b, tag.gameObject));
            tag.tm = Text("BoosterTime_" + b, tag.gameObject);
            boosters.Add(tag.gameObject);
        }
        menu.hideBoostersButtons = boosters.ToArray();

        // The bank, the daily challenge, the achievements and premium mode buttons.
        GameObject bank = BaseWnd("BankWindow", root, windows);
        BankWindow bankWnd = Add<BankWindow>(bank);
        bankWnd.premiumBankDescription = Text("BankDescription", bank);
        bankWnd.infoNotEnoughGold = Label("BankNotEnoughGold", bank, "tBank_NotEnoughGold").gameObject;
        // The withdraw button buys the bank-withdraw SKU, and its price text sits under the
        // button.
        bankWnd.withdrawPurchase = Add<IAP_click_Purchase>(Obj("BankWithdraw", bank));
        bankWnd.withdrawPurchase.sku = IAPSku.sku_warplanes_bank_withdraw;
        bankWnd.withdrawPurchase.purchasedMessage = "OnPurchasedBankWithdraw";
        bankWnd.withdrawPurchase.textPrice = Text("BankWithdrawPrice", bankWnd.withdrawPurchase.gameObject);
        GameObject challenge = BaseWnd("DailyChallengeWindow", root, windows);
        DailyChallengeWindow challengeWnd = Add<DailyChallengeWindow>(challenge);
        challengeWnd.tm = Shadowed(Text("DailyChallengeText", challenge));
        challengeWnd.tReward = Text("DailyChallengeReward", challenge);
        challengeWnd.claimRewardButton = BaseCall("ClaimReward", challenge, challenge, "ClaimReward");
        // Indexes matter: 1 and 2 become tabs just below, and BaseShop uses 3 (premium mode) to
        // open the shop. Achievements, at 0, gets no window here.
        menu.hideUtilsButtons = new[] {
            BaseUtil("ButtonAchievements", root, BaseButton.eButtonType.achievements),
            BaseUtil("ButtonDailyChallenge", root, BaseButton.eButtonType.dailyChallange),
            BaseUtil("ButtonBank", root, BaseButton.eButtonType.bank),
            BaseUtil("ButtonPremiumMode", root, BaseButton.eButtonType.premiumMode) };
        BaseTab(null, menu.hideUtilsButtons[1], challenge, null, null);
        BaseTab(null, menu.hideUtilsButtons[2], bank, null, null);

        // The mission: its type chosen, then the briefing with the mission's tokens and the start.
        GameObject choose = BaseWnd("ChooseMissionWindow", root, windows);
        GameObject briefing = BaseWnd("BriefingWindow", root, windows);
        BriefingChooseWindow chooseWnd = Add<BriefingChooseWindow>(choose);
        chooseWnd.nextWindow = briefing;
        // Six slots, of which only 2 to 5 are filled: i = 0 fills slot 2 and i = 3 fills slot 5,
        // while slots 0 and 1 stay null.
        chooseWnd.missionTypeRewards = new TextMesh[6];
        for (int i = 0; i < 4; i++)
        {
            BaseCall("MissionType_" + i, choose, choose, "SetMissionType", i.ToString());
            chooseWnd.missionTypeRewards[i + 2] = Text("MissionTypeReward_" + i, choose);
        }
        // Found by the name made in the loop, so the loop must reach i = 3.
        chooseWnd.premiumButton = choose.transform.Find("MissionType_3").gameObject;
        chooseWnd.premiumInfo = Obj("PremiumMissionInfo", choose);
        chooseWnd.textLabelPremium = Shadowed(Text("PremiumMissionLabel", choose));
        chooseWnd.testCountryButtons = new[] { Obj("TestCountry", choose, false) };
        chooseWnd.testLocationButtons = new[] { Obj("TestLocation", choose, false) };
        // The briefing tab opens the choice window, not the briefing; the choice window's
        // nextWindow leads on to the briefing.
        menu.menuButtonBriefing = BaseTab("ButtonBriefing", tabs, choose, root, "Overview");
        Add<ShowIfPremiunMission>(Obj("PremiumMissionBadge", menu.menuButtonBriefing));

        MenuBriefing brief = Add<MenuBriefing>(briefing);
        brief.baseMenu = menu;
        brief.windowShow = Obj("MissionWindow", briefing);
        menu.missionGenerator.text = Shadowed(Text("MissionBriefing", brief.windowShow));
        // Four slots, indexed by each eCash value below eCash.num.
        menu.missionGenerator.textReward = new TextMesh[4];
        for (eCash c = 0; c < eCash.num; c++)
            menu.missionGenerator.textReward[(int)c] = Text("MissionReward_" + c, brief.windowShow);
        // Only the list's label text is kept for the briefing.
        brief.textTokens = BaseTokens("MissionTokenList", brief.windowShow, true).textTokens;
        Add<MUI_click_LoadScene_Fade>(Obj("StartMission", brief.windowShow)).sceneName = "mission";

        // Controller: the buttons that page through the tabs; they wake with the controller's input
        // (INPUT/ControllerInput). The settings' tab, which the controller's start clicks too.
        menu.controllerButtonPrevWnd = Add<ControllerSelectable>(Obj("PrevWindow", tabs, false));
        menu.controllerButtonNextWnd = Add<ControllerSelectable>(Obj("NextWindow", tabs, false));
        GameObject settings = BaseWnd("SettingsWindow", root, windows);
        Add<WindowSettings>(settings);
        SettingsControls(settings);
        // The settings tab has no view call; BaseSelection binds it to the start action.
        menu.controllerButtonSettings = Add<ControllerSelectable>(BaseTab("ButtonSettings", tabs, settings, null, null));

        // With nothing to hide and nothing to show, the CloseWindow button keeps a null hide list,
        // so the loop below gives it every window. BasePilots and BaseShop later read this
        // component's list to add their own windows.
        menu.allWIndowsHide = BaseShowHide("CloseWindow", root, null, null).GetComponent<MUI_click_ShowHideObjects>();
        // The tabs and the close button close every window.
        foreach (MUI_click_ShowHideObjects tab in root.GetComponentsInChildren<MUI_click_ShowHideObjects>(true))
            if (tab.objectToHide == null) tab.objectToHide = windows.ToArray();

        // The tutorial's base steps (its train window is the pilots window) and the base's music.
        Tutorial tutorial = Add<Tutorial>(Obj("Tutorial", root));
        tutorial.learnWindow = learn;
        tutorial.upgradeWindow = buy;
        // The music object is a root, outside the menu.
        Music(Obj("Music"), eMusic.inbase);

        // This order is needed: BaseShop and BasePilots extend the full hide lists, and
        // BaseSelection must come last so every click component they add also becomes
        // controller-selectable.
        BaseShop(root, menu);
        BasePilots(root, menu);
        BaseSelection(root, menu);
    }

    /// A text that the code tells of its changes (TextChanged), with the shadow that follows them.
    static TextMesh Shadowed(TextMesh text)
    {
        // Returns the same text, so it can wrap a Text call inline.
        Add<MUI_CreateTextShadow>(text.gameObject);
        return text;
    }

    static GameObject[] BaseShopPlanes(params string[] prefabs)
    {
        // Keeps the order of the names given; a name with no prefab under Resources/PLANES leaves
        // a null entry.
        return System.Array.ConvertAll(prefabs, n => Resources.Load<GameObject>("PLANES/" + n));
    }

    /// A base window, closed: it counts as open while shown (BaseWindow); one of the windows given.
    static GameObject BaseWnd(string name, GameObject parent, List<GameObject> windows = null)
    {
        // Starts inactive. Windows made without a list, as in BasePilots and BaseShop, are added
        // to the hide lists by their callers.
        GameObject w = Obj(name, parent, false);
        Add<BaseWindow>(w);
        windows?.Add(w);
        return w;
    }

    /// A button that calls the target's handler, with its string where it has one.
    static GameObject BaseCall(string name, GameObject parent, GameObject target, string handler, string param = "")
    {
        // With a null name the parent itself becomes the button, so a second call component can be
        // stacked on an existing button.
        GameObject b = name == null ? parent : Obj(name, parent);
        var click = Add<MUI_click_CallFunction_String>(b);
        click.target = target;
        click.functionName = handler;
        // Defaults to an empty string, never null.
        click.param = param;
        return b;
    }

    /// A button that hides one object and shows another; with nothing to hide given, a tab's button
    /// that closes every window.
    static GameObject BaseShowHide(string name, GameObject parent, GameObject hide, GameObject show)
    {
        GameObject b = name == null ? parent : Obj(name, parent);
        var showHide = Add<MUI_click_ShowHideObjects>(b);
        // A null hide is kept as null, which the hide-list loop uses to spot tabs. A null show
        // becomes an empty array.
        showHide.objectToHide = hide == null ? null : new[] { hide };
        showHide.objectToShow = show == null ? new GameObject[0] : new[] { show };
        return b;
    }

    /// A tab: it closes every window and opens its own, then calls the base menu's view (Overview
    /// or Hangar) where it names one.
    static GameObject BaseTab(string name, GameObject parent, GameObject window, GameObject target, string view)
    {
        GameObject b = BaseShowHide(name, parent, null, window);
        // For example, ButtonResources under the tab row shows the resources window and, on the
        // same object, calls Overview on the root.
        return view == null ? b : BaseCall(null, b, target, view);
    }

    static GameObject BaseClose(string name, GameObject window, GameObject target, string view)
    {
        // The close button sits inside the window it hides, and the same object then calls the
        // target's view.
        return BaseCall(null, BaseShowHide(name, window, window, null), target, view);
    }

    static GameObject BaseUtil(string name, GameObject parent, BaseButton.eButtonType type)
    {
        BaseButton b = Add<BaseButton>(Obj(name, parent));
        b.buttonType = type;
        b.label = Text(name + "Label", b.gameObject);
        b.progressBar = Add<MeshRenderer>(b.gameObject);
        return b.gameObject;
    }

    /// A token list (Tokens) with the row it copies for each token held.
    static Tokens BaseTokens(string name, GameObject parent, bool mission)
    {
        // The mission flag picks the label and empty-list keys, the script that shows the empty
        // text, and the template's name. For example, true gives tMissionTokens, tNoTokensInfo and
        // MissionToken.
        Tokens list = Add<Tokens>(Obj(name, parent));
        list.missionWindow = mission;
        list.textTokens = Text(name + "Label", list.gameObject);
        list.textTokens.text = mission ? "tMissionTokens" : "tTokens";
        list.textNoTokens = Shadowed(Text(name + "Empty", list.gameObject));
        list.textNoTokens.text = mission ? "tNoTokensInfo" : "tNoTokensBaseInfo";
        Add<Translate>(list.textTokens.gameObject);
        Add<Translate>(list.textNoTokens.gameObject);
        if (mission) Add<ShowIfNoMissionTokens>(list.textNoTokens.gameObject);
        else Add<ShowIfNoBaseTokens>(list.textNoTokens.gameObject);
        // The row template starts inactive, with its own name text, description text and icon.
        list.tokenGO = Obj(mission ? "MissionToken" : "Token", list.gameObject, false);
        TokenButton row = Add<TokenButton>(list.tokenGO);
        row.tm = Text("TokenName", list.tokenGO);
        row.tmD = Text("TokenDescription", list.tokenGO);
        row.icon = Add<MeshRenderer>(list.tokenGO);
        return list;
    }
}
