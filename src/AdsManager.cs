/*
 * Wraps the AdinCube ad SDK for rewarded videos and interstitials in one scene-surviving
 * MonoBehaviour. Its static methods forward to the single live instance and do nothing when there
 * is none. A reward request stores its type, two parameters and a callback, can show a yes/no
 * window first, and starts the video only when the cooldown and SDK readiness allow. The SDK event
 * handlers only set flags, and Update turns them into the callback and saves the reward time in
 * ObscuredPrefs. StepLoadAds runs every frame to fetch ads just before each cooldown ends, and
 * both cooldowns reload whenever GameConfig downloads.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

internal class AdsManager : MonoBehaviour
{
	/// <summary>
	/// When true, both cooldowns become 60 seconds and the stored last reward time is ignored.
	/// </summary>
	static bool testMode = false;

	public GameObject rewardWindow;
	public TextMesh rewardWindowText;
	public GameObject rewardWindowButtonYes;
	public GameObject rewardWindowButtonNo;
	public GameObject rewardWindowButtonClose;

	/// <summary>
	/// Seconds between rewarded videos, which GameConfig can replace. The last show time starts a
	/// day back, so the cooldown does not hold the first video.
	/// </summary>
	int showRewardDelaySec = 600;
	DateTime lastShowRewardTime = DateTime.Now.AddDays(-1);

	/// <summary>
	/// Seconds between interstitials; zero or less turns them off. The last time starts at now, so
	/// the first interstitial waits the full delay after this object is created.
	/// </summary>
	int showInterstitialDelaySec = 720;
	DateTime lastInterstitialTime = DateTime.Now;

    static AdsManager instance;
    bool isSupported;
    bool initialized;

    /// <summary>
    /// The pending reward request. The callback is called once when the video closes and is then
    /// cleared.
    /// </summary>
    eRewardType showReward;
    int showRewardParam1, showRewardParam2;
    Action<bool, eRewardType, int, int> finishedRewardCallback;

    /// <summary>
    /// Set by the SDK event handlers and read in Update and StepLoadAds.
    /// rewardedVideoMissionFinished lets a video skip the cooldown until a video completes.
    /// </summary>
    bool rewardedVideoRequested;
    bool rewardedVideoClosed;
    bool rewardedVideoCompleted;
    bool rewardedVideoMissionFinished;

    /// <summary>
    /// interstitialDisplayed keeps GetLastFullScreenAdTime at a day ago until an interstitial has
    /// been shown. interstitialCanShowLogged makes the readiness log fire once per shown ad.
    /// </summary>
    bool interstitialDisplayed;
    bool interstitialRequested;
    bool interstitialCanShowLogged;

    /// <summary>
    /// Overwrites any pending request, so an earlier callback that has not fired is dropped. With
    /// no instance, the callback is never called.
    /// </summary>
    public static void ShowRewardedVideo(eRewardType id, int param1, int param2, Action<bool, eRewardType, int, int> finishedCallback)
    {
        Log("Ads: ShowRewardedVideo " + id + " " + param1 + " " + param2);
		if (!instance)
		{
            Log("Ads: ShowRewardedVideo -> !instance");
            return;
		}
        instance.showReward = id;
        instance.showRewardParam1 = param1;
        instance.showRewardParam2 = param2;
        instance.finishedRewardCallback = finishedCallback;
        instance.ShowRewardedVideo();
	}

    /// <summary>
    /// Stores the request the same way, but the video starts only when Yes is pressed in the
    /// window; No discards the callback.
    /// </summary>
    public static void ShowRewardedVideoWithConfirmMessage(string msg, eRewardType id, int param1, int param2, Action<bool, eRewardType, int, int> finishedCallback)
    {
        Log("Ads: ShowRewardedVideoWithConfirmMessage " + id + " " + param1 + " " + param2);
        if (!instance)
        {
            Log("Ads: ShowRewardedVideoWithConfirmMessage -> !instance");
            return;
        }
        instance.showReward = id;
        instance.showRewardParam1 = param1;
        instance.showRewardParam2 = param2;
        instance.finishedRewardCallback = finishedCallback;
        instance.ShowRewardWindow(msg, true);
    }

    /// <summary>
    /// Shows the window with only the close button and leaves the pending request as it is.
    /// </summary>
    public static void ShowVideoRewardedMessage(string msg)
    {
        Log("Ads: ShowVideoRewardedMessage");
        if (!instance)
        {
            Log("Ads: ShowVideoRewardedMessage -> !instance");
            return;
        }
        instance.ShowRewardWindow(msg, false);
    }

    public static bool CanShowRewardedVideo(eRewardType id)
	{
		if (!instance)
		{
			return false;
		}
		return instance.CanShowRewarded(id);
	}

    /// <summary>
    /// Lets the next rewarded video ignore the cooldown until one completes.
    /// </summary>
    public static void FinishedMission()
    {
        if (!instance)
        {
            return;
        }
        instance.OnFinishedMission();
    }

    public static void ShowFullScreenAd()
    {
        Log("Ads: ShowFullScreenAd");

        if (!instance)
		{
            Log("Ads: ShowFullScreenAd -> !instance");
            return;
        }

        instance.ShowInterstitial();
    }

    /// <summary>
    /// Gives a day ago when no instance exists or no interstitial has been shown yet.
    /// </summary>
    public static DateTime GetLastFullScreenAdTime()
    {
        if (!instance || !instance.interstitialDisplayed)
			return DateTime.Now.AddDays(-1);

        return instance.lastInterstitialTime;
    }

    public static void Log(string msg)
    {
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    void Start()
    {
        Initialize();
        GameConfig.RegisterConfigValuesDownloadedCallback(OnGameConfigUpdated);
    }

    void OnDestroy()
    {
        instance = null;
        GameConfig.UnregisterConfigValuesDownloadedCallback(OnGameConfigUpdated);
    }

    /// <summary>
    /// A completed video stamps the reward time and saves it in the sortable "s" format that
    /// InitFromConfig parses. It also clears the mission bypass, so the cooldown applies again. The
    /// callback then gets true for a completed video or false for one hidden without completing. It
    /// is cleared afterwards, so it fires once.
    /// </summary>
    void Update()
    {
        if (rewardedVideoClosed)
        {
            rewardedVideoClosed = false;

            if (rewardedVideoCompleted)
            {
				lastShowRewardTime = DateTime.Now;
				ObscuredPrefs.SetString("RewardedVideoLastTime", lastShowRewardTime.ToString("s"));
				ObscuredPrefs.Save();
				rewardedVideoMissionFinished = false;
            }

            if (finishedRewardCallback != null)
            {
                Log("Ads: Update -> rewardedVideoClosed, completed=" + rewardedVideoCompleted + " -> callback");
                finishedRewardCallback(rewardedVideoCompleted, showReward, showRewardParam1, showRewardParam2);
                finishedRewardCallback = null;
            }
            
            rewardedVideoCompleted = false;
        }

        StepLoadAds();
    }

    /// <summary>
    /// Puts the reward time a day back and saves it, so the cooldown no longer blocks.
    /// </summary>
    public static void DevTestResetVideoRewardTimer()
    {
        if (!instance)
        {
            return;
        }
        instance.lastShowRewardTime = DateTime.Now.AddDays(-1);
        ObscuredPrefs.SetString("RewardedVideoLastTime", instance.lastShowRewardTime.ToString("s"));
        ObscuredPrefs.Save();
    }

    void Initialize()
    {
        initialized = true;

        Log("Ads: Initialize");

        // Every show and fetch check needs this, so other platforms never show or fetch ads.
        isSupported = Platform.android || Platform.iOS;

        AdinCube.SetAndroidAppKey("YOUR_ANDROID_APP_KEY");
        AdinCube.SetIOSAppKey("YOUR_IOS_APP_KEY");

        //Interstitial events
        AdinCubeInterstitialEventManager.OnAdCached += OnAdinCubeInterstitialCached;
		AdinCubeInterstitialEventManager.OnAdShown += OnAdinCubeInterstitialShown;
		AdinCubeInterstitialEventManager.OnError += OnAdinCubeInterstitialError;
		AdinCubeInterstitialEventManager.OnAdClicked += OnAdinCubeInterstitialClicked;
		AdinCubeInterstitialEventManager.OnAdHidden += OnAdinCubeInterstitialHidden;

        //Rewarded video events
		AdinCubeRewardedEventManager.OnAdCompleted += OnAdinCubeRewardCompleted;
		AdinCubeRewardedEventManager.OnAdFetched += OnAdinCubeRewardFetched;
		AdinCubeRewardedEventManager.OnAdShown += OnAdinCubeRewardShown;
		AdinCubeRewardedEventManager.OnError += OnAdinCubeRewardError;
		AdinCubeRewardedEventManager.OnAdClicked += OnAdinCubeRewardClicked;
		AdinCubeRewardedEventManager.OnAdHidden += OnAdinCubeRewardHidden;

        //User consent events
        AdinCubeUserConsentEventManager.OnAccepted += OnAdincubeConsentAccepted;
        AdinCubeUserConsentEventManager.OnDeclined += OnAdincubeConsentDeclined;
		AdinCubeUserConsentEventManager.OnError += OnAdincubeConsentError;

        // The consent prompt is skipped when this config flag is set.
        if (!GameConfig.GetConfigValueAsBool("AdsDontShowAdincubeConsentAsk"))
        {
            AdinCube.UserConsent.Ask();
        }

        InitFromConfig();
	}

    /// <summary>
    /// A value missing from the config keeps its current setting. The reward time goes back to a
    /// day ago and is then reread from ObscuredPrefs. If parsing fails, TryParse leaves
    /// DateTime.MinValue, which also counts as an elapsed cooldown. This runs at Start and again on
    /// every config download.
    /// </summary>
    void InitFromConfig()
    {
        if (testMode)
        	showRewardDelaySec = 60;
        else if (GameConfig.HaveConfigValue("RewardedVideoDelaySec"))
			showRewardDelaySec = GameConfig.GetConfigValueAsInt("RewardedVideoDelaySec");

        if (testMode)
        	showInterstitialDelaySec = 60;
        else if (GameConfig.HaveConfigValue("InterstitialDelaySec"))
            showInterstitialDelaySec = GameConfig.GetConfigValueAsInt("InterstitialDelaySec");

        instance.lastShowRewardTime = DateTime.Now.AddDays(-1);

        if (!testMode && ObscuredPrefs.HasKey("RewardedVideoLastTime"))
        {
            DateTime.TryParse(ObscuredPrefs.GetString("RewardedVideoLastTime"), out lastShowRewardTime);
        }
    }

    void OnGameConfigUpdated()
    {
        InitFromConfig();
    }

    //Interface manager
    void ShowRewardWindow(string text, bool yesno)
	{
		// Needs both the window and a camera from MUI_Input; otherwise nothing shows. The window
		// moves to the camera position plus 0.3 on z. When yesno is true, Yes and No show and
		// Close hides; when false, the reverse.
		if (rewardWindow && MUI_Input.GetCamera())
		{
			rewardWindowText.text = text;
			rewardWindow.SetActive(true);
			rewardWindow.gameObject.transform.position = MUI_Input.GetCamera().gameObject.transform.position;
			Vector3 newPos = rewardWindow.gameObject.transform.position;
			newPos.z += 0.3f;
			rewardWindow.gameObject.transform.position = newPos;
			rewardWindowButtonYes.SetActive(yesno);
			rewardWindowButtonNo.SetActive(yesno);
			rewardWindowButtonClose.SetActive(!yesno);
			rewardWindowText.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnRewardWindowYes()
	{
        Log("Ads: OnRewardWindowYes");
        rewardWindow.SetActive(false);
        ShowRewardedVideo();
	}

	/// <summary>
	/// Clearing the callback means the requester gets no answer for this request.
	/// </summary>
	void OnRewardWindowNo()
	{
		Log("Ads: OnRewardWindowNo");
		rewardWindow.SetActive(false);
        finishedRewardCallback = null;
	}

	void OnRewardWindowClose()
	{
		Log("Ads: OnRewardWindowClose");
		rewardWindow.SetActive(false);
    }

    /// <summary>
    /// Checks in order: initialized, a supported platform, the cooldown unless a mission just
    /// finished, and SDK readiness. Example: with a 600 s delay and the last video 400 s ago, the
    /// result is false unless FinishedMission was called.
    /// </summary>
    bool CanShowRewarded(eRewardType id)
    {
        if (!initialized)
        {
            return false;
        }

        if (!isSupported)
        {
            return false;
        }

        if (!rewardedVideoMissionFinished)
	    {
        	if ((DateTime.Now - lastShowRewardTime).TotalSeconds < showRewardDelaySec)
            	return false;
        }

        if (!AdinCube.Rewarded.IsReady())
        {
        	return false;
        }

        return true;
    }

    void OnFinishedMission()
    {
        rewardedVideoMissionFinished = true;
    }

    /// <summary>
    /// When the checks fail, the pending callback is neither called nor cleared.
    /// </summary>
    void ShowRewardedVideo()
    {
        Log("Ads: ShowRewardedVideo");

        if (!CanShowRewarded(showReward))
        {
            Log("Ads: ShowRewardedVideo -> !Can");
            return;
        }

        Log("Ads: AdinCube.Rewarded.Show");
        AdinCube.Rewarded.Show();
    }

    //Interstitals
    protected bool CanShowNextFullScreenAd()
    {
        // Rules out removed ads, a delay of zero or less, fewer than 6 finished missions, a
        // running cooldown and an unready SDK. Example: with a 720 s delay and the last ad 660 s
        // ago, 60 s remain, so the result is false.
        if (!initialized || !isSupported || Player.HasRemovedAds())
        {
            return false;
        }

        //Disable Interstitals
        if (showInterstitialDelaySec <= 0)
        {
        	return false;
        }

        if (Player.finishedMissions < 6)
        {
            return false;
        }

        if ((lastInterstitialTime.AddSeconds(showInterstitialDelaySec) - DateTime.Now).TotalSeconds > 0)
        {
            return false;
        }

        if (!AdinCube.Interstitial.IsReady())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The cooldown is stamped when Show is called, not when the SDK reports the ad shown.
    /// </summary>
    protected bool ShowInterstitial()
    {
        Log("Ads: AdManager.ShowInterstitial");

        if (!initialized || !isSupported || Player.HasRemovedAds())
		{
            Log("Ads: AdManager.ShowInterstitial -> noAds");
            return false;
		}

        if (CanShowNextFullScreenAd())
        {
            Log("Ads: AdinCube.Interstitial.Show");
            AdinCube.Interstitial.Show();
            lastInterstitialTime = DateTime.Now;
            interstitialDisplayed = true;
            interstitialCanShowLogged = false;
        
            return true;
        }
        Log("Ads: AdManager.ShowInterstitial -> !CanShowNextFullScreenAd");

        return false;
    }

	/// <summary>
	/// Each ad type is fetched once when less than 60 s of its cooldown remain, which also holds
	/// after the cooldown has passed. The requested flag blocks repeats until a handler clears it.
	/// Example: with a 600 s delay and a video completed at T, the fetch happens from about T+541
	/// s. Rewarded prefetch stops after any in-app purchase, but interstitial prefetch stops only
	/// when ads are removed.
	/// </summary>
	void StepLoadAds()
	{
		//Request video ad when hited 60 sec to delay
		if (initialized && isSupported && !Player.HaveAnyInAppPurchases())
		{
			if (!rewardedVideoRequested)
			if (lastShowRewardTime.AddSeconds(showRewardDelaySec) - DateTime.Now < TimeSpan.FromSeconds(60))
			{
				rewardedVideoRequested = true;
                Log("Ads: AdinCube.Rewarded.Fetch()");
                AdinCube.Rewarded.Fetch();
			}
		}

		//Request interstitial when hited 60 sec to delay
		if (initialized && isSupported && !Player.HasRemovedAds() && showInterstitialDelaySec > 0)
		{
			if (!interstitialRequested)
			if (lastInterstitialTime.AddSeconds(showInterstitialDelaySec) - DateTime.Now < TimeSpan.FromSeconds(60))
			{
				interstitialRequested = true;
	            Log("Ads: AdinCube.Interstitial.Init()");
	            AdinCube.Interstitial.Init();
			}
		}

		//Debug
		if (initialized && isSupported && !interstitialCanShowLogged)
		if (CanShowNextFullScreenAd())
		{
        	interstitialCanShowLogged = true;
        	Log("Ads: CanShowNextFullScreenAd");
		}
	}

    //Callbacks

    void OnShowInterstitial(bool show)
    {
        Log("Ads: OnShowInterstitial " + show);
    }

    void OnAdinCubeInterstitialCached() { Log("Ads: OnAdinCubeInterstitialCached"); }
    /// <summary>
    /// Clearing the request flag lets StepLoadAds request the next interstitial.
    /// </summary>
    void OnAdinCubeInterstitialShown() { Log("Ads: OnAdinCubeInterstitialShown"); OnShowInterstitial(true); interstitialRequested = false; }
    void OnAdinCubeInterstitialError(string errorCode) { Log("Ads: OnAdinCubeInterstitialError: "  + errorCode); }
    void OnAdinCubeInterstitialClicked() { Log("Ads: OnAdinCubeInterstitialClicked"); }
    void OnAdinCubeInterstitialHidden() { Log("Ads: OnAdinCubeInterstitialAdHidden"); OnShowInterstitial(false); }

    /// <summary>
    /// Completion marks the video closed and completed in one step, and Update handles the rest.
    /// </summary>
    void OnAdinCubeRewardCompleted() { Log("Ads: OnAdinCubeRewardCompleted"); rewardedVideoRequested = false; rewardedVideoClosed = true; rewardedVideoCompleted = true; }
    void OnAdinCubeRewardFetched() { Log("Ads: OnAdinCubeRewardFetched"); }
    void OnAdinCubeRewardShown() { Log("Ads: OnAdinCubeRewardShown"); OnShowInterstitial(true); }
	/// <summary>
	/// On error the last show moves to two thirds of the delay ago, so the next video waits a third
	/// of it, 200 s with the 600 s default.
	/// </summary>
	void OnAdinCubeRewardError(string errorCode) { Log("Ads: OnAdinCubeRewardError: " + errorCode); rewardedVideoRequested = false; lastShowRewardTime = DateTime.Now.AddSeconds(-showRewardDelaySec * 2 / 3f); }
    void OnAdinCubeRewardClicked() { Log("Ads: OnAdinCubeRewardClicked");  OnShowInterstitial(false); }
	/// <summary>
	/// Hidden reports a close without reward only if completion has not already marked the video
	/// closed.
	/// </summary>
	void OnAdinCubeRewardHidden() { Log("Ads: OnAdinCubeRewardHidden"); OnShowInterstitial(false); rewardedVideoRequested = false; if (!rewardedVideoClosed) { rewardedVideoClosed = true; rewardedVideoCompleted = false; } }

    void OnAdincubeConsentAccepted() { Log("Ads: OnAdincubeConsentAccepted"); }
    void OnAdincubeConsentDeclined() { Log("Ads: OnAdincubeConsentDeclined"); }
    void OnAdincubeConsentError(string errorCode) { Log("Ads: OnAdincubeConsentError " + errorCode); }
}
