/*
 * Plays the base through InBase: a new profile, clicks on named buttons and reads of named texts.
 * Run.Again restarts the game to show what the save kept. Player's static calls set silver, gold,
 * HP, planes and upgrade levels before the base starts, and read back afterwards what the clicks
 * changed.
 */
using Xunit;

/// The hangar: the planes, their upgrades, repairs and paint.
public class HangarTests
{
    [Fact]
    public void AnUpgradeBoughtShowsOnThePlaneAndIsKeptInANewRun()
    {
        Run.New();
        InBase.NewProfile();
        InBase.Start();
        InBase.Click("ButtonPlanes");
        Assert.Equal("P-40", InBase.Text("PlaneName"));
        // The climb angle sits inside the params text between literal backslash-n sequences.
        Assert.Contains("\\n30°\\n", InBase.Text("PlaneParams"));
        InBase.Click("ButtonHangar");
        InBase.Click("Upgrade_enginePower");
        Assert.Equal("50", InBase.Text("UpgradePriceSilver"));

        InBase.Click("BuyUpgrade");
        // Silver starts at 300 here: 300 less the 50 paid leaves 250, and the next level costs 70.
        Assert.Equal("250", InBase.Text("Cash_silver"));
        Assert.Equal("Climbs steeper and burns less fuel.\\n33° + 3°", InBase.Text("UpgradeDescription"));
        Assert.Equal("70", InBase.Text("UpgradePriceSilver"));

        // After the restart, the bought level shows as +3° beside the base 30°, and the silver
        // stays at 250.
        Run.Again();
        InBase.Start();
        InBase.Click("ButtonPlanes");
        Assert.Contains("\\n30°+3°\\n", InBase.Text("PlaneParams"));
        Assert.Equal("250", InBase.Text("Cash_silver"));
    }

    [Fact]
    public void UpgradesCostSilverForThreeLevelsThenGoldAndStopAtTheFifth()
    {
        Run.New();
        InBase.NewProfile();
        // The new profile's gold plus these 10 must make 30, because the fourth level at 15 gold
        // leaves the 15 asserted below.
        Player.AddGold(10);
        // This level on plane 1 must stay apart from the levels bought below for plane 0, the
        // plane the hangar opens on.
        Player.GetPlayerPlane(1).AddUpgrade((int)eUpgrade.armor);
        Player.Save();
        InBase.Start();
        InBase.Click("ButtonHangar");
        InBase.Click("Upgrade_armor");
        InBase.Click("BuyUpgrade");
        InBase.Click("BuyUpgrade");
        InBase.Click("BuyUpgrade");
        Assert.Equal("90", InBase.Text("Cash_silver"));  // 300 - 50 - 70 - 90
        Assert.Equal("15", InBase.Text("UpgradePriceGold"));
        InBase.Click("BuyUpgrade");
        Assert.Equal("15", InBase.Text("Cash_gold"));
        Assert.Equal("20", InBase.Text("UpgradePriceGold"));
        // The fifth level costs 20 gold and 15 is not enough, so the level stays at 4 until 5 more
        // gold arrives.
        InBase.Click("BuyUpgrade");
        Assert.Equal("Not enough gold.", InBase.Text("MessageBox"));
        Assert.Equal(4, Player.GetPlayerPlane(0).GetUpgrade((int)eUpgrade.armor));

        Player.AddGold(5);
        InBase.Click("MessageBoxYes");
        InBase.Click("BuyUpgrade");
        Assert.Equal(5, Player.GetPlayerPlane(0).GetUpgrade((int)eUpgrade.armor));
        // At level 5 the buy button is no longer on the screen.
        Assert.False(Session.Send("BuyUpgrade", "Click", null));
        // Each plane has its own levels.
        Assert.Equal(1, Player.GetPlayerPlane(1).GetUpgrade((int)eUpgrade.armor));
    }

    [Fact]
    public void ACannonUpgradeOpenForAPlaneWithoutThatCannonShowsItsTextWithoutFigures()
    {
        Run.New();
        InBase.NewProfile(Player.GERMANY);
        InBase.Start(Player.GERMANY);
        InBase.Click("ButtonHangar");
        // The window stays open while the planes are switched, so its text gets built for a plane
        // without that cannon.
        InBase.Click("Upgrade_cannonAmmp20mm");
        // Back at the hangar with the Ju 87, which has no 20 mm cannon, the window is still open.
        InBase.Click("ButtonPlanes");
        InBase.Click("NextPlane");
        InBase.Click("ButtonHangar");
        string ammo = InBase.Text("UpgradeDescription");

        InBase.Click("UpgradeBack");
        InBase.Click("Upgrade_cannonCooling");
        // And a plane without guns.
        PlayerPlanes.planeBody.cannon = null;
        InBase.Click("ButtonPlanes");
        InBase.Click("ButtonHangar");
        Assert.Empty(UnityEngine.Engine.Exceptions);
        // Both texts must end at the literal backslash-n with no figures after it, and nothing may
        // throw, even with the cannon set to null.
        Assert.EndsWith("\\n", ammo);
        Assert.EndsWith("\\n", InBase.Text("UpgradeDescription"));
    }

