/*
 * Drives the intro and base loader scenes from the session console after a saved profile and a
 * clicked nation choice in the menu. It checks which scene becomes active and which texts and
 * theatre objects the intro shows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static MenuTests;

/// The intro and the loader between a mission and the base, driven as Play drives them.
public class IntroTests
{
    /// A player of the nation, in the language, who has chosen the nation in the menu.
    static void Choose(int nation, int finishedMissions, string language = "en")
    {
        Run.New();
        Player.SetNation(nation);
        Player.finishedMissions = finishedMissions;
        Player.Save();
        PlayerPrefs.SetString(GameConfig.languagePlayerProfileKey, language);
        // The restart makes the menu read the saved nation, missions and language as a fresh
        // launch would.
        Run.Again();
        Start();
        Click("Play");
        // The nation button is named after the nation's enum name in upper case.
        Click("Nation" + ((eNation)nation).ToString().ToUpper());
    }

    [Fact]
    public void APlayerWithFinishedMissionsGoesFromTheIntroLoaderStraightToTheBase()
    {
        Choose(Player.USA, 1);
        Session.Execute("scene Intro");
        Session.Frames(1);
        Assert.Equal("base", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheIntroShowsTheNationsTextInThePlayersLanguageThenStartsTheFirstMission()
    {
        Choose(Player.GERMANY, 0, "de");
        Session.Execute("scene Intro");
        Session.Frames(2);
        Assert.Contains("IntroText: Pilot, die Staffel gehört dir.\\nDer Feind ist an der Grenze. Ab in die Luft!", Session.Texts());
        Assert.Contains("IntroNationGER: Deutschland", Session.Texts());
        Assert.DoesNotContain("IntroNationUS: USA", Session.Texts());
        Assert.NotNull(GameObject.Find("EuropeTheatre"));
        Assert.Null(GameObject.Find("PacificTheatre"));
        Assert.Null(GameObject.Find("StartMission"));

        // After 140 frames, the intro has set the first campaign and checkMission3, and the start
        // button is there to click.
        Session.Frames(140);
        Assert.Equal(0, MissionGenerator.campaignID);
        Assert.True(MUI_data.Get(eCheck.checkMission3));
        Click("StartMission");
        Assert.Equal("mission", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheLoaderSendsANewPlayerToTheNationChoiceAndAnyOtherToTheBase()
    {
        Choose(Player.ENGLAND, 0);
        Session.Execute("scene BaseLoader");
        Session.Frames(2);
        Assert.Equal("chooseNation", SceneManager.GetActiveScene().name);

        // With no restart, the loader reads the changed mission count on its next load.
        Player.finishedMissions = 7;
        Session.Execute("scene BaseLoader");
        Session.Frames(2);
        Assert.Equal("base", SceneManager.GetActiveScene().name);
    }
}
