// Stand-in for the AdinCube ad SDK: interstitial and rewarded video ads and the user consent
// question. It shows nothing and asks nothing. A fetch (Interstitial.Init, Rewarded.Fetch) makes an
// ad ready once an app key is set; Show plays a ready ad at once: shown, then completed (rewarded
// only), then hidden, so the game's own reward path runs; without a ready ad it reports an error.
// The consent question, never shown, counts as declined.
using System;
using System.Reflection;

public static class AdinCube
{
    static string androidAppKey, iosAppKey;

    public static void SetAndroidAppKey(string appKey) { androidAppKey = appKey; }
    public static void SetIOSAppKey(string appKey) { iosAppKey = appKey; }

    static bool HasAppKey() { return !string.IsNullOrEmpty(androidAppKey) || !string.IsNullOrEmpty(iosAppKey); }

    /// A new run of the program: no key, no ad, no listener.
    internal static void Reset()
    {
        androidAppKey = iosAppKey = null;
        Interstitial.ready = Rewarded.ready = false;
        foreach (Type t in new[] { typeof(AdinCubeInterstitialEventManager), typeof(AdinCubeRewardedEventManager), typeof(AdinCubeUserConsentEventManager) })
            foreach (FieldInfo f in t.GetFields()) f.SetValue(null, null);
    }

    public static class Interstitial
    {
        internal static bool ready;

        public static void Init()
        {
            if (!HasAppKey()) { AdinCubeInterstitialEventManager.OnError?.Invoke("no app key"); return; }
            ready = true;
            AdinCubeInterstitialEventManager.OnAdCached?.Invoke();
        }

        public static bool IsReady() { return ready; }

        public static void Show()
        {
            if (!ready) { AdinCubeInterstitialEventManager.OnError?.Invoke("no ad ready"); return; }
            ready = false;
            AdinCubeInterstitialEventManager.OnAdShown?.Invoke();
            AdinCubeInterstitialEventManager.OnAdHidden?.Invoke();
        }
    }

    public static class Rewarded
    {
        internal static bool ready;

        public static void Fetch()
        {
            if (!HasAppKey()) { AdinCubeRewardedEventManager.OnError?.Invoke("no app key"); return; }
            ready = true;
            AdinCubeRewardedEventManager.OnAdFetched?.Invoke();
        }

        public static bool IsReady() { return ready; }

        public static void Show()
        {
            if (!ready) { AdinCubeRewardedEventManager.OnError?.Invoke("no ad ready"); return; }
            ready = false;
            AdinCubeRewardedEventManager.OnAdShown?.Invoke();
            AdinCubeRewardedEventManager.OnAdCompleted?.Invoke();
            AdinCubeRewardedEventManager.OnAdHidden?.Invoke();
        }
    }

    public static class UserConsent
    {
        public static void Ask() { AdinCubeUserConsentEventManager.OnDeclined?.Invoke(); }
    }
}

public static class AdinCubeInterstitialEventManager
{
    public static Action OnAdCached, OnAdShown, OnAdClicked, OnAdHidden;
    public static Action<string> OnError;
}

public static class AdinCubeRewardedEventManager
{
    public static Action OnAdFetched, OnAdShown, OnAdCompleted, OnAdClicked, OnAdHidden;
    public static Action<string> OnError;
}

public static class AdinCubeUserConsentEventManager
{
    public static Action OnAccepted, OnDeclined;
    public static Action<string> OnError;
}
