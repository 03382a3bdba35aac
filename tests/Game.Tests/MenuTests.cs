/*
 * Starts the game session with a chosen server folder, platform and UI culture, clicks named
 * buttons, and reads the screen texts, the profile and the stored config across restarts. Several
 * tests store a config in ObscuredPrefs or serve one from a temp folder, then restart with
 * Run.Again so the game's start reads it. GameConfig's static calls are also tested directly for
 * version numbers and config values.
 */
using System;
using System.Globalization;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// The start and the main menu, driven as Play drives them.
public class MenuTests
{
    internal static void Start(string serverDir = null, string culture = "")
    {
        // A null serverDir removes the variable, and an empty culture is the invariant culture.
        Environment.SetEnvironmentVariable("GAME_SERVER_DIR", serverDir);
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Session.Start();
        Session.Frames(5);
    }

    internal static void Click(string button)
    {
        // Fails with the button's name when it is not on the screen, then runs two frames so the
        // click takes effect.
        Assert.True(Session.Send(button, "Click", null), button + " is not on the screen");
        Session.Frames(2);
    }

    [Fact]
    public void TheMenuShowsTheBundledVersion()
    {
        Run.New();
        Start();
        Assert.Contains("Version: Version 1.0.0.0", Session.Texts());
        Assert.Contains("PlayLabel: Play", Session.Texts());
    }

    /// A config server whose newer config offers French.
    static string FrenchServer()
    {
        string server = Directory.CreateTempSubdirectory("game-server-").FullName;
        File.WriteAllText(Path.Combine(server, "GameConfig.txt"),
            "GameID = Warplanes\nConfigVersion = 1.0.0.1\nApplicationVersion = 1.0.0.0\n" +
            "loc = locen.txt 1.0.0.0 English Switch to English?\nloc = locfr.txt 1.0.0.0 Francais Passer au francais ?\n");
        File.WriteAllText(Path.Combine(server, "locfr.txt"), "tPlay=Jouer\n");
        return server;
    }

    [Fact]
    public void ANewerConfigFromTheServerIsKeptAndItsNewLanguageIsOfferedAndApplied()
    {
        string server = FrenchServer();
        Run.New();
        Start(server);
        Click("Languages");
        // The fetched config is saved and used from the next start on, so French appears only on
        // the second run.
        Assert.DoesNotContain("Label: Francais", Session.Texts());

        Run.Again();
        Start(server);
        Click("Languages");
        Assert.Contains("Label: Francais", Session.Texts());
        Click("fr");
        Click("LangBack");
        Assert.Contains("PlayLabel: Jouer", Session.Texts());

        // The third start has no server and still shows French, so both the config and the choice
        // were kept.
        Run.Again();
        Start();
        Assert.Contains("PlayLabel: Jouer", Session.Texts());
    }

