// Stand-in for the engine (UnityEngine): Input. Idle until the start's commands set keys, axes,
// the mouse, a joystick, touches or the device's tilt; a key set down reads as pressed in the next frame only, and a
// finger put down reads as a touch that began in the next frame, then as one that moves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<string> pressedQueued = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<string> releasedQueued = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static HashSet<string> pressed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static HashSet<string> released = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
        static readonly List<string> joysticks = new List<string>();
        static readonly SortedDictionary<int, Vector2> fingers = new SortedDictionary<int, Vector2>();
        static readonly HashSet<int> fingersDown = new HashSet<int>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static int touchCount { get { return touchList.Length; } }

        // ---- what the start sets ----

        /// A key, a mouse button ("mouse 0") or a joystick button ("joystick button 0") going down or up.
        public static void SetKey(string name, bool down)
        {
            if (down && held.Add(name)) pressedQueued.Add(name);
            if (!down && held.Remove(name)) releasedQueued.Add(name);
        }

        public static void SetAxis(string name, float value) { axes[name] = Mathf.Clamp(value, -1f, 1f); }

        public static void PlugJoystick(string name) { joysticks.Add(name); }

        /// A finger on the screen at that position, in pixels from the bottom left; null lifts it.
        public static void SetTouch(int finger, Vector2? position)
        {
            if (position == null) { fingers.Remove(finger); return; }
            if (!fingers.ContainsKey(finger)) fingersDown.Add(finger);
            fingers[finger] = position.Value;
        }

        public static void UnplugJoysticks() { joysticks.Clear(); }

        internal static void BeginFrame()
        {
            pressed = new HashSet<string>(pressedQueued, StringComparer.OrdinalIgnoreCase);
            released = new HashSet<string>(releasedQueued, StringComparer.OrdinalIgnoreCase);
            pressedQueued.Clear();
            releasedQueued.Clear();
            var list = new List<Touch>();
            foreach (KeyValuePair<int, Vector2> f in fingers)
                list.Add(new Touch { fingerId = f.Key, position = f.Value, phase = fingersDown.Contains(f.Key) ? TouchPhase.Began : TouchPhase.Moved });
            touchList = list.ToArray();
            fingersDown.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pressedQueued.Clear();
            releasedQueued.Clear();
            pressed.Clear();
            released.Clear();
            axes.Clear();
            joysticks.Clear();
            fingers.Clear();
            fingersDown.Clear();
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }

        // ---- what the game reads ----

        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKeyDown(string name) { return pressed.Contains(name); }
        public static bool GetKeyUp(string name) { return released.Contains(name); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
        public static bool GetMouseButton(int button) { return GetKey("mouse " + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse " + button); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static string[] GetJoystickNames() { return joysticks.ToArray(); }
    }

    /// The keys that the game asks for by code; the start names them the same way ("key Escape down").
    public enum KeyCode
    {
        Backspace, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }
}
