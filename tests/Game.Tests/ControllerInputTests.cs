/*
 * Drives the game's input through session console lines: plugging joysticks, moving the mouse and
 * the axes, and pressing keys. It then reads which menu button is selected, whether glyph texts
 * show, the control text for an action, and the pad's vibration. Most tests start the menu through
 * UINavigationTests.Start. The last one builds a virtual joystick on a new run with touch switched
 * on.
 */
using Rewired;
using UnityEngine;
using Xunit;

/// The game's input layer: a joystick plugged in, the current input source, the dead zones, the
/// controls shown and vibration.
public class ControllerInputTests
{
    /// <summary>
    /// Console line that plugs in the pad; unlike a generic joystick, the pad is expected to show
    /// glyphs and a font.
    /// </summary>
    const string Pad = "joystick Controller (Xbox One For Windows)";

    static void Type(params string[] lines)
    {
        foreach (string line in lines) Session.Execute(line);
    }

    /// <summary>
    /// True once any screen text comes from a glyph label.
    /// </summary>
    static bool GlyphShown()
    {
        return Session.Texts().Exists(t => t.StartsWith("GlyphText_UI"));
    }

    [Fact]
    public void APluggedJoystickShowsItsGlyphsAndBecomesTheCurrentSource()
    {
        UINavigationTests.Start();
        Assert.False(GlyphShown());
        Assert.Null(UINavigationTests.Selected());

        // Plugging the pad in alone selects Play and shows its glyph.
        Type(Pad, "frames 2");
        Assert.Contains("GlyphText_UI(Clone): r", Session.Texts());
        Assert.Equal("Play", UINavigationTests.Selected());
    }

    [Fact]
    public void AMouseClickMakesTheMouseCurrentAndOnlyAStickPushPastTheDeadZoneGivesItBack()
    {
        UINavigationTests.Start();
        Type(Pad, "frames 2");
        Input.mousePosition = MUI_Input.GetCamera().WorldToScreenPoint(GameObject.Find("Languages").transform.position);
        // A mouse click hands the current source to the mouse, which clears the selection and the
        // glyphs.
        Type("key mouse 0 down", "frames 1", "key mouse 0 up", "frames 1", "send LangBack Click", "frames 2");
        Assert.Null(UINavigationTests.Selected());
        Assert.False(GlyphShown());

        // A push of 0.15 leaves the mouse current while 0.3 hands control back, so the dead zone
        // lies between them. A longer push of 0.8 then moves the selection on to Languages.
        Type("axis joystick axis 1 -0.15", "frames 2");
        Assert.Null(UINavigationTests.Selected());

        Type("axis joystick axis 1 -0.3", "frames 2");
        Assert.Equal("Play", UINavigationTests.Selected());
        Assert.True(GlyphShown());

        Type("axis joystick axis 1 -0.8", "frames 5");
        Assert.Equal("Languages", UINavigationTests.Selected());
    }

    [Fact]
    public void TheControlShownIsThePadsGlyphElseTheJoysticksElementElseTheTranslatedMouseButton()
    {
        UINavigationTests.Start();
        // With no joystick, the action gives no font and the translated button name. A generic
        // joystick gives its element name, and the pad gives a glyph font with its glyph
        // character.
        Assert.True(ControllerInput.GetActionControlText(ControllerInput.eAction.ShootPrimary, out Font font, out string text));
        Assert.Equal((null, "Left mouse button"), (font, text));

        Type("joystick Generic USB Joystick", "frames 1");
        ControllerInput.GetActionControlText(ControllerInput.eAction.ShootPrimary, out font, out text);
        Assert.Equal((null, "Joystick Button 0"), (font, text));

        Input.UnplugJoysticks();
        Type(Pad, "frames 1");
        ControllerInput.GetActionControlText(ControllerInput.eAction.ShootPrimary, out font, out text);
        Assert.NotNull(font);
        Assert.Equal("w", text);
    }

    [Fact]
    public void AHitVibratesTheJoystickForAMomentAndNotWithVibrationOff()
    {
        UINavigationTests.Start();
        Type(Pad, "frames 1");
        Joystick pad = ReInput.players.GetPlayer(0).controllers.Joysticks[0];
        ControllerInput.OnPlaneHit();
        // A hit runs motor 0 at 0.8 and it is back at 0 within 7 frames; with the vibration check
        // off, a hit sets nothing.
        Assert.Equal(0.8f, pad.GetVibration(0));
        Session.Frames(7);
        Assert.Equal(0f, pad.GetVibration(0));

        MUI_data.Set(eCheck.tVibration, false);
        ControllerInput.OnPlaneHit();
        Assert.Equal(0f, pad.GetVibration(0));
    }

    [Fact]
    public void TheVirtualJoystickKeepsSteeringWithItsFingerAfterAnEarlierFingerLifts()
    {
        Run.New();
        // The stick only acts with touch on, outside the editor, and with easy touch control
        // checked.
        Platform.haveTouch = true;
        Platform.editor = false;
        MUI_data.Set(eCheck.easyTouchControl, true);
        VirtualJoystick stick = new GameObject("VirtualJoystick").AddComponent<VirtualJoystick>();
        stick.pivot = new GameObject("Pivot").transform;
        stick.bkg = new GameObject("Bkg").transform;
        stick.stick = new GameObject("Stick").transform;
        Input.SetTouch(0, new Vector2(50, 50));
        Engine.Frame(1 / 30f);
        // Touch 1 arrives while touch 0 is down. After touch 0 lifts, moving touch 1 right by 50
        // must still push the axis right and keep the pivot shown.
        Input.SetTouch(1, new Vector2(400, 300));
        Engine.Frame(1 / 30f);
        Input.SetTouch(0, null);
        Input.SetTouch(1, new Vector2(450, 300));
        Engine.Frame(1 / 30f);
        Assert.True(VirtualJoystick.axis.x > 0, "axis " + VirtualJoystick.axis);
        Assert.True(stick.pivot.gameObject.activeSelf);
    }
}