    [Fact]
    public void OnAMacTheConfigComesFromTheServerToo()
    {
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "OSXPlayer");
        // The platform override is cleared in the finally below, so later tests run without it.
        try
        {
            Run.New();
            Start(FrenchServer());
            Run.Again();
            Start();
            Click("Languages");
            Assert.Contains("Label: Francais", Session.Texts());
        }
        finally { Environment.SetEnvironmentVariable("GAME_PLATFORM", null); }
    }

    [Fact]
    public void TheQuestionForANewSystemLanguageClosesOnNoAndOnYesWhichAppliesIt()
    {
        string server = FrenchServer();
        foreach (string answer in new[] { "No", "Yes" })
        {
            Run.New();
            // The first run saves a profile with a French culture and no server. The second, with
            // the server, asks about the new French language.
            Start(null, "fr");
            Run.Again();
            Start(server, "fr");
            Assert.Contains("NewLanguageQuestion: Passer au francais ?", Session.Texts());
            Click("NewLanguage" + answer);
            Assert.Contains(answer == "No" ? "PlayLabel: Play" : "PlayLabel: Jouer", Session.Texts());
        }
    }

    [Fact]
    public void TheCommunityScreenAtTenFinishedMissionsLeadsBackToTheMenu()
    {
        Run.New();
        Player.SetNation(Player.USA);
        // At ten finished missions the start shows the community screen instead of the Play label.
        Player.finishedMissions = 10;
        Player.Save();
        Start();
        Assert.DoesNotContain("PlayLabel: Play", Session.Texts());
        Click("CommunityBack");
        Assert.Contains("PlayLabel: Play", Session.Texts());
    }

    [Fact]
    public void TheTShirtPromoShowsEveryOtherRunAndOpensItsLink()
    {
        Run.New();
        // The stored config is newer and carries the promo link. The promo is absent on the first
        // start and shown on the second.
        ObscuredPrefs.SetString(GameConfig.configFile, "ConfigVersion = 1.0.1.0\nTShirtLink = http://shop.example/t\n");
        Run.Again();
        Start();
        Assert.Null(GameObject.Find("TShirt"));
        Run.Again();
        // Console output is captured to read the OpenURL line, and it is restored in finally even
        // if a click fails.
        TextWriter stdout = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Start();
            Click("TShirt");
        }
        finally { Console.SetOut(stdout); }
        Assert.Contains("OpenURL http://shop.example/t", log.ToString());
    }

    [Fact]
    public void ALanguageChosenChangesTheTextsAndIsKeptInANewRun()
    {
        Run.New();
        Start();
        Click("Languages");
        Click("de");
        Click("LangBack");
        Assert.Contains("PlayLabel: Spielen", Session.Texts());

        Run.Again();
        Start();
        Assert.Contains("PlayLabel: Spielen", Session.Texts());
    }

    [Fact]
    public void DeletingTheSaveTakesBothStepsAndLeavesAnEmptyProfile()
    {
        Run.New();
        Player.SetNation(Player.USA);
        Player.finishedMissions = 3;
        Player.Save();
        Start();

        // No on the first question cancels. Yes leads after 35 frames to a second question, and
        // the missions survive until that one is answered Yes.
        Click("DeleteSave");
        Click("MenuMessageNo");
        Click("DeleteSave");
        Click("MenuMessageYes");
        Session.Frames(35);
        Assert.Contains("MenuMessageText: Are you sure? This cannot be undone.", Session.Texts());
        Assert.Equal(3, Player.GetFinishedMessionsInAllNations());
        Click("MenuMessageYes");
        Assert.Contains("PlayLabel: Play", Session.Texts());

        Run.Again();
        // Only the restart shows the save emptied.
        Assert.Equal(0, Player.GetFinishedMessionsInAllNations());
    }

    [Fact]
    public void AConfigValueKeepsItsSlashesAndLosesOnlyItsComment()
    {
        Run.New();
        // The // after a space starts a comment, while the slashes inside the value stay.
        ObscuredPrefs.SetString(GameConfig.configFile, "ConfigVersion = 1.0.1.0\nTShirtLink = shop.example/t/1 // the shirt\n");
        Run.Again();
        Assert.Equal("shop.example/t/1", GameConfig.GetConfigValue("TShirtLink"));
    }

    [Fact]
    public void AMessageBoxAnsweredLeavesTheDeleteSaveItsOwnYes()
    {
        Run.New();
        Player.SetNation(Player.USA);
        Player.finishedMissions = 3;
        Player.Save();
        Start();
        var answers = new System.Collections.Generic.List<bool>();
        // The message box callback gets false once, for No. The delete-save flow afterwards gets
        // its own Yes without calling the old callback again.
        MainMenu.ShowMessageBox("Restart now?", answers.Add);
        Click("MenuMessageNo");

        Click("DeleteSave");
        Click("MenuMessageYes");
        Session.Frames(35);
        Assert.Contains("MenuMessageText: Are you sure? This cannot be undone.", Session.Texts());
        Assert.Equal(new[] { false }, answers);
    }

    [Fact]
    public void VersionNumbersAndTheStoredConfigOnlyWhenStrictlyNewer()
    {
        Assert.Equal(1020304, GameConfig.GetVersionNumber("1.2.3.4"));
        Assert.Equal(1200, GameConfig.GetVersionNumberShort("1.2"));
        Assert.True(GameConfig.GetVersionNumber("1.0.0.10") > GameConfig.GetVersionNumber("1.0.0.9"));

        Run.New();
        // A stored config equal to the application's version is not newer, so it is dropped and
        // its key deleted.
        ObscuredPrefs.SetString(GameConfig.configFile, "ConfigVersion = 1.0.0.0\nTShirtLink = http://shop.example/t\n");
        Run.Again();
        Assert.False(GameConfig.HaveConfigValue("TShirtLink"));
        Assert.False(ObscuredPrefs.HasKey(GameConfig.configFile));

        ObscuredPrefs.SetString(GameConfig.configFile, "ConfigVersion = 1.0.1.0 // newer\nTShirtLink = http://shop.example/t\n");
        Run.Again();
        Assert.Equal("http://shop.example/t", GameConfig.GetConfigValue("TShirtLink"));
        Assert.Equal("1.0.0.0", GameConfig.GetApplicationVersion());
    }
}