    [Fact]
    public void WithEveryPlaneDamagedOneIsRepairedFreeAndARepairTakesItsSilver()
    {
        Run.New();
        InBase.NewProfile();
        // Silver is brought to exactly 50, whatever the new profile started with.
        Player.AddSilver(50 - Player.GetSilver());
        Player.GetPlayerPlane(0).HP = 400;
        Player.GetPlayerPlane(1).HP = 780;
        Player.Save();
        InBase.Start();
        Session.Frames(40);
        Assert.Equal("A plane is damaged.", InBase.Text("MessageBox"));
        InBase.Click("MessageBoxYes");
        InBase.Click("ButtonPlanes");
        // Plane 0, the worse hit, goes to the workshop free, and plane 1 prices its repair at 60
        // silver.
        Assert.Equal("Stays in the base", InBase.Text("PlaneState"));
        InBase.Click("NextPlane");
        Assert.Equal("Repair: 60 silver", InBase.Text("PlaneState"));

        InBase.Click("PlaneState");
        Assert.Equal("Not enough silver for the repair.", InBase.Text("MessageBox"));
        Assert.Equal("50", InBase.Text("Cash_silver"));
        Player.AddSilver(100);
        // 50 plus 100 makes 150, and the repair takes 60, which leaves 90. Afterwards no workshop
        // is free.
        InBase.Click("MessageBoxYes");
        InBase.Click("PlaneState");
        Assert.Equal("The plane is repaired.", InBase.Text("MessageBox"));
        Assert.Equal("90", InBase.Text("Cash_silver"));
        Assert.Equal("Stays in the base", InBase.Text("PlaneState"));
        Assert.False(Player.HasFreeWorkshops());
    }

    [Fact]
    public void OnlyOnePlaneIsTheDefaultAndTheSwitchIsKeptWhenThePlanesAreClosed()
    {
        Run.New();
        InBase.NewProfile();
        InBase.Start();
        InBase.Click("ButtonPlanes");
        InBase.Click("DefaultPlane");
        InBase.Click("NextPlane");
        // The second plane shows no default switch until its state is clicked to ready to fly.
        Assert.False(Session.Send("DefaultPlane", "Click", null));
        InBase.Click("PlaneState");
        Assert.Equal("Ready to fly", InBase.Text("PlaneState"));
        InBase.Click("DefaultPlane");
        InBase.Click("PlanesClose");
        Assert.Empty(UnityEngine.Engine.Exceptions);

        // After the restart, only plane 1 is the default, and its state 1 is the ready state
        // clicked above.
        Run.Again();
        Player.SetNation(Player.USA);
        Assert.False(Player.GetPlayerPlane(0).isDefaultPlane);
        Assert.True(Player.GetPlayerPlane(1).isDefaultPlane);
        Assert.Equal(1, Player.GetPlayerPlane(1).state);
    }

    [Fact]
    public void APlaneBoughtForGoldIsShownAndKeptInTheNationsPaint()
    {
        Run.New();
        InBase.NewProfile();
        // With plane 1 removed, the shop offers the SBD, which the added gold pays for.
        Player.planes.RemoveAt(1);
        Player.AddGold(1000);
        Player.Save();
        InBase.Start();
        InBase.Click("ButtonPlanes");
        InBase.Click("PlaneShop");
        Assert.Equal("SBD Dauntless", InBase.Text("PlaneName"));
        InBase.Click("BuyPlane");
        Assert.Empty(UnityEngine.Engine.Exceptions);
        Assert.Equal("SBD Dauntless", InBase.Text("PlaneName"));

        Run.Again();
        Player.SetNation(Player.USA);
        // The bought plane is saved with colorID 1, the paint the test name calls the nation's.
        Assert.Equal(1, Player.GetPlayerPlane("Ub__SBD").colorID);
    }

    [Fact]
    public void AColourSchemePickedIsKeptAndTheColourEditorPaintsOnlyOnceUnlocked()
    {
        Run.New();
        InBase.NewProfile();
        InBase.Start();
        InBase.Click("ButtonHangar");
        InBase.Click("ButtonPaint");
        InBase.Click("ColorScheme_europe");
        InBase.Click("ColorSlot_colorB1");
        InBase.Click("Color_0");
        // Without the colour editor, a colour click makes no custom setup. Only the picked scheme
        // is kept, read back as colorID 10 after the restart.
        Assert.Null(Player.GetPlayerPlane(0).colorSetup);

        Run.Again();
        InBase.Start();
        Assert.Equal(10, Player.GetPlayerPlane(0).colorID);
        Premium.SetColorEditorLevel(1);
        InBase.Click("ButtonHangar");
        InBase.Click("ButtonPaint");
        InBase.Click("ColorSlot_colorB1");
        InBase.Click("Color_0");
        // With the editor unlocked, a colour click turns the plane to a custom setup, marked by
        // colorID -1, and stores the colour in its slot.
        Assert.Equal(-1, Player.GetPlayerPlane(0).colorID);
        Assert.Equal(new UnityEngine.Color(0.33f, 0.4f, 0.2f), Player.GetPlayerPlane(0).colorSetup.colors[(int)eColorSetup.colorB1]);
    }
}
