/*
 * Builds a UI camera with MUI_Input, a button that hides a window when clicked, and a follow
 * camera. It then moves and presses the mouse one frame at a time to tell a click from a camera
 * drag.
 */
using UnityEngine;
using Xunit;

public class MUI_InputTests
{
    /// <summary>
    /// Target for the follow camera; its UpdateDir does nothing.
    /// </summary>
    class Plane : MonoBehaviour
    {
        void UpdateDir(Vector3 dir) { }
    }

    /// <summary>
    /// Each call is one input step: it sets the pointer on the line y 360 and the left button
    /// state, then runs one frame.
    /// </summary>
    static void Mouse(float x, bool down)
    {
        Input.mousePosition = new Vector3(x, 360, 0);
        Input.SetKey("mouse 0", down);
        Engine.Frame(1 / 30f);
    }

    [Fact]
    public void APressAndReleaseOnAButtonClicksItAndAPressThatMovesDragsTheCamera()
    {
        Run.New();
        var ui = new GameObject("MUI_Camera");
        ui.transform.position = new Vector3(0, 0, -10);
        ui.AddComponent<Camera>().orthographic = true;
        ui.AddComponent<MUI_Input>();
        var window = new GameObject("window");
        var button = new GameObject("ButtonClose");
        button.AddComponent<BoxCollider>();
        var click = button.AddComponent<MUI_click_ShowHideObjects>();
        click.objectToHide = new[] { window };
        click.objectToShow = new GameObject[0];
        var follow = new GameObject("camera");
        // Inactive while its target is set, so the component starts with the target already in
        // place.
        follow.SetActive(false);
        follow.AddComponent<CameraFollow>().target = new GameObject("plane").AddComponent<Plane>().transform;
        follow.SetActive(true);
        Engine.Frame(1 / 30f);
        float yaw = follow.transform.eulerAngles.y;

        // A drag that ends back on the button does not click it.
        Mouse(640, true);
        Mouse(700, true);
        Assert.NotEqual(yaw, follow.transform.eulerAngles.y);
        Mouse(640, true);
        Mouse(640, false);
        Assert.True(window.activeSelf);

        Mouse(640, true);
        Mouse(640, false);
        Assert.False(window.activeSelf);
    }
}
