// Stand-in for CodeStage.AntiCheat (anti-cheat toolkit): ObscuredPrefs, its PlayerPrefs that the
// toolkit would keep encrypted and locked to the device. Here the values are kept plainly through
// the engine's PlayerPrefs under the same keys; the lock and the key are settings it holds.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public enum DeviceLockLevel { None }

        internal static string cryptoKey;

        public static DeviceLockLevel lockToDevice { get; set; }
        public static bool preservePlayerPrefs { get; set; }

        /// The values are not locked to a device here: there is nothing to set up for the lock.
        public static void ForceLockToDeviceInit() { }

        public static void SetNewCryptoKey(string newKey) { cryptoKey = newKey; }

        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static string GetString(string key) { return PlayerPrefs.GetString(key); }
        public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
        public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
