/*
 * Sets up the obscured-value encryption once per run and shuts down the cheat detectors when a
 * multiplayer session ends. Initialize is guarded by a static flag, so later calls do nothing. It
 * configures ObscuredPrefs, seeds Unity's random generator from the clock, then gives each
 * obscured type listed a fresh random key. OnStartMultiplayer has an empty body.
 */
using System;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AntiCheat : MonoBehaviour {

    public static void Initialize() {
        if (!initialized) {

            initialized = true;

            ObscuredPrefs.preservePlayerPrefs = false;
            ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.None;
            ObscuredPrefs.ForceLockToDeviceInit();
            ObscuredPrefs.SetNewCryptoKey("YOUR_PREFS_CRYPTO_KEY");

            // The seed mixes the milliseconds, seconds and minutes of local time, so 12:34:56.789
            // gives 789 + 56000 + 2040000 = 2096789; the same value comes back every hour.
            UnityEngine.Random.InitState(DateTime.Now.Millisecond + DateTime.Now.Second * 1000 + DateTime.Now.Minute * 1000 * 60);

            // Range with integer arguments yields 1000 to 99999, and each cast then narrows that
            // to the key type's width; for example, 1000 as a byte is 232.
            ObscuredBool.SetNewCryptoKey((byte)UnityEngine.Random.Range(1000, 100000));
            ObscuredByte.SetNewCryptoKey((byte)UnityEngine.Random.Range(1000, 100000));
            ObscuredChar.SetNewCryptoKey((char)UnityEngine.Random.Range(1000, 100000));
            ObscuredDecimal.SetNewCryptoKey((long)UnityEngine.Random.Range(1000, 100000));
            ObscuredDouble.SetNewCryptoKey((long)UnityEngine.Random.Range(1000, 100000));
            ObscuredFloat.SetNewCryptoKey((int)UnityEngine.Random.Range(1000, 100000));
            ObscuredInt.SetNewCryptoKey((int)UnityEngine.Random.Range(1000, 100000));
            ObscuredLong.SetNewCryptoKey((long)UnityEngine.Random.Range(1000, 100000));
            ObscuredQuaternion.SetNewCryptoKey((int)UnityEngine.Random.Range(1000, 100000));
            ObscuredSByte.SetNewCryptoKey((sbyte)UnityEngine.Random.Range(1000, 100000));
            ObscuredShort.SetNewCryptoKey((short)UnityEngine.Random.Range(1000, 100000));
            // The string key is ten random characters from CloudSave_Utils rather than a number.
            ObscuredString.SetNewCryptoKey(CloudSave_Utils.GenRandomString(10));
            ObscuredUInt.SetNewCryptoKey((uint)UnityEngine.Random.Range(1000, 100000));
            ObscuredULong.SetNewCryptoKey((ulong)UnityEngine.Random.Range(1000, 100000));
            ObscuredUShort.SetNewCryptoKey((ushort)UnityEngine.Random.Range(1000, 100000));
            ObscuredVector2.SetNewCryptoKey((int)UnityEngine.Random.Range(1000, 100000));
            ObscuredVector3.SetNewCryptoKey((int)UnityEngine.Random.Range(1000, 100000));
        }

    }

    public static void OnStartMultiplayer() {
    }

    public static void OnEndMultiplayer() {
        // Each of the two detectors is first stopped and then disposed.
        SpeedHackDetector.StopDetection();
        SpeedHackDetector.Dispose();
        ObscuredCheatingDetector.StopDetection();
        ObscuredCheatingDetector.Dispose();
    }

    /// <summary>
    /// Static, so the guard covers every AntiCheat instance for the whole run.
    /// </summary>
    protected static bool initialized = false;
}
