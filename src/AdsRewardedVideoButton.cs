/*
 * Shows a reward offer button that either plays a rewarded video ad or, when the player has any
 * in-app purchase or the build is paid, hands out a free reward after a set number of finished
 * missions. Start loads config values and saved counters, picks a reward with SelectReward and
 * applies visibility with CheckAvailable, which Update repeats every half second. A click opens
 * the confirm window, or AdsManager's confirm message when no window is assigned. Confirming gives
 * the reward directly or through the ad callback, and both paths end in GiveReward, which shows
 * the received notice and leads to a new reward being picked. The booster and token info windows
 * hide the confirm window and bring it back when they close.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class AdsRewardedVideoButton : MonoBehaviour
{		
	/// <summary>
	/// The button stays hidden while Tutorial.GetStep() is below this value as an integer.
	/// </summary>
	public eTutorial            requiredTutorial;
	/// <summary>
	/// selectDefault makes SelectReward rotate gold, token, gold, booster across clicks; any other
	/// value fixes the reward type.
	/// </summary>
	public eRewardType 			rewardType = eRewardType.selectDefault;
	public Renderer[]           rewardIcons;
	public TextMesh[]           rewardNames;
	/// <summary>
	/// Renderers and click effects under these objects are switched together to show or hide the
	/// button, without deactivating the objects.
	/// </summary>
	public GameObject[]         showObjects;
	/// <summary>
	/// When set, this window is used both for confirmation and for the received notice; when null,
	/// AdsManager's messages are used instead.
	/// </summary>
	public GameObject           windowConfirm;
	public TextMesh             confirmTitle;
	public TextMesh             confirmDescription;
	public GameObject           confirmButton;
	public TextMesh             confirmButtonText;
	public GameObject           confirmInfoButton;
    public GameObject           windowInfoBooster = null;
    public GameObject           windowInfoToken = null;

    /// <summary>
    /// In free mode, this many missions must be finished since the last free reward before the
    /// button shows again; config can override it in Start, and 0 or less keeps free mode off.
    /// </summary>
    protected int           finishedMissionsCountForRewardWithoutAds = 5;
    protected int           finishedMissionsCountForRewardWithoutAds_paid = 4;

    /// <summary>
    /// Rotation step from 0 to 3; Click saves it, so the next SelectReward moves one step on.
    /// </summary>
    protected int           nCurrSelectedTypeNum = 0;
    protected eRewardType 	selectedReward = eRewardType.selectDefault;
	/// <summary>
	/// For a booster this is the booster type and rewardParam2 its time; for a token it is the
	/// token type; for gold it is the amount.
	/// </summary>
	protected int 			rewardParam1 = 0;
	protected int 			rewardParam2 = 0;
	protected float 		lastCheckTime = 0;
    /// <summary>
    /// Set only in Start, so it keeps the button hidden for this component's whole life.
    /// </summary>
    protected bool          dontShowThisTime = false;
	/// <summary>
	/// Last applied visibility; CheckAvailable touches the objects only when this state changes.
	/// </summary>
	protected bool			disabled = false;
	/// <summary>
	/// Set by GiveReward when the confirm window shows the received notice, so the next reward is
	/// picked only once that window closes.
	/// </summary>
	protected bool          selectRewardAfterCloseWindow = false;
    /// <summary>
    /// True while a booster info window opened from the confirm window is up, so closing it reopens
    /// the confirm window.
    /// </summary>
    protected bool          openConfirmWindowAfterBoosterWindow = false;
    protected bool          openConfirmWindowAfterTokenWindow = false;
    /// <summary>
    /// Free mode gives the reward without an ad once enough missions are finished; Start or Update
    /// set it, and nothing here clears it.
    /// </summary>
    protected bool          rewardWithoutWatchingAds = false;
    protected bool          onlyTokensAndBoostersRewards_paid = false;
    /// <summary>
    /// Player.finishedMissions at the last free reward, stored per nation in ObscuredPrefs so each
    /// nation counts on its own.
    /// </summary>
    protected int           lastRewardWithoutAdsFinishedMissionsCnt = 0;

    void Start()
	{
        // Paid builds take the threshold from the _paid config key, and free builds take it from
        // the plain key.
        if (Platform.paidGame)
        {
            if (GameConfig.HaveConfigValue("FinishedMissionsCountForRewardWithoutAds_paid"))
            {
                finishedMissionsCountForRewardWithoutAds = GameConfig.GetConfigValueAsInt("FinishedMissionsCountForRewardWithoutAds_paid");
            }
        }
        else
        {
            if (GameConfig.HaveConfigValue("FinishedMissionsCountForRewardWithoutAds"))
            {
                finishedMissionsCountForRewardWithoutAds = GameConfig.GetConfigValueAsInt("FinishedMissionsCountForRewardWithoutAds");
            }

            // If a full-screen ad showed under 30 seconds ago, the button stays hidden unless
            // config allows a rewarded video right after an interstitial.
            if ((DateTime.Now - AdsManager.GetLastFullScreenAdTime()).TotalSeconds < 30.0)
            {
                if (!GameConfig.GetConfigValueAsBool("ShowRewardedVideoAfterInterstitial")) { dontShowThisTime = true; }
            }
        }

        if (GameConfig.HaveConfigValue("OnlyTokensAndBoostersRewards_paid"))
        {
            onlyTokensAndBoostersRewards_paid = GameConfig.GetConfigValueAsBool("OnlyTokensAndBoostersRewards_paid");
        }

        if (ObscuredPrefs.HasKey("LastRewardWithoutAdsFinishedMissionsCnt_" + Player.GetNation()))
        {
            lastRewardWithoutAdsFinishedMissionsCnt = ObscuredPrefs.GetInt("LastRewardWithoutAdsFinishedMissionsCnt_" + Player.GetNation());
        }

        // Free mode also needs a positive threshold; with 0 the ad path is used even for paying
        // players.
        if (Player.HaveAnyInAppPurchases() || Platform.paidGame)
        {
            if (finishedMissionsCountForRewardWithoutAds > 0)
            {
                rewardWithoutWatchingAds = true;
            }
        }

        // The reward is picked first because CheckAvailable's ad check asks AdsManager about
        // selectedReward.
        SelectReward();

        // fromStart forces the first visual state to be applied; disabled starts false, so without
        // it an available button would never call SetButtonEnabled(true).
        CheckAvailable(true);
    }
	
	void Update()
	{ 
        // Checks run at most every half second of unscaled time, so they go on while timeScale is
        // 0.
        if (Time.unscaledTime - lastCheckTime > 0.5f)
		{
            // Catches purchases made while this screen is open and switches to free mode on the
            // next check.
            if (Player.HaveAnyInAppPurchases() && finishedMissionsCountForRewardWithoutAds > 0)
            {
                rewardWithoutWatchingAds = true;
            }

			CheckAvailable(false);
		}

        // Once the booster info window is inactive, the flag is dropped, so a close handler
        // arriving later does not reopen the confirm window.
        if (openConfirmWindowAfterBoosterWindow && windowInfoBooster != null && !windowInfoBooster.activeInHierarchy)
        {
            openConfirmWindowAfterBoosterWindow = false;
        }

        if (openConfirmWindowAfterTokenWindow && windowInfoToken != null && !windowInfoToken.activeInHierarchy)
        {
            openConfirmWindowAfterTokenWindow = false;
        }
    }

	private void CheckAvailable(bool fromStart)
	{
		lastCheckTime = Time.unscaledTime;

        bool newEnabled = false;
        // Conditions are tested in order and the first match decides; in free mode AdsManager is
        // not consulted.
        if (dontShowThisTime)                                       { newEnabled = false; } 
        else if (Tutorial.GetStep() < (int)requiredTutorial)        { newEnabled = false; } 
        else if (rewardWithoutWatchingAds)
        {
            // Example: with a threshold of 5 and the last free reward at 12 missions, 17 missions
            // gives 17 - 12 = 5 and the button shows; at 16 it stays hidden.
            if (Player.finishedMissions - lastRewardWithoutAdsFinishedMissionsCnt >= finishedMissionsCountForRewardWithoutAds)
            {
                newEnabled = true;
            }
        }
        else
        {
            if (AdsManager.CanShowRewardedVideo(selectedReward)) { newEnabled = true; }
        }

        if (newEnabled)
        {
            // The state is applied only on a change from hidden, or on the first call from Start,
            // so the displayed analytics event fires once per appearance.
            if (disabled || fromStart)
            {
                AdsManager.Log("Ads: AdsRewardedVideoButton -> enabled");

                disabled = false;

                SetButtonEnabled(true);

                if (!rewardWithoutWatchingAds)
                {
                    GameAnalitycs.OnDisplayedRewardedVideoButton(selectedReward);
                }
            }
        }
        else
        {
            if (!disabled)
            {
                AdsManager.Log("Ads: AdsRewardedVideoButton -> disabled");

                disabled = true;

                SetButtonEnabled(false);
            }
		}
	}

    private void SelectReward()
    {
        if (rewardType == eRewardType.selectDefault)
        {
            if (ObscuredPrefs.HasKey("RewardedVideoLastType"))
            {
                nCurrSelectedTypeNum = ObscuredPrefs.GetInt("RewardedVideoLastType");
                // Moves on from the step saved at the last click; for example, a stored 3 gives (3
                // + 1) % 4 = 0, back to gold. Only Click saves it, so reopening without a click
                // shows the same step again.
                nCurrSelectedTypeNum = (nCurrSelectedTypeNum + 1) % 4;
            }
            else
            {
                nCurrSelectedTypeNum = 0;
            }            

            // Paid builds with this config give no gold: even steps give a token and odd steps a
            // booster.
            if (Platform.paidGame && onlyTokensAndBoostersRewards_paid)
            {
                if (nCurrSelectedTypeNum % 2 == 0)
                {
                    selectedReward = eRewardType.randomToken;
                }
                else
                {
                    selectedReward = eRewardType.randomBooster;
                }
            }
            else
            {
                // Steps 0 and 2 give gold, 1 a token and 3 a booster, so gold comes up half the
                // time.
                switch (nCurrSelectedTypeNum)
                {
                    case 0:
                        selectedReward = eRewardType.randomGold;
                        break;
                    case 1:
                        selectedReward = eRewardType.randomToken;
                        break;
                    case 2:
                        selectedReward = eRewardType.randomGold;
                        break;
                    case 3:
                        selectedReward = eRewardType.randomBooster;
                        break;
                    default:
                        selectedReward = eRewardType.randomGold;
                        break;
                }
            }
        }
        else
        {
            selectedReward = rewardType;
        }


        // The booster time depends on whether the reward is free or earned by watching an ad.
        if (selectedReward == eRewardType.randomBooster)
        {
            rewardParam1 = (int)Premium.GetRandomBoosterType();
            if (rewardWithoutWatchingAds)
            {
                rewardParam2 = Premium.rewardWithoutAdsRandomBoosterTimeMin;
            }
            else
            {
                rewardParam2 = Premium.videoRewardRandomBoosterTimeMin;
            }

            // With nothing to give (num) the reward falls back to gold, and gold sets its own
            // amount below.
            if (rewardParam1 == (int)eBooster.num)
                selectedReward = eRewardType.randomGold;
        }
        else if (selectedReward == eRewardType.randomToken)
        {
            // Same fallback as for boosters: eToken.num means there is no token to give, so gold
            // is used instead.
            rewardParam1 = (int)Premium.GetRandomTokenType();
            
            if (rewardParam1 == (int)eToken.num)
                selectedReward = eRewardType.randomGold;
        }

        if (selectedReward == eRewardType.randomGold)
        {
            // Random.Range with int bounds excludes the upper one, so this gives 10 or 15 gold.
            rewardParam1 = 10 + 5 * UnityEngine.Random.Range(0, 2);
        }

        // Icons and names are refreshed on every pick, including the pick made after a reward is
        // given.
        if (rewardIcons != null)
        {
            for (int i=0; i<rewardIcons.Length; i++)
            {
                if (rewardIcons[i] != null)
                {
                    rewardIcons[i].material = GetRewardMaterial(selectedReward, rewardParam1, rewardParam2);
                }
            }
        }

        if (rewardNames != null)
        {
            for (int i = 0; i < rewardNames.Length; i++)
            {
                if (rewardNames[i] != null)
                {
                    rewardNames[i].text = GetRewardName(selectedReward, rewardParam1, rewardParam2);
                    if (rewardNames[i].gameObject.activeInHierarchy) { rewardNames[i].gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver); }
                }
            }
        }
    }

	/// <summary>
	/// Shows or hides the button by toggling renderers down each showObjects hierarchy, the
	/// colliders on this button's own object, and every MUI_click_Effect below each entry.
	/// </summary>
	private void SetButtonEnabled(bool enable)
	{
		if (showObjects != null)
		{
			for (int i=0; i<showObjects.Length; i++)
			{
				SetButtonEnabled(showObjects[i].transform, enable);

				// The true argument includes inactive children, so effects under hidden objects
				// are switched too.
				MUI_click_Effect[] cls = showObjects[i].GetComponentsInChildren<MUI_click_Effect>(true);
				if (cls != null)
				{
					for (int j=0; j<cls.Length; j++)
					{
						cls[j].SetEnabled(enable);
					}
				}
			}
		}
	}

	private void SetButtonEnabled(Transform t, bool enable)
	{
		Renderer rnd = t.GetComponent<Renderer>();
		if (rnd != null)
		{
			rnd.enabled = enable;
		}

		BoxCollider[] bc = GetComponents<BoxCollider>();
		foreach (Collider c in bc) 
		{	
			c.enabled = enable;	
		}

		MeshCollider[] mc = GetComponents<MeshCollider>();
		foreach (Collider c in mc) 
		{	
			c.enabled = enable;	
		}

		// Iterating a Transform yields its direct children, and the recursion covers the whole
		// subtree.
		foreach(Transform tt in t) 
		{ 
			SetButtonEnabled(tt, enable);	
		}
	}

	/// <summary>
	/// Builds the localized label from the current selectedReward and rewardParam1 fields; any
	/// other type gives an empty string.
	/// </summary>
	private string GetRewardName(eRewardType id, int param1, int param2)
	{
		if (selectedReward == eRewardType.randomBooster)
		{
			return Trl.GetFormat("tIAPBoosterNameFormat", Premium.GetBoosterName(rewardParam1));
		}
		else if (selectedReward == eRewardType.randomToken)
		{
			return Trl.GetFormat("tIAPTokenNameFormat", Premium.GetTokenName(rewardParam1, false));
		}
		else if (selectedReward == eRewardType.randomGold)
		{
			return Trl.GetFormat("tRewardGoldFormat", rewardParam1.ToString());
		}

		return string.Empty;
	}

	/// <summary>
	/// Uses the same branching as GetRewardName; for gold it loads the material from Resources,
	/// which yields null if the asset is missing.
	/// </summary>
	private Material GetRewardMaterial(eRewardType id, int param1, int param2)
	{
        if (selectedReward == eRewardType.randomBooster)
        {
            return Premium.GetBoosterMaterial(rewardParam1);
        }
        else if (selectedReward == eRewardType.randomToken)
        {
            return Premium.GetTokenMaterial(rewardParam1);
        }
        else if (selectedReward == eRewardType.randomGold)
        {
            return Resources.Load("TOKENS/Gold") as Material;
        }

		return null;
	}

	private void OnClickVideoReward()
	{
        Click();
	}

	private void Click()
	{
        // In ad mode a click does nothing while AdsManager has no video available for this reward.
        if (!rewardWithoutWatchingAds && !AdsManager.CanShowRewardedVideo(selectedReward)) { return; }

        // The step is saved now, so the next pick moves on whether or not the reward is finally
        // given.
        ObscuredPrefs.SetInt("RewardedVideoLastType", nCurrSelectedTypeNum);

        if (windowConfirm != null)
		{
			windowConfirm.SetActive(true);

			if (confirmTitle != null)
			{
                if (rewardWithoutWatchingAds)
                {
                    confirmTitle.text = Trl.Get("tFreeRewardWndTitle");
                }
                else
                {
                    confirmTitle.text = Trl.Get("tVideoRewardWndTitle");
                }

                confirmTitle.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
			}

			if (confirmDescription != null)
			{
                if (rewardWithoutWatchingAds)
                {
                    // The threshold goes into the text so the player sees how many missions the
                    // next free reward needs.
                    confirmDescription.text = Trl.GetFormat("tFreeRewardWndDescr", finishedMissionsCountForRewardWithoutAds.ToString());
                }
                else
                {
                    confirmDescription.text = Trl.Get("tVideoRewardWndDescr");
                }

                confirmDescription.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
			}

			if (confirmButton != null)
			{
				confirmButton.SetActive(true);
			}

			if (confirmButtonText != null)
			{
                if (rewardWithoutWatchingAds)
                {
                    confirmButtonText.text = Trl.Get("tFreeRewardWndButton");
                }
                else
                {
                    confirmButtonText.text = Trl.Get("tVideoRewardWndButton");
                }

                confirmButtonText.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
			}

			if (confirmInfoButton != null)
			{
				// Only boosters and tokens have info windows, so only they get the info button.
				confirmInfoButton.SetActive((selectedReward == eRewardType.randomBooster || selectedReward == eRewardType.randomToken));
			}

            if (!rewardWithoutWatchingAds)
            {
                GameAnalitycs.OnClickedRewardedVideoButton(selectedReward);
            }
		}
		else
		{
            // Without a confirm window, confirmation is handed to AdsManager's message, with the
            // same finish callback as the window path.
            string message = Trl.GetFormat("tMessageRewardTypeForViewVideoAds", GetRewardName(selectedReward, rewardParam1, rewardParam2));
            AdsManager.ShowRewardedVideoWithConfirmMessage(message, selectedReward, rewardParam1, rewardParam2, CallbackOnFinishedVideoAdReward);
		}
	}

	private void OnClickConfirmShowVideoReward()
	{
		// Free mode saves the current mission count before giving, which restarts the count toward
		// the next free reward; the key is per nation, like the read in Start.
		if (rewardWithoutWatchingAds)
        {
            lastRewardWithoutAdsFinishedMissionsCnt = Player.finishedMissions;
            ObscuredPrefs.SetInt("LastRewardWithoutAdsFinishedMissionsCnt_" + Player.GetNation(), lastRewardWithoutAdsFinishedMissionsCnt);

            GiveReward(selectedReward, rewardParam1, rewardParam2);
        }
        else
        {
            // The ad path gives nothing here; the reward arrives only through the callback.
            GameAnalitycs.OnStartedRewardedVideo(selectedReward);

            AdsManager.ShowRewardedVideo(selectedReward, rewardParam1, rewardParam2, CallbackOnFinishedVideoAdReward);
        }
    }
    
    /// <summary>
    /// Gives the reward only for a completed video; a skip is logged to analytics and nothing is
    /// given.
    /// </summary>
    private void CallbackOnFinishedVideoAdReward(bool completed, eRewardType id, int param1, int param2)
    {
        if (completed)
        {
            GiveReward(id, param1, param2);
            GameAnalitycs.OnCompletedRewardedVideo(id);
        }
        else
        {
            GameAnalitycs.OnSkippedRewardedVideo(id);
        }
    }

    /// <summary>
    /// Adds the reward using the parameter meanings set in SelectReward, saves the player, then
    /// shows the outcome.
    /// </summary>
    private void GiveReward(eRewardType id, int param1, int param2)
    {
        if (id == eRewardType.randomBooster)
        {
            Premium.AddBooster((eBooster)param1, param2);
        }
        else if (id == eRewardType.randomToken)
        {
            Premium.AddToken((eToken)param1);
        }
        else if (id == eRewardType.randomGold)
        {
            Player.AddGold(param1);
        }

        Player.Save();

        if (windowConfirm != null)
        {
            // Any pending return from an info window is cancelled, because the confirm window now
            // shows the received notice.
            openConfirmWindowAfterTokenWindow = false;
            openConfirmWindowAfterBoosterWindow = false;
            windowConfirm.SetActive(true);
            if (confirmTitle != null)
            {
                if (rewardWithoutWatchingAds)
                {
                    confirmTitle.text = Trl.Get("tFreeRewardWndReceivedTitle");
                }
                else
                {
                    confirmTitle.text = Trl.Get("tVideoRewardWndReceivedTitle");
                }

                confirmTitle.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
            }

            if (confirmDescription != null)
            {
                if (rewardWithoutWatchingAds)
                {
                    confirmDescription.text = Trl.GetFormat("tFreeRewardWndReceivedDescr", finishedMissionsCountForRewardWithoutAds.ToString());
                }
                else
                {
                    confirmDescription.text = Trl.Get("tVideoRewardWndReceivedDescr");
                }

                confirmDescription.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
            }

            if (confirmButton != null)
            {
                // The confirm and info buttons are hidden so the notice can only be closed.
                confirmButton.SetActive(false);
            }

            if (confirmInfoButton != null)
            {
                confirmInfoButton.SetActive(false);
            }

            // The next reward is picked only when the notice closes, so the icons keep showing
            // what was just received.
            selectRewardAfterCloseWindow = true;
        }
        else
        {
            string message = Trl.GetFormat("tMessageRewardTypeForViewVideoAdsReceived", GetRewardName(id, param1, param2));
            AdsManager.ShowVideoRewardedMessage(message);

            // With no window, the next reward is picked at once and visibility is checked again,
            // which hides the button in free mode until enough missions pass.
            SelectReward();
            CheckAvailable(false);
        }
    }
    
    /// <summary>
    /// Runs the pick deferred by GiveReward; closing after a plain confirmation with no reward
    /// changes nothing.
    /// </summary>
    private void OnClickCloseConfirmVideoReward()
    {
        if (selectRewardAfterCloseWindow)
        {
            selectRewardAfterCloseWindow = false;
            SelectReward();
            CheckAvailable(false);
        }
    }

    /// <summary>
    /// Hides the confirm window, passes the reward type to the info window through static fields,
    /// and flags that closing the info window should bring the confirm window back.
    /// </summary>
    private void OnClickShowInfoVideoReward()
    {
        if (selectedReward == eRewardType.randomBooster && windowInfoBooster != null)
        {
            if (windowConfirm != null)
            {
                windowConfirm.SetActive(false);
            }

            Tokens.booster = (eBooster)rewardParam1;
            windowInfoBooster.SetActive(true);
            openConfirmWindowAfterBoosterWindow = true;
        }

        if (selectedReward == eRewardType.randomToken && windowInfoToken != null)
        {
            if (windowConfirm != null)
            {
                windowConfirm.SetActive(false);
            }

            TokenWindow.videoRewardInfo = true;
            Tokens.token = (eToken)rewardParam1;
            windowInfoToken.SetActive(true);
            openConfirmWindowAfterTokenWindow = true;
        }
    }

    /// <summary>
    /// Reopens the confirm window only if it was hidden for this info window and Update has not yet
    /// dropped the flag.
    /// </summary>
    private void OnClickCloseWindowBooster()
    {
        if (openConfirmWindowAfterBoosterWindow)
        {
            openConfirmWindowAfterBoosterWindow = false;
            if (windowConfirm != null)
            {
                windowConfirm.SetActive(true);
            }
        }
    }

    private void OnClickCloseWindowToken()
    {
        if (openConfirmWindowAfterTokenWindow)
        {
            openConfirmWindowAfterTokenWindow = false;
            if (windowConfirm != null)
            {
                windowConfirm.SetActive(true);
            }
        }
    }
}
