// One run of the game as the engine would run it: the scene table, a frame loop at a fixed 30 frames
// a second, and the commands a player types. The tests drive the game through this class too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Session
{
    public const float FrameTime = 1f / 30f;

    public static bool Ended { get; private set; }

    /// Loads the first scene, "menu", and runs its first frame.
    public static void Start()
    {
        Ended = false;
        Engine.SceneBuilder = SceneTable.Build;
        Servers.Start();
        Engine.LoadSceneNow("menu");
        Frames(1);
    }

    public static void Stop()
    {
        Engine.Quit();
        Servers.Stop();
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame(FrameTime);
        if (Engine.QuitRequested) Ended = true;
    }

    /// What the screen shows: every active text whose renderer is on, by the name of its object.
    public static List<string> Texts()
    {
        var list = new List<string>();
        foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>())
            if (t.GetComponent<Renderer>() is not Renderer r || r.enabled)
                list.Add(t.name + ": " + t.text.Replace("\n", "\\n"));
        return list;
    }

    /// What a click does: the message sent to the active object of that name, or to the one that a
    /// path of names leads to from it ("Row/Button"), where rows copied from one template share names.
    public static bool Send(string objectName, string message, string arg)
    {
        string[] path = objectName.Split('/', 2);
        GameObject go = GameObject.Find(path[0]);
        if (go != null && path.Length > 1) go = go.transform.Find(path[1])?.gameObject;
        if (go == null || !go.activeInHierarchy) return false;
        if (arg == null) go.SendMessage(message);
        else go.SendMessage(message, arg);
        return true;
    }

    public static IEnumerable<string> Execute(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return new string[0];
        switch (w[0])
        {
            case "frames":
                Frames(w.Length > 1 ? int.Parse(w[1]) : 1);
                return new string[0];
            case "send":
                if (w.Length < 3) break;
                return Send(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null)
                    ? new string[0] : new[] { "no active object " + w[1] };
            case "texts":
                return Texts();
            case "key":
                if (w.Length < 3) break;
                Input.SetKey(string.Join(" ", w.Skip(1).Take(w.Length - 2)), w[w.Length - 1] == "down");
                return new string[0];
            case "axis":
                if (w.Length < 3) break;
                Input.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture));
                return new string[0];
            case "mouse":
                if (w.Length < 3) break;
                Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0f);
                return new string[0];
            case "touch":
                if (w.Length < 3 || (w[2] != "up" && w.Length < 4)) break;
                Input.SetTouch(int.Parse(w[1]), w[2] == "up" ? null : new Vector2(float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture)));
                return new string[0];
            case "tilt":
                if (w.Length < 4) break;
                Input.acceleration = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture));
                return new string[0];
            case "joystick":
                if (w.Length < 2) break;
                Input.PlugJoystick(string.Join(" ", w.Skip(1)));
                return new string[0];
            case "scene":
                if (w.Length < 2) break;
                SceneManager.LoadScene(w[1]);
                Frames(1);
                return new string[0];
            case "quit":
                Ended = true;
                return new string[0];
        }
        return new[] { "unknown command: " + line.Trim() };
    }
}
