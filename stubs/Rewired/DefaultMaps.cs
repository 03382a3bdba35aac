// Stand-in for Rewired (input library): Rewired.Data.Mapping, the setup that the library loads from
// its editor data. Here it is written out: the game's actions (the names of
// ControllerInput.eAction) and the default maps of a keyboard, a mouse and a joystick onto the
// engine's Input names. The joystick reads "joystick axis 0".."joystick axis 4" (0/1 left stick,
// right/up positive; 2/3 right stick; 4 right trigger) and "joystick button 0".."joystick button 13"
// (0 A, 1 B, 2 X, 3 Y, 4/5 bumpers, 6 back, 7 start, 8/9 stick presses, 10-13 pad up, down, left, right).
// The gamepads that it knows by the name the engine gives them have a hardware type and number these
// elements as that hardware does; a joystick of another name is of no known type.
using System;
using System.Collections.Generic;

namespace Rewired.Data.Mapping
{
    public static class DefaultMaps
    {
        static readonly string[] buttons =
        {
            "Accelerate", "Aim", "ShootPrimary", "Shoot20mm", "SwitchGunBomb", "LaunchRocket", "DropTorpedo",
            "MissileView", "PlanesList", "NextPlane", "Pause", "Menu", "SwitchBackCannons",
            "UI_Selection_Up", "UI_Selection_Down", "UI_Selection_Left", "UI_Selection_Right",
            "UI_Action_OK", "UI_Action_Cancel", "UI_Action_Context1", "UI_Action_Context2", "UI_Action_Context3",
            "UI_Action_Context4", "UI_Action_Prev", "UI_Action_Next", "UI_BaseCamera_Zoom",
        };

        /// Axis actions with the names of their positive and negative sides.
        static readonly string[][] axes =
        {
            new[] { "FlyHorizontal", "Right", "Left" },
            new[] { "FlyVertical", "Up", "Down" },
            new[] { "UI_Selection_AxisX", "Right", "Left" },
            new[] { "UI_Selection_AxisY", "Up", "Down" },
            new[] { "UI_BaseCamera_AxisX", "Right", "Left" },
            new[] { "UI_BaseCamera_AxisY", "Up", "Down" },
        };

        /// The gamepads known by the engine's name for them, with their hardware type.
        static readonly Dictionary<string, Guid> gamepads = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase)
        {
            ["Controller (Xbox One For Windows)"] = new Guid("19002688-7406-4f4a-8340-8d25335406c8"),
            ["Controller (XBOX 360 For Windows)"] = new Guid("d74a350e-fe8b-4e9e-bbcd-efff16d34115"),
        };

        /// A joystick's elements in the order of their element ids (4, the left trigger, is read by no map).
        static readonly string[] joystickElements =
        {
            "joystick axis 0", "joystick axis 1", "joystick axis 2", "joystick axis 3", "", "joystick axis 4",
            "joystick button 0", "joystick button 1", "joystick button 2", "joystick button 3", "joystick button 4",
            "joystick button 5", "joystick button 6", "joystick button 7", "joystick button 8", "joystick button 9",
            "joystick button 10", "joystick button 13", "joystick button 11", "joystick button 12",
        };

        /// The hardware type of a joystick of that name; Guid.Empty for one the setup doesn't know.
        internal static Guid HardwareType(string joystickName)
        {
            return gamepads.TryGetValue(joystickName, out Guid type) ? type : Guid.Empty;
        }

        internal static List<InputAction> Actions()
        {
            var list = new List<InputAction>();
            foreach (string[] a in axes) list.Add(new InputAction(a[0], a[0].Replace('_', ' '), a[1], a[2]));
            foreach (string b in buttons) list.Add(new InputAction(b, b.Replace('_', ' '), "", ""));
            return list;
        }

        internal static ControllerMap For(Controller controller)
        {
            var m = new ControllerMap(controller);
            switch (controller.type)
            {
            case ControllerType.Keyboard:
                m.Button("d", "FlyHorizontal", "UI_BaseCamera_AxisX");
                m.Button("a", "-FlyHorizontal", "-UI_BaseCamera_AxisX");
                m.Button("w", "FlyVertical", "UI_BaseCamera_AxisY");
                m.Button("s", "-FlyVertical", "-UI_BaseCamera_AxisY");
                m.Button("left shift", "Accelerate");
                m.Button("space", "ShootPrimary");
                m.Button("f", "Shoot20mm");
                m.Button("b", "SwitchGunBomb");
                m.Button("r", "LaunchRocket");
                m.Button("t", "DropTorpedo");
                m.Button("v", "MissileView");
                m.Button("tab", "PlanesList");
                m.Button("n", "NextPlane");
                m.Button("p", "Pause");
                m.Button("escape", "Menu");
                m.Button("c", "SwitchBackCannons");
                m.Button("up", "UI_Selection_Up", "UI_Selection_AxisY");
                m.Button("down", "UI_Selection_Down", "-UI_Selection_AxisY");
                m.Button("left", "UI_Selection_Left", "-UI_Selection_AxisX");
                m.Button("right", "UI_Selection_Right", "UI_Selection_AxisX");
                m.Button("return", "UI_Action_OK");
                m.Button("backspace", "UI_Action_Cancel");
                m.Button("1", "UI_Action_Context1");
                m.Button("2", "UI_Action_Context2");
                m.Button("3", "UI_Action_Context3");
                m.Button("4", "UI_Action_Context4");
                m.Button("q", "UI_Action_Prev");
                m.Button("e", "UI_Action_Next");
                m.Button("z", "UI_BaseCamera_Zoom");
                break;
            case ControllerType.Mouse:
                m.Axis("mouse x", "FlyHorizontal");
                m.Axis("mouse y", "FlyVertical");
                m.Button("mouse 0", "ShootPrimary");
                m.Button("mouse 1", "Aim");
                break;
            case ControllerType.Joystick:
                m.Elements(joystickElements);
                m.Axis("joystick axis 0", "FlyHorizontal", "UI_Selection_AxisX");
                m.Axis("joystick axis 1", "FlyVertical", "UI_Selection_AxisY");
                m.Axis("joystick axis 2", "UI_BaseCamera_AxisX");
                m.Axis("joystick axis 3", "UI_BaseCamera_AxisY");
                m.Axis("joystick axis 4", "Accelerate");
                m.Button("joystick button 0", "ShootPrimary", "UI_Action_OK");
                m.Button("joystick button 1", "SwitchGunBomb", "UI_Action_Cancel");
                m.Button("joystick button 2", "LaunchRocket", "UI_Action_Context1");
                m.Button("joystick button 3", "DropTorpedo", "UI_Action_Context2");
                m.Button("joystick button 4", "Aim", "UI_Action_Prev");
                m.Button("joystick button 5", "Shoot20mm", "UI_Action_Next");
                m.Button("joystick button 6", "Pause", "UI_Action_Context3");
                m.Button("joystick button 7", "Menu", "UI_Action_Context4");
                m.Button("joystick button 8", "MissileView");
                m.Button("joystick button 9", "NextPlane", "UI_BaseCamera_Zoom");
                m.Button("joystick button 10", "UI_Selection_Up", "PlanesList");
                m.Button("joystick button 11", "UI_Selection_Down", "SwitchBackCannons");
                m.Button("joystick button 12", "UI_Selection_Left");
                m.Button("joystick button 13", "UI_Selection_Right");
                break;
            }
            return m;
        }
    }
}
