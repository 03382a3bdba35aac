/*
 * Opens the menu's settings through the menu helpers and changes sliders, checks and buttons, then
 * opens them again in a new run to check what was kept and applied. OpenSettings starts with
 * Run.Again, so a value survives only if the game saved it. Each test begins with Run.New for an
 * empty data folder.
 */
using UnityEngine;
using Xunit;
using static MenuTests;

/// The menu's settings screen, driven as Play drives it.
public class SettingsTests
{
    static void OpenSettings()
    {
        // A new run that keeps the data folder, so reopening shows the saved settings.
        Run.Again();
        Start();
        Click("Settings");
    }

    [Fact]
    public void ASliderSetIsKeptInANewRunAndTheNextQualityLevelIsApplied()
    {
        Run.New();
        OpenSettings();
        Assert.Contains("QualityValue: High", Session.Texts());
        Session.Send("musicSlider", "SetVal", "0.25");
        // Quality steps down from High to Medium and is applied before leaving.
        Click("QualityPrev");
        Click("ApplyResolution");
        Click("SettingsBack");

        OpenSettings();
        Assert.Equal(0.25f, MUI_data.GetFloat(eSlider.music));
        Assert.Contains("QualityValue: Medium", Session.Texts());
        Click("QualityNext");
        Click("ApplyResolution");
        // Stepping up again applies quality level 2, shown as High.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Contains("QualityValue: High", Session.Texts());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WindowedOffersOnlySizesBelowTheLargestAndFullscreenAllWhichANewRunKeeps()
    {
        Run.New();
        OpenSettings();
        // In windowed mode neither the next size button nor Apply exists until Fullscreen is on.
        Assert.Null(GameObject.Find("ResolutionNext"));
        Assert.Null(GameObject.Find("ApplyResolution"));
        Click("Fullscreen");
        Click("ResolutionNext");
        Click("ApplyResolution");

        OpenSettings();
        Assert.True(Screen.fullScreen);
        Assert.Contains("ResolutionValue: 1920 x 1080", Session.Texts());
        Assert.Contains("MonitorValue: Monitor 1", Session.Texts());
    }

    [Fact]
    public void LowResolutionAndTheButtonsAlphaAreAppliedFromTheSettings()
    {
        Run.New();
        OpenSettings();
        Click("lowResCheck");
        Session.Send("menuAlphaSlider", "SetVal", "0.5");
        Session.Frames(40);
        // Low resolution caps the shader LOD at 200, and unchecking it restores 300.
        Assert.Equal(200, Shader.globalMaximumLOD);
        Assert.Equal(0.5f, Shader.GetGlobalFloat("_buttonAlpha"));
        Click("lowResCheck");
        Assert.Equal(300, Shader.globalMaximumLOD);
    }

    [Fact]
    public void TheMissionCodeShowsAfterFourQuickClicksAndTheTestToolsAndNewsletterStayHidden()
    {
        Run.New();
        OpenSettings();
        Assert.Null(GameObject.Find("TestButtons"));
        Assert.Null(GameObject.Find("Newsletter"));
        Assert.NotNull(GameObject.Find("NewsletterDisabled"));

        // The 15-frame pause before each run of three clicks keeps the runs from counting
        // together; the last run plus one more click makes four quick clicks.
        for (int round = 0; round < 2; round++)
        {
            Session.Frames(15);
            for (int i = 0; i < 3; i++) Click("MissionCode");
            Assert.Null(GameObject.Find("MissionTestCode"));
        }
        Click("MissionCode");
        Assert.NotNull(GameObject.Find("MissionTestCode"));
    }

    [Fact]
    public void EachSettingIsOfferedWhereItAppliesTheVibrationWithAPadAndACheckClickedIsKept()
    {
        Run.New();
        OpenSettings();
        Assert.Contains("missileVolumeSliderLabel: Guns and missiles", Session.Texts());
        Assert.Contains("InGameHelpersCheckLabel: Show the controls' buttons", Session.Texts());
        // Without a pad, neither the vibration check nor the touch joystick size slider is listed.
        Assert.DoesNotContain(Session.Texts(), t => t.StartsWith("tVibrationCheck") || t.StartsWith("touchJoystickSizeSlider"));
        Click("missionLevelHardCheck");
        Click("SettingsBack");
        Session.Execute("joystick Controller (Xbox One For Windows)");
        Click("Settings");
        Assert.Contains("tVibrationCheckLabel: Vibration", Session.Texts());

        Run.Again();
        // The hard level check is read back from the new run's data without opening the settings.
        Assert.True(MUI_data.Get(eCheck.missionLevelHard));
    }
}
