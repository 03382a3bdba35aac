/*
 * Checks once, in Start, whether the Android package named by bundleID has a launch intent, stores
 * the answer in isInstalled, calls resultCallback, then destroys its own GameObject. The caller
 * must set bundleID and the callback before Start runs.
 */
using UnityEngine;
using System;

public class CheckAppInstalled : MonoBehaviour
{
    public string bundleID = string.Empty;
    public string customParam = string.Empty;
    [System.NonSerialized, HideInInspector]
    public bool isInstalled = false;
    [System.NonSerialized, HideInInspector]
    public Action<CheckAppInstalled> resultCallback = null;

    void Start()
    {
        isInstalled = false;

        AndroidJavaObject launchIntent = null;
        try
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (Exception e)
        {
            // Any failed Java call is logged and leaves isInstalled false.
            Debug.LogError("CheckAppInstalled exception " + e);
        }
        if (launchIntent != null)
        {
            isInstalled = true;
        }

        if (resultCallback != null)
        {
            resultCallback(this);
        }

        Destroy(gameObject);
    }
}
