// Stand-in for CodeStage.AntiCheat (anti-cheat toolkit): its detectors, components that watch for
// cheating while they run. These detect nothing; the game only stops and disposes them
// (AntiCheat.OnEndMultiplayer): stopping disables the detector of the scene, disposing destroys it.
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
    public abstract class Detector<T> : MonoBehaviour where T : Detector<T>
    {
        static T instance;

        void Awake() { instance = (T)this; }

        public static void StopDetection()
        {
            if (instance != null) instance.enabled = false;
        }

        public static void Dispose()
        {
            if (instance != null) Destroy(instance);
        }
    }

    public class SpeedHackDetector : Detector<SpeedHackDetector> { }

    public class ObscuredCheatingDetector : Detector<ObscuredCheatingDetector> { }
}
