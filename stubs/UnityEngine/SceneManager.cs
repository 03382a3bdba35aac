// Stand-in for the engine (UnityEngine.SceneManagement): scenes are loaded through the start's scene table.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        internal static string activeSceneName = "";

        public static Scene GetActiveScene() { return new Scene(activeSceneName); }

        /// The scene changes at the end of this frame, as the engine's does.
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
