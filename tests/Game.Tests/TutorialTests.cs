/*
 * Most tests build a first mission with the MissionGenerationTests helpers Generator and Fly, step
 * frames and read on-screen texts through Shown; the last two build their objects directly after
 * Run.New. Shown returns the first text that starts with the given name and a colon, or null when
 * none is shown, so a null means an element is gone. Input is given as typed session commands, or
 * by setting the mouse position directly.
 */
using UnityEngine;
using Xunit;
using static MissionGenerationTests;

/// The mission's tutorial, radio, music and weather, run from the mission scene.
public class TutorialTests
{
    static string Shown(string name)
    {
        return Session.Texts().Find(t => t.StartsWith(name + ": "));
    }

    [Fact]
    public void TheFirstMissionsTutorialMovesToItsNextStepWhenItsActionIsDone()
    {
        Generator(Player.USA).SendMessage("InitFirstMission");
        Fly();
        Assert.Equal("MessageText: Move the mouse to the centre of the screen to take control.", Shown("MessageText"));
        // Centring the mouse and waiting 150 frames moves the tutorial on; holding d then turns
        // the plane and passes the next step.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
        Session.Frames(150);
        Assert.Equal("MessageText: Move the mouse left or right to turn the plane.", Shown("MessageText"));

        Session.Execute("key d down");
        Session.Frames(150);
        Assert.Equal("MessageText: Fly towards the enemy fighters. The arrows at the edge of the screen point to them.", Shown("MessageText"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheInGameMenuSkipsTheTutorialOnceAndTheProfileKeepsItFinished()
    {
        Generator(Player.USA).SendMessage("InitFirstMission");
        Fly();
        int gold = Player.GetGold();
        // Escape opens the in-game menu with a skip option; after the skip the tutorial message is
        // gone but the objectives stay, and a menu opened again no longer offers the skip.
        Session.Execute("key Escape down");
        Session.Frames(2);
        Assert.Equal("SkipTutorialLabel: Skip tutorial", Shown("SkipTutorialLabel"));
        Session.Send("SkipTutorial", "Click", null);
        Session.Frames(10);
        Assert.Null(Shown("MessageText"));
        Assert.NotNull(Shown("Objectives"));
        Session.Send("Menu", "Click", null);
        Session.Frames(2);
        Assert.Null(Shown("SkipTutorialLabel"));

        // After the reload the tutorial is finished, 3 missions count as finished, and the gold is
        // 100 more than it was during the flight.
        Run.Again();
        Player.SetNation(Player.USA);
        Assert.True(Tutorial.IsFinished());
        Assert.Equal(3, Player.finishedMissions);
        Assert.Equal(gold + 100, Player.GetGold());
    }

    [Fact]
    public void ABlinkingActionIconGetsItsColourAndSizeBackWhenTheTutorialEnds()
    {
        Run.New();
        Tutorial.SetStep(eTutorial.upgradePlanes);
        GameObject button = new GameObject("button");
        button.SetActive(false);
        // The blinker and its selectable are built inactive so their fields are set before they
        // wake; the icon reaches the blinker through the OnActionIconCreated message.
        var blink = button.AddComponent<AnimateActionIconWhenTutorials>();
        GameObject selectable = new GameObject("selectable");
        selectable.SetActive(false);
        blink.controllerSelectable = selectable.AddComponent<ControllerSelectable>();
        blink.steps = new[] { eTutorial.upgradePlanes };
        blink.stopIfObjectActive = new GameObject[0];
        blink.blinkColor = new Color(1f, 0f, 0f, 1f);
        blink.blinkScale = new Vector3(2, 2, 2);
        button.SetActive(true);
        TextMesh icon = new GameObject("icon").AddComponent<TextMesh>();
        blink.SendMessage("OnActionIconCreated", icon.gameObject);

        // Two quarter-second frames move the icon's colour away from white; once the tutorial step
        // is past the listed one, one more frame brings back white and a unit scale.
        Engine.Frame(0.25f);
        Engine.Frame(0.25f);
        Assert.NotEqual(Color.white, icon.color);
        Tutorial.SetStep(eTutorial.endTutorialBase);
        Engine.Frame(0.25f);
        Assert.Equal(Color.white, icon.color);
        Assert.Equal(Vector3.one, icon.transform.localScale);
    }

    [Fact]
    public void TheRadioPlaysItsListInOrderAWaitingMessageOnceAndDropsARepeatWithinItsDelay()
    {
        Run.New();
        Session.Start();
        // The two messages play in the order sent, each for about 33 frames, and the repeated
        // Tutorial_AE isn't shown a second time; after that the subtitle is empty.
        Radio.Message(eRadio.enemyFightersApproaching);
        Radio.MessageT("Tutorial_AE");
        Radio.MessageT("Tutorial_AE");
        Session.Frames(3);
        Assert.Equal("Subtitle: Enemy fighters approaching!", Shown("Subtitle"));
        Session.Frames(33);
        Assert.Equal("Subtitle: Good luck. Command out.", Shown("Subtitle"));
        Session.Frames(33);
        Assert.Equal("Subtitle: ", Shown("Subtitle"));

        // The same message sent again soon after it played is dropped, and after 30 more frames it
        // plays again.
        Radio.Message(eRadio.enemyFightersApproaching);
        Session.Frames(3);
        Assert.Equal("Subtitle: ", Shown("Subtitle"));
        Session.Frames(30);
        Radio.Message(eRadio.enemyFightersApproaching);
        Session.Frames(3);
        Assert.Equal("Subtitle: Enemy fighters approaching!", Shown("Subtitle"));
    }

    [Fact]
    public void TheMissionsBattleMusicTakesOverTheMenusPlayerWhichStopsWhenTheMusicIsTurnedDown()
    {
        Generator(Player.USA).SendMessage("InitFirstMission");
        Fly();
        // The mission holds exactly one MusicManager2, and it plays Battle2 as battle music.
        MusicManager2 music = Assert.Single(Object.FindObjectsOfType<MusicManager2>());
        AudioSource audio = music.GetComponent<AudioSource>();
        Assert.Equal(eMusic.battle, music.type);
        Assert.Equal("Battle2", audio.clip.name);
        Assert.True(audio.isPlaying);

        // Setting the music slider to 0.05 stops the player within three frames.
        MUI_data.Set(eSlider.music, 0.05f);
        Session.Frames(3);
        Assert.False(audio.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void InLowResolutionTheCloudsAndCirrusAreOffAndTheFogTakesOneBlendedColour()
    {
        Generator(Player.USA).SendMessage("InitFirstMission");
        // Low resolution is set before the flight. The cloud and cirrus objects end up off, and
        // both fog colours equal 0.3 of the horizon colour plus 0.7 of the sunward horizon colour.
        MUI_data.Set(eCheck.lowRes, true);
        Fly();
        Assert.Equal(20, Weather.clouds);
        Transform mission = GameObject.Find("Mission").transform;
        Assert.False(mission.Find("Clouds").gameObject.activeSelf);
        Assert.False(mission.Find("Sky/Cirrus").gameObject.activeSelf);
        Color fog = Weather.instance.colorHorizon * 0.3f + Weather.instance.colorHorizonSun * 0.7f;
        Assert.Equal(fog, Shader.GetGlobalColor("_ColorFog"));
        Assert.Equal(fog, Shader.GetGlobalColor("_ColorFogSun"));
    }

    [Fact]
    public void CloudsHiddenByAWeatherWithoutThemShowAgainWhenMade()
    {
        Run.New();
        // A camera transform is set in PlaneCamera.t first. Create(0) hides the clouds object, and
        // Create(20), one frame later, shows it again with a mesh of 80 vertices.
        PlaneCamera.t = new GameObject("camera").transform;
        GameObject clouds = new GameObject("Clouds");
        clouds.AddComponent<MeshFilter>();
        clouds.AddComponent<CloudArea>();
        CloudArea.Create(0);
        Assert.False(clouds.activeSelf);
        CloudArea.Create(20);
        Engine.Frame(0.1f);
        Assert.True(clouds.activeSelf);
        Assert.Equal(80, clouds.GetComponent<MeshFilter>().mesh.vertices.Length);
    }
}
