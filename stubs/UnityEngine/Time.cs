// Stand-in for the engine (UnityEngine): Time, which follows the frames that Engine.Frame runs.
namespace UnityEngine
{
    public static class Time
    {
        static float scaledDelta;
        static float scale = 1f;
        internal static bool inFixedStep;
        internal static float levelLoadTime;

        public static float time { get; private set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // No cap is applied here, unlike Unity, which limits deltaTime to
            // Time.maximumDeltaTime, so a long frame advances time by its full length.
            scaledDelta = dt * scale;
            time += scaledDelta;
            frameCount++;
        }

        internal static void Reset()
        {
            time = unscaledTime = unscaledDeltaTime = scaledDelta = fixedTime = levelLoadTime = 0f;
            scale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            inFixedStep = false;
        }
    }
}
