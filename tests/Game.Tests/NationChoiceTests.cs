/*
 * Drives the nation choice window through the menu helpers of the menu tests, by clicks, by pad
 * keys and on a tilt device. It checks the chosen nation's texts, the button the window starts on
 * and the scene a start leads to. A new profile ends in the intro, while a saved profile with
 * finished missions goes to the base.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static MenuTests;

/// The nation choice after Play, driven as Play drives it.
public class NationChoiceTests
{
    [Fact]
    public void ChoosingANationAndStartingAsANewPlayerReachesTheIntroWithThatNationsText()
    {
        Run.New();
        Start();
        Click("Play");
        Click("NationGER");
        Assert.Contains("ChosenNationGER: Germany", Session.Texts());
        Click("NationBack");
        Click("NationJAP");
        Assert.Contains("ChosenNationJAP: Japan", Session.Texts());
        // Going back and choosing Japan replaces the German choice, so only one chosen text shows.
        Assert.DoesNotContain("ChosenNationGER: Germany", Session.Texts());
        Click("StartGame");
        Session.Frames(40);

        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Assert.Contains("IntroText: Pilot, the squadron is yours.\\nThe enemy fleet is near. Get into the air!", Session.Texts());
    }

    [Fact]
    public void TheLastNationIsPreselectedAndAPlayerWithFinishedMissionsStartsInTheBase()
    {
        Run.New();
        Player.SetNation(Player.RUSSIA);
        Player.finishedMissions = 2;
        Player.Save();
        // The last base nation is read from PlayerPrefs, set here beside the saved profile so that
        // the new run starts with Russia preselected.
        PlayerPrefs.SetInt("LastBaseNation", Player.RUSSIA);
        Run.Again();
        Start();
        Click("Play");
        // The window's first selected button is the one for the nation held in LastBaseNation.
        Assert.Equal("NationRUS", Object.FindObjectOfType<ControllerSelectionWindow>().defaultFirstSelected.name);

        Click("NationRUS");
        Click("StartGame");
        Session.Frames(40);
        Assert.Equal("base", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void APadPicksANationAndGoesBack()
    {
        Run.New();
        Start();
        Click("Play");
        // A pad is attached, then down is tapped twice and return once, each key pressed and
        // released in separate frames.
        foreach (string line in new[] { "joystick Controller (Xbox One For Windows)", "frames 2", "key down down", "frames 1", "key down up", "frames 1",
            "key down down", "frames 1", "key down up", "frames 1", "key return down", "frames 2", "key return up", "frames 2" })
            Session.Execute(line);
        Assert.Contains("ChosenNationRUS: Russia", Session.Texts());
        // Picking the nation with the pad moves the selection on to StartGame.
        Assert.Equal("StartGame", UINavigationTests.Selected());

        // Backspace on the pad leads from the chosen nation back to the list of nations.
        foreach (string line in new[] { "key backspace down", "frames 2", "key backspace up", "frames 2" }) Session.Execute(line);
        Assert.Contains("NationUSLabel: USA", Session.Texts());
    }

    [Fact]
    public void ANewPlayerOnATiltDeviceChoosesTheVirtualJoystickAndTurnsWithItInTheFirstMission()
    {
        // The platform variable makes the run behave as on Android, a tilt device; finally clears
        // it so later tests run on the default platform.
        System.Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android");
        try
        {
            Run.New();
            Start();
            Click("Play");
            Click("NationGER");
            Click("StartGame");
            Assert.Contains("UseVirtualJoystickLabel: Virtual joystick instead of tilting", Session.Texts());
            Click("UseVirtualJoystick");
            Click("JoystickGo");
            Session.Frames(90);

            Assert.Equal("Intro", SceneManager.GetActiveScene().name);
            Assert.Contains("Subtitle: Command to squadron: enemy planes at the border. Scramble!", Session.Texts());
            Assert.True(MUI_data.Get(eCheck.useVirtualJoystick));

            // The intro runs for 900 frames before its StartMission button is clicked.
            Session.Frames(900);
            Click("StartMission");
            Session.Frames(200);
            Assert.Contains("MessageText: Move the stick left or right to turn the plane.", Session.Texts());
            // A touch at x 200 and then at x 300, both at y 150, drags the virtual stick to the
            // right; 300 frames later the turning hint has given way to the next one.
            foreach (string line in new[] { "touch 0 200 150", "frames 2", "touch 0 300 150", "frames 300" }) Session.Execute(line);
            Assert.Contains("MessageText: Fly towards the enemy fighters. The arrows at the edge of the screen point to them.", Session.Texts());
        }
        finally { System.Environment.SetEnvironmentVariable("GAME_PLATFORM", null); }
    }
}
