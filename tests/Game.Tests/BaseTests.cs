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
        Assert.True(Session.Send(button, "Click", null), button + " is not on the screen");
        Session.Frames(2);
    }

    /// The text shown by the named object, or null when it shows none.
    public static string Text(string name)
    {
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
        Player.AddSilver(100 - Player.GetSilver());
        Player.Save();
        InBase.Start();
        InBase.Click("ButtonStructures");
        Assert.Equal("1x Hangar", InBase.Text("BuildingCount_hangar"));
        Assert.Equal("60", InBase.Text("BuildingPrice_hangar"));

        InBase.Click("Build_hangar");
        Assert.Equal("2x Hangar", InBase.Text("BuildingCount_hangar"));
        Assert.Equal("40", InBase.Text("Cash_silver"));
        InBase.Click("Build_hangar");
        Assert.Equal("Not enough silver.", InBase.Text("MessageBox"));
        Assert.Equal("2x Hangar", InBase.Text("BuildingCount_hangar"));
        Assert.Equal("40", InBase.Text("Cash_silver"));

        Run.Again();
        InBase.Start();
        InBase.Click("ButtonStructures");
        Assert.Equal("2x Hangar", InBase.Text("BuildingCount_hangar"));
        Assert.Equal("40", InBase.Text("Cash_silver"));
    }
}
