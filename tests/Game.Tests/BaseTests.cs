/*
 * Drives the base through Session as a player would. InBase sets up and saves a profile, starts
 * the game with a nation chosen, clicks named objects and reads the texts the screen shows,
 * stepping frames after each action. The tests set Player state and save it before InBase.Start.
 * They then check prices, counts and cash through the shown texts, and call Run.Again to see that
 * each change was kept in the save.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The base as the player reaches it: the start, the nation chosen (as the nation screen's button
/// does), the base scene and its first frames.
/// </summary>
public static class InBase
{
    public static void Start(int nation = Player.USA)
    {
        // The invariant culture keeps the numbers and texts that the tests compare in one format,
        // whatever the machine's language.
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        Session.Start();
        Player.SetNation(nation);
        Session.Execute("scene base");
        Session.Frames(6);
    }

    /// A new profile of the nation that has finished its first missions and the tutorial.
    public static void NewProfile(int nation = Player.USA)
    {
        Player.SetNation(nation);
        Player.finishedMissions = 5;
        Tutorial.SetStep(eTutorial.endTutorialBase);
        Player.Save();
    }

    public static void Click(string button)
    {
        // Send returns false when no object of that name takes the click, which fails the test
        // with the button's name. The two frames that follow let the screen show the result.
        Assert.True(Session.Send(button, "Click", null), button + " is not on the screen");
        Session.Frames(2);
    }

    /// The text shown by the named object, or null when it shows none.
    public static string Text(string name)
    {
        // Each shown text comes as "name: text", so "Cash_silver: 40" gives "40". Find gives null
        // when no entry starts that way, and ?. passes that null on.
        string t = Session.Texts().Find(s => s.StartsWith(name + ": "));
        return t?.Substring(name.Length + 2);
    }
}

/// The base and its cash: the structures, the base cost, the exchange rates and the fuel offer.
public class BaseTests
{
    [Fact]
    public void RaisingAStructureTakesItsSilverAndWithoutTheSilverNothingChanges()
    {
        Run.New();
        InBase.NewProfile();
        // Adding the difference sets silver to exactly 100 whatever the profile started with; a
        // profile holding 300 gets -200.
        Player.AddSilver(100 - Player.GetSilver());
        Player.Save();
        InBase.Start();
        InBase.Click("ButtonStructures");
        Assert.Equal("1x Hangar", InBase.Text("BuildingCount_hangar"));
        Assert.Equal("60", InBase.Text("BuildingPrice_hangar"));

        InBase.Click("Build_hangar");
        Assert.Equal("2x Hangar", InBase.Text("BuildingCount_hangar"));
        // One hangar at 60 leaves 40, less than the next hangar costs, so the second click is
        // refused and changes nothing.
        Assert.Equal("40", InBase.Text("Cash_silver"));
        InBase.Click("Build_hangar");
        Assert.Equal("Not enough silver.", InBase.Text("MessageBox"));
        Assert.Equal("2x Hangar", InBase.Text("BuildingCount_hangar"));
        Assert.Equal("40", InBase.Text("Cash_silver"));

        // After Run.Again the same count and silver must show, so the build reached the save
        // without another Player.Save.
        Run.Again();
        InBase.Start();
        InBase.Click("ButtonStructures");
        Assert.Equal("2x Hangar", InBase.Text("BuildingCount_hangar"));
        Assert.Equal("40", InBase.Text("Cash_silver"));
    }

    [Fact]
    public void StructuresCostMoreForEachOneOwnedAndLessWithTheSkillAndTheBuilderAndStopAtTheBasesBuildings()
    {
        Run.New();
        InBase.NewProfile();
        Player.skills[(int)eSkills.raiseStructureCosts] = 2;
        Player.structures[(int)eBuilding.workshop] = 4;
        Player.structures[(int)eBuilding.aa] = 5;
        Player.AddGold(100);
        Player.Save();
        InBase.Start();
        InBase.Click("ButtonStructures");
        Assert.Equal("81", InBase.Text("BuildingPrice_workshop"));
        Assert.Equal("45", InBase.Text("BuildingPrice_baloon"));
        // The base location has two guns: the five saved are cut to two, and none more is offered.
        Assert.Equal("2/2x Anti-aircraft gun", InBase.Text("BuildingCount_aa"));
        // A false Send means no build button for the guns is on the screen.
        Assert.False(Session.Send("Build_aa", "Click", null));

        Premium.AddBooster(eBooster.builder, 60);
        // The window is opened again after the booster is added, and the workshop's shown price
        // drops from 81 to 40.
        InBase.Click("ButtonStructures");
        Assert.Equal("40", InBase.Text("BuildingPrice_workshop"));
        InBase.Click("Build_baloon");
        InBase.Click("Build_baloon");
        Assert.Equal("2/2x Barrage balloon", InBase.Text("BuildingCount_baloon"));
        Assert.Equal("71", InBase.Text("Cash_gold"));  // 120 - 22 - 27
        Assert.False(Session.Send("Build_baloon", "Click", null));
    }

    [Fact]
    public void TheExchangeRatesRiseFivePercentWithEachLevelOfTheirSkills()
    {
        Run.New();
        InBase.NewProfile();
        Player.skills[(int)eSkills.silverPrice] = 2;
        Player.skills[(int)eSkills.fuelPrice] = 1;
        Player.skills[(int)eSkills.goldPrice] = 3;
        Player.Save();
        InBase.Start();
        InBase.Click("ButtonResources");
        Assert.Equal("1:110", InBase.Text("PriceGoldSilver"));
        Assert.Equal("5:26", InBase.Text("PriceSilverFuel"));
        Assert.Equal("1:575", InBase.Text("PriceGoldFuel"));
        Assert.Equal("174", InBase.Text("FuelForMission"));
    }

    [Fact]
    public void DeletingTheNationsSaveInTheBaseTakesBothAnswersAndKeepsTheOtherNations()
    {
        Run.New();
        InBase.NewProfile(Player.GERMANY);
        InBase.NewProfile(Player.USA);
        InBase.Start();
        InBase.Click("DeleteNationSave");
        InBase.Click("MessageBoxYes");
        Session.Frames(32);
        // The first yes only leads to this second question, and nothing is deleted until it is
        // answered too.
        Assert.Equal("Are you sure? This cannot be undone.", InBase.Text("MessageBox"));
        InBase.Click("MessageBoxYes");
        Session.Frames(35);
        Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        Run.Again();
        // Only Germany's five finished missions are left, so the save that was deleted is the
        // USA's.
        Assert.Equal(5, Player.GetFinishedMessionsInAllNations());
    }

    [Fact]
    public void TheMechanicsFuelOfferStaysBelowTheFuelHeldAndPaysGold()
    {
        Run.New();
        InBase.NewProfile();
        Player.structures[(int)eBuilding.fuelTank] = 2;
        Player.AddFuel(2900);
        Player.Save();
        InBase.Start();
        // The offer comes one time in four: this run rolls it.
        int seed = 0;
        while (new System.Random(seed).Next(0, 4) != 0) seed++;
        // The seed is the first one whose first System.Random draw from 0 to 3 is 0. The test
        // counts on Random.InitState with that seed making the one-in-four roll come out as the
        // offer.
        Random.InitState(seed);
        Session.Frames(45);
        Assert.Equal("Sell 2000 fuel for 9 gold?", InBase.Text("MessageBox"));
        InBase.Click("MessageBoxYes");
        // Selling 2000 and keeping 1500 means 3500 were held, so the profile had 600 before the
        // 2900 were added.
        Assert.Equal("1500", InBase.Text("Cash_fuel"));
        // This is the starting 20 gold plus the 9 paid.
        Assert.Equal("29", InBase.Text("Cash_gold"));
    }

    [Fact]
    public void APadPluggedInTheBaseOpensTheSettingsWithStartAndClicksInThem()
    {
        Run.New();
        InBase.NewProfile();
        InBase.Start();
        Session.Execute("joystick Controller (Xbox One For Windows)");
        Session.Frames(2);
        // Each button is held down for one frame, then released with two frames after. By the
        // test's name, Start opens the settings and the later presses click in them.
        foreach (string button in new[] { "7", "11", "0" })
        {
            Session.Execute("key joystick button " + button + " down");
            Session.Frames(1);
            Session.Execute("key joystick button " + button + " up");
            Session.Frames(2);
        }
        Assert.Equal("Subtitles", InBase.Text("subtitlesCheckLabel"));
        // The presses leave German voice switched on, and the engine records no exception.
        Assert.True(MUI_data.Get(eCheck.voiceDE));
        Assert.Empty(Engine.Exceptions);
    }
}
