// Stand-in for the engine (UnityEngine): Application, Screen, Cursor and QualitySettings of this machine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// The folder that PlayerPrefs and the game's files are kept in: the GAME_DATA_DIR setting.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void Quit() { Engine.RequestQuit(); }

        /// No browser here: the address is written to the log.
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        /// The platform the game runs on: the one the GAME_PLATFORM setting names (e.g. Android), else
        /// this machine's desktop player.
        public static RuntimePlatform platform
        {
            get
            {
                if (Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out RuntimePlatform p)) return p;
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android,
        LinuxPlayer, LinuxEditor, WebGLPlayer, WSAPlayerX64, Switch
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        static readonly Resolution[] modes =
        {
            new Resolution { width = 1024, height = 768, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }
        public static Resolution[] resolutions { get { return (Resolution[])modes.Clone(); } }

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }

        static Screen() { Reset(); }

        /// A run starts in the size and mode last saved, as the engine keeps them.
        internal static void Reset()
        {
            SetResolution(PlayerPrefs.GetInt("Screenmanager Resolution Width", 1280), PlayerPrefs.GetInt("Screenmanager Resolution Height", 720),
                PlayerPrefs.GetInt("Screenmanager Fullscreen mode", 3) != 3);
        }
    }

    public enum CursorLockMode { None = 0, Confined = 2 }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        static int level;

        static QualitySettings() { Reset(); }

        public static string[] names { get; } = { "Low", "Medium", "High" };
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }

        /// A run starts at the level last saved, as the engine keeps it.
        internal static void Reset() { SetQualityLevel(PlayerPrefs.GetInt("UnityGraphicsQuality", names.Length - 1)); }
    }
}
