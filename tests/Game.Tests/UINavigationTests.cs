/*
 * Starts the menu with an invariant UI culture, types key and joystick commands into the session,
 * and reads which button the selection frame's clone sits under. Type runs each line as a session
 * command, in order, and frames lines step the engine between key presses.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// Moving through the menu with the UI actions, as typed at the start, and the controls setup screen.
public class UINavigationTests
{
    static void Type(params string[] lines)
    {
        foreach (string line in lines) Session.Execute(line);
    }

    /// The button that the selection frame is around; null where none is shown.
    internal static string Selected()
    {
        return GameObject.Find("Selection(Clone)")?.transform.parent.name;
    }

    internal static void Start()
    {
        Run.New();
        // Setting the invariant culture first keeps the menu's start independent of the machine's
        // UI culture.
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        Session.Start();
        Session.Frames(5);
    }

    [Fact]
    public void ATypedUIActionMovesTheSelectionToTheNextButtonAndASubmitClicksIt()
    {
        Start();
        // Naming a joystick makes the selection appear, first on Play; down moves it to Languages,
        // and return opens the language list.
        Type("joystick Controller (Xbox One For Windows)", "frames 2");
        Assert.Equal("Play", Selected());

        Type("key down down", "frames 1", "key down up", "frames 1");
        Assert.Equal("Languages", Selected());

        Type("key return down", "frames 2");
        Assert.Contains("Label: Deutsch", Session.Texts());
    }

    [Fact]
    public void APadMovesThroughTheSettingsAndTheLanguagesAndItsBLeadsBack()
    {
        Start();
        Type("joystick Controller (Xbox One For Windows)", "frames 2");
        // Down, down and return open the settings on SettingsBack; joystick button 1 leads back to
        // the main menu, with Play selected.
        foreach (string key in new[] { "down", "down", "return" }) Type("key " + key + " down", "frames 1", "key " + key + " up", "frames 2");
        Assert.Equal("SettingsBack", Selected());
        Type("key down down", "frames 1", "key down up", "frames 1");
        Assert.Equal("subtitlesCheck", Selected());
        Type("key joystick button 1 down", "frames 1", "key joystick button 1 up", "frames 2");
        Assert.Equal("Play", Selected());

        // Down and return open the languages on en, and button 1 brings the main menu back.
        foreach (string key in new[] { "down", "return" }) Type("key " + key + " down", "frames 1", "key " + key + " up", "frames 2");
        Assert.Equal("en", Selected());
        Type("key joystick button 1 down", "frames 1", "key joystick button 1 up", "frames 2");
        Assert.Contains("PlayLabel: Play", Session.Texts());
    }

    [Fact]
    public void TheControlsSetupOpenedFromTheSettingsLeadsBackToThemEachTimeItCloses()
    {
        Start();
        MenuTests.Click("Settings");
        for (int i = 0; i < 2; i++)
        {
            // Each time, the controls setup takes the settings' place, and two frames later the
            // settings are back.
            Assert.True(Session.Send("ControlsSetup", "Click", null));
            Assert.Null(GameObject.Find("SettingsBack"));
            Session.Frames(2);
            Assert.NotNull(GameObject.Find("SettingsBack"));
        }
    }
}
