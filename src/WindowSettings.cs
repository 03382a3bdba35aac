/*
 * Drives the settings window. Start sets which tutorial, tester and newsletter controls are
 * visible, and each OnEnable refreshes the restore-purchases button and rebuilds the display
 * controls. Resolution, fullscreen, monitor and quality choices are held as pending current*
 * values, with -1 meaning not yet read, and FillResolutions turns them into labels and prev/next
 * arrows. The Apply button runs ChangeResolution, which saves and applies them and rebuilds from
 * live values, while a monitor change saves prefs and quits. The other handlers cover privacy,
 * newsletter, controls setup, purchase restore, tester tools and condition callbacks that answer
 * through result.ret.
 */
using UnityEngine;

public class WindowSettings : MonoBehaviour {
	public GameObject restorePurchasesButton;

	public GameObject[] buttonSkipTutorial;
	public GameObject[] buttonHideIfSkipTutorial;
	public GameObject missionTestCode;
	public GameObject[] testButtons;
	public CloudSave_Checkbox testCheckboxImmortal;
	public CloudSave_Checkbox testCheckboxFPS;
	public CloudSave_Checkbox testCheckboxDisableColorSetup;
	public CloudSave_Checkbox testCheckboxForceNightMission;
	public MUI_InputText testInputSetMissionNum;
	public GameObject testButtonSetMissionNum;
	public GameObject testButtonSetFinishedMissions;

	public CloudSave_Checkbox newsletterCheckbox;
	public GameObject newsletterInfo;
	public GameObject newsletterDisabled;

    public CloudSave_Checkbox checkboxFullScreen;
	public GameObject resolutionLabel;
	public TextMesh resolutionValue;
	public GameObject resolutionPrev, resolutionNext, resolutionPrev_off, resolutionNext_off;
	public GameObject monitorLabel;
	public TextMesh monitorValue;
	public GameObject monitorPrev, monitorNext, monitorPrev_off, monitorNext_off;
	public GameObject qualityLabel;
	public TextMesh qualityValue;
	public GameObject qualityPrev, qualityNext, qualityPrev_off, qualityNext_off;
    public GameObject buttonApplyResolution;

	public GameObject nintendoSwitchHelp;

	/// <summary>
	/// Whether the mission test code object is shown; Awake or four quick clicks in
	/// OnClickMissionCode set it, and nothing here clears it.
	/// </summary>
	private bool showMissionCode = false;
	private float prevClickCodeTime = 0;
	private int clickCodeCnt = 0;

	/// <summary>
	/// Set by any pending display or desktop quality change; it shows the Apply button and gates
	/// OnApplyResolutionChanges.
	/// </summary>
	private bool resolutionChanged = false;
	/// <summary>
	/// Set once the privacy page has been opened, so that the next Update queries the opt-out
	/// status exactly once.
	/// </summary>
	private bool fetchPrivacyStatus = false;

	private void Awake()
	{
		// The mission code shows when the parsed version number is below 1000000 and the
		// ShowMissionTestCode config flag is set, or for any logged-in tester account.
		int ver = GameConfig.GetVersionNumber(GameConfig.GetApplicationVersion());
		if(ver < 1000000 && GameConfig.GetConfigValueAsBool("ShowMissionTestCode"))
		{
			showMissionCode = true;
		}
		if(TestingHelper.IsTesterAccountLoggedIn()) showMissionCode = true;
	}

	private void Start()
	{
		// Skip-tutorial buttons show only while the tutorial is unfinished; null array entries are
		// skipped.
		if(buttonSkipTutorial != null)
		{
			for(int i = 0; i < buttonSkipTutorial.Length; i++)
			{
				if(buttonSkipTutorial[i] != null)
				{
					buttonSkipTutorial[i].SetActive(Tutorial.IsFinished() == false);
				}
			}
		}

		// These buttons are hidden while the tutorial is unfinished, and left untouched once it is
		// finished.
		if(Tutorial.IsFinished() == false && buttonHideIfSkipTutorial != null)
		{
			for(int i = 0; i < buttonHideIfSkipTutorial.Length; i++)
			{
				if(buttonHideIfSkipTutorial[i])
				{
					buttonHideIfSkipTutorial[i].SetActive(false);
				}
			}
        }

        if (missionTestCode != null)
		{
			missionTestCode.SetActive(showMissionCode);
		}
		if(testButtons != null)
		{
			for(int i = 0; i < testButtons.Length; i++)
			{
				if(testButtons[i] != null)
				{
					// Tester buttons follow the login state; the three checkboxes below copy the
					// current TestingHelper flags when a TestingHelper instance exists.
					testButtons[i].SetActive(TestingHelper.IsTesterAccountLoggedIn());
				}
			}
		}
		if(testCheckboxImmortal != null && TestingHelper.instance != null)
		{
			testCheckboxImmortal.isChecked = TestingHelper.instance.immortal;
		}
		if(testCheckboxFPS != null && TestingHelper.instance != null)
		{
			testCheckboxFPS.isChecked = TestingHelper.instance.showFPS;
		}
		if(testCheckboxDisableColorSetup != null && TestingHelper.instance != null)
		{
			testCheckboxDisableColorSetup.isChecked = TestingHelper.instance.dontUseColorSetup;
		}
		// The force-night checkbox and the mission number input and buttons are hidden at Start
		// regardless of tester status.
		if(testCheckboxForceNightMission != null)
		{
			testCheckboxForceNightMission.gameObject.SetActive(false);
		}
		if(testInputSetMissionNum != null)
		{
			testInputSetMissionNum.gameObject.SetActive(false);
		}
        if (testButtonSetMissionNum != null)
        {
            testButtonSetMissionNum.gameObject.SetActive(false);
        }
		if(testButtonSetFinishedMissions != null)
		{
			testButtonSetFinishedMissions.gameObject.SetActive(false);
        }

        // Newsletter controls appear only for a logged-in cloud save session, with the checkbox
        // showing the stored agreement; otherwise only the disabled notice is shown.
        if (CloudSave_UserSession.IsLoggedIn())
        {
            if (newsletterCheckbox != null)
            {
                newsletterCheckbox.gameObject.SetActive(true);
                newsletterCheckbox.isChecked = CloudSave_UserSession.newsletter_agree;
            }
            if (newsletterInfo != null)
            {
                newsletterInfo.SetActive(true);
            }
            if (newsletterDisabled != null)
            {
                newsletterDisabled.gameObject.SetActive(false);
            }
        }
        else
        {
            if (newsletterCheckbox != null)
            {
                newsletterCheckbox.gameObject.SetActive(false);
            }
            if (newsletterInfo != null)
            {
                newsletterInfo.SetActive(false);
            }
            if (newsletterDisabled != null)
            {
                newsletterDisabled.gameObject.SetActive(true);
            }
        }
	}

	private void OnEnable()
	{
		if(restorePurchasesButton != null)
		{
			// Visibility is decided again each time the window opens, so hiding the button after a
			// restore lasts only until then.
			if(IAPManager.Instance() && IAPManager.Instance().CanShowManualRestoreButton())
			{
				restorePurchasesButton.SetActive(true);
			}
			else
			{
				restorePurchasesButton.SetActive(false);
			}
		}


        // Resetting to -1 makes FillResolutions read fullscreen, size, monitor and quality afresh,
        // which drops any choices left unapplied on the last visit.
        currentFullScreen = -1;
		currentResolutionIndex = -1;
		currentResolutionWidth = -1;
		currentResolutionHeight = -1;
		currentMonitorIndex = -1;
		currentQualityIndex = -1;
		resolutionChanged = false;
		FillResolutions();
	}

	private void Update()
	{
		if(fetchPrivacyStatus)
		{
			fetchPrivacyStatus = false;
			// Runs on the Update after the privacy URL callback set the flag; the result is only
			// logged.
			UnityEngine.Analytics.DataPrivacy.FetchOptOutStatus(OnUnityPrivaceOptOutResult);
		}
	}

	private void OnManageUnityPrivacy()
	{
		// Requests the privacy page URL; on success it opens the page and schedules the opt-out
		// query, and a failure is only logged.
		UnityEngine.Analytics.DataPrivacy.FetchPrivacyUrl(OnUnityPrivacyURLReceived, OnUnityPrivacyFailure);
	}

	private void OnUnityPrivacyFailure(string reason)
	{
		Debug.Log("OnUnityPrivacyFailure " + reason);
	}

	private void OnUnityPrivacyURLReceived(string url)
	{
		Debug.Log("OnUnityPrivacyURLReceived " + url);
		OpenUrl.Open(url);
		fetchPrivacyStatus = true;
	}

	private void OnUnityPrivaceOptOutResult(bool ret)
	{
		Debug.Log("OnUnityPrivaceOptOutResult " + ret);
	}

    private void OnChangedSignToNewsletterCheckbox(bool signed)
    {
        CloudSave_UserSession.newsletter_agree = signed;
        // Stores the choice in the session and sends it to the server; no result is checked here.
        ServerWWW.SetNewsletterSetting(signed);
    }

	public void OnShowControlsSetup()
	{
		// On Nintendo Switch the help panel replaces this window, and nothing happens if that
		// panel is not assigned.
		if(Platform.nintendoSwitch)
		{
			if(nintendoSwitchHelp != null)
			{
				gameObject.SetActive(false);
				nintendoSwitchHelp.SetActive(true);
			}
		}
		else if(ControllerInput.OpenControlsSetup(CallbackAfterControlsSetupClosed))
		{
			// The window hides only when OpenControlsSetup returns true;
			// CallbackAfterControlsSetupClosed shows it again.
			gameObject.SetActive(false);
		}
	}
	
	protected void CallbackAfterControlsSetupClosed()
	{
		gameObject.SetActive(true);
		// Lets the current steering object react to the new control settings, if one exists.
		if(PlaneSteering.instance != null)
		{
			PlaneSteering.instance.AfterControlsSetupClosed();
		}
	}

	private void OnClickMissionCode()
	{
		// Uses unscaled time, so clicks count even when the time scale is 0. Example: after a slow
		// click, clicks at 0.0, 0.3, 0.6 and 0.9 seconds give counts 0, 1, 2 and 3, so the code
		// appears on the fourth quick click; a gap of 0.4 seconds or more resets the count.
		if(Time.unscaledTime - prevClickCodeTime < 0.4f)
		{
			clickCodeCnt++;
			if(clickCodeCnt >= 3)
			{
				showMissionCode = true;
				if(missionTestCode != null)
				{
					missionTestCode.SetActive(showMissionCode);
				}
			}
		}
		else
		{
			clickCodeCnt = 0;
		}
		prevClickCodeTime = Time.unscaledTime;
	}

	public void Condition_CanShowControllerSetupButton(ShowWhenScriptConditionResult result)
	{
		// Controller setup is offered off mobile, in the editor, or on mobile with a joystick
		// attached.
		if(Platform.mobile == false || Platform.editor || ControllerInput.HaveAttachedJoystick())
		{
			result.ret = true;
		}
		else
		{
			result.ret = false;
		}
	}
	
	public void Condition_CanShowControllerSetupButtonWithVibration(ShowWhenScriptConditionResult result)
	{
		if(Platform.mobile == false || Platform.editor || ControllerInput.HaveAttachedJoystick())
		{
			// Among those cases this one also needs a joystick that supports vibration, and the
			// next method needs the opposite, so at most one of the pair reports true.
			if(ControllerInput.HaveAttachedJoystickSupportingVibration())
			{
				result.ret = true;
			}
			else
			{
				result.ret = false;
			}
		}
		else
		{
			result.ret = false;
		}
	}
	
	public void Condition_CanShowControllerSetupButtonWithoutVibration(ShowWhenScriptConditionResult result)
	{
		if(Platform.mobile == false || Platform.editor || ControllerInput.HaveAttachedJoystick())
		{
			if(ControllerInput.HaveAttachedJoystickSupportingVibration() == false)
			{
				result.ret = true;
			}
			else
			{
				result.ret = false;
			}
		}
		else
		{
			result.ret = false;
		}
	}

	public void Condition_CanNotShowControllerSetupButton(ShowWhenScriptConditionResult result)
	{
		Condition_CanShowControllerSetupButton(result);
		// Reports the exact inverse of Condition_CanShowControllerSetupButton.
		result.ret = !result.ret;
	}

	public void Condition_CanShowControlsHelpersCheckbox(ShowWhenScriptConditionResult result)
	{
		if(Platform.mobile == false || Platform.editor || ControllerInput.HaveAttachedJoystick())
		{
			result.ret = true;
		}
		else
		{
			result.ret = false;
		}
	}
	
	public void Condition_CanShowVibrationCheckbox(ShowWhenScriptConditionResult result)
	{
		if(ControllerInput.HaveAttachedJoystickSupportingVibration())
		{
			result.ret = true;
		}
		else
		{
			result.ret = false;
		}
	}
	
	public void Condition_CanNotShowVibrationCheckbox(ShowWhenScriptConditionResult result)
	{
		Condition_CanShowVibrationCheckbox(result);
		result.ret = !result.ret;
	}

	private void OnClickTestKillAllEnemies()
	{
		TestingHelper.KillEnemies(true, true, true);
	}

	private void OnClickTestKillTaskEnemies()
	{
		TestingHelper.KillEnemies(true, false, true);
	}

	private void OnSwitchTestImmortal(bool on)
	{
		if(TestingHelper.instance != null)
		{
			// Reads the checkbox state rather than the on argument; the other test switches below
			// do the same.
			TestingHelper.instance.immortal = testCheckboxImmortal.isChecked;
		}
	}

	private void OnSwitchTestFPS(bool on)
	{
		if(TestingHelper.instance != null)
		{
			TestingHelper.instance.showFPS = testCheckboxFPS.isChecked;
		}
	}

	private void OnSwitchTestColorSetup(bool on)
	{
		if(TestingHelper.instance != null)
		{
			TestingHelper.instance.dontUseColorSetup = testCheckboxDisableColorSetup.isChecked;
		}
	}

	private void OnSwitchTestForceNightMission(bool on)
	{
		if(TestingHelper.instance != null)
		{
			TestingHelper.instance.forceNightMission = testCheckboxForceNightMission.isChecked;
		}
	}

	private void OnClickTestSetMissionNum()
	{
		int val;
		// Input that does not parse as an integer is ignored; the finished-missions button below
		// reads the same input field.
		if(TestingHelper.instance && testInputSetMissionNum != null && int.TryParse(testInputSetMissionNum.text, out val))
		{
			TestingHelper.instance.forceMission = val;
		}
	}

	private void OnClickTestSetFinishedMissions()
	{
		int val;
		if(TestingHelper.instance && testInputSetMissionNum != null && int.TryParse(testInputSetMissionNum.text, out val))
		{
			Player.finishedMissions = val;
		}
	}

	private void OnClickRestorePurchases()
	{
		if(IAPManager.Instance())
		{
			IAPManager.Instance().OnManualRestore();
			if(restorePurchasesButton)
			{
				restorePurchasesButton.SetActive(false);
			}
		}
	}

	private void FillResolutions()
	{
		// Without the resolution label nothing is built, quality controls included; on desktop an
		// empty Screen.resolutions list also returns early.
		if(resolutionValue == null) return;
		if(!Platform.winStore)
		{
			if(Screen.resolutions == null || Screen.resolutions.Length == 0) return;
			// Fields at -1 take the live Screen state; other values are pending choices made by
			// the prev/next handlers.
			if(currentFullScreen < 0)
			{
				currentFullScreen = Screen.fullScreen ? 1 : 0;
			}
			checkboxFullScreen.isChecked = currentFullScreen == 1;
			if(currentResolutionWidth < 0)
			{
				currentResolutionWidth = Screen.width;
				currentResolutionHeight = Screen.height;
			}
			currentResolutionIndex = -1;
			currentResolutions.Clear();
			// The last entry of Screen.resolutions is treated as the largest size and limits the
			// windowed choices.
			int maxW = Screen.resolutions[Screen.resolutions.Length-1].width;
			int maxH = Screen.resolutions[Screen.resolutions.Length-1].height;
			for(int i = 0; i < Screen.resolutions.Length; i++)
			{
				// Consecutive entries with equal width and height, such as one size at several
				// refresh rates, are listed once.
				if(i > 0 && Screen.resolutions[i].width == Screen.resolutions[i-1].width && Screen.resolutions[i].height == Screen.resolutions[i-1].height)
				{
					//skip
				}
				else if(currentFullScreen == 1 || (Screen.resolutions[i].width < maxW && Screen.resolutions[i].height < maxH))
				{
					// Full screen keeps every size, while windowed keeps only sizes below the
					// maximum in both dimensions. Example: with 1280x720, 1600x900 and 1920x1080,
					// windowed mode lists only the first two.
					currentResolutions.Add(Screen.resolutions[i]);
					if(Screen.resolutions[i].width == currentResolutionWidth && Screen.resolutions[i].height == currentResolutionHeight)
					{
						currentResolutionIndex = currentResolutions.Count - 1;
					}
				}
			}
			// If the pending size is not in the list, the largest kept entry is selected and its
			// size adopted; with an empty list the index stays -1 and both arrows show as off.
			if(currentResolutionIndex < 0 && currentResolutions.Count > 0)
			{
				currentResolutionIndex = currentResolutions.Count - 1;
				currentResolutionWidth = currentResolutions[currentResolutionIndex].width;
				currentResolutionHeight = currentResolutions[currentResolutionIndex].height;
			}

			resolutionValue.text = currentResolutionWidth + " x " + currentResolutionHeight;
			resolutionValue.gameObject.SendMessage("TextChanged");
			// Each arrow has an active object and an off object, and exactly one of them is shown
			// per direction.
			resolutionPrev.SetActive(currentResolutionIndex > 0);
			resolutionPrev_off.SetActive(currentResolutionIndex <= 0);
			resolutionNext.SetActive(currentResolutionIndex < currentResolutions.Count - 1);
			resolutionNext_off.SetActive(currentResolutionIndex >= currentResolutions.Count - 1);

			if(currentMonitorIndex < 0)
			{
				// PlayerPrefs.GetInt returns 0 when the key is missing, and an index outside the
				// connected displays also falls back to 0.
				currentMonitorIndex = PlayerPrefs.GetInt("UnitySelectMonitor");
			}
			if(currentMonitorIndex < 0 || currentMonitorIndex >= Display.displays.Length) currentMonitorIndex = 0;
			// The monitor is shown 1-based, so index 0 is displayed as 1.
			monitorValue.text = Trl.GetFormat("tSettingsMonitorNameFormat", (currentMonitorIndex + 1).ToString());
			monitorValue.gameObject.SendMessage("TextChanged");
			monitorPrev.SetActive(currentMonitorIndex > 0);
			monitorPrev_off.SetActive(currentMonitorIndex <= 0);
			monitorNext.SetActive(currentMonitorIndex < Display.displays.Length - 1);
			monitorNext_off.SetActive(currentMonitorIndex >= Display.displays.Length - 1);
		}
		else
		{
			// Windows Store builds hide every fullscreen, resolution and monitor control, leaving
			// only quality.
			checkboxFullScreen.gameObject.SetActive(false);
			resolutionLabel.SetActive(false);
			resolutionValue.gameObject.SetActive(false);
			resolutionPrev.SetActive(false);
			resolutionNext.SetActive(false);
			resolutionPrev_off.SetActive(false);
			resolutionNext_off.SetActive(false);
			monitorLabel.SetActive(false);
			monitorValue.gameObject.SetActive(false);
			monitorPrev.SetActive(false);
			monitorNext.SetActive(false);
			monitorPrev_off.SetActive(false);
			monitorNext_off.SetActive(false);
		}
		if(currentQualityIndex < 0)
		{
			currentQualityIndex = QualitySettings.GetQualityLevel();
		}
		if(currentQualityIndex < 0 || currentQualityIndex >= QualitySettings.names.Length) currentQualityIndex = 0;
		// The label is looked up by the quality level's name, not its index.
		qualityValue.text = Trl.Get("tSettingsQuality_" + QualitySettings.names[currentQualityIndex]);
		qualityValue.gameObject.SendMessage("TextChanged");
		qualityPrev.SetActive(currentQualityIndex > 0);
		qualityPrev_off.SetActive(currentQualityIndex <= 0);
		qualityNext.SetActive(currentQualityIndex < QualitySettings.names.Length - 1);
		qualityNext_off.SetActive(currentQualityIndex >= QualitySettings.names.Length - 1);


		buttonApplyResolution.SetActive(resolutionChanged);

        // In the editor the controls are still built but show placeholder text, and every change
        // handler returns early.
        if (Platform.editor)
        {
            resolutionValue.text = "NOT SUPPORTED";
            monitorValue.text = "IN";
            qualityValue.text = "EDITOR";
        }
	}

	private void OnSwitchFullscreen(bool on)
	{
        if (Platform.editor) return;
		// Flips between 0 and 1 regardless of the on argument, relying on FillResolutions having
		// set it; the list is rebuilt because the windowed filter depends on it.
		currentFullScreen = 1 - currentFullScreen;
		resolutionChanged = true;
		FillResolutions();
	}

	private void OnPrevResolution()
	{
		if(Platform.editor) return;
		if(currentResolutionIndex <= 0) return;
		// Steps through the filtered list; nothing is applied until OnApplyResolutionChanges.
		currentResolutionIndex--;
		currentResolutionWidth = currentResolutions[currentResolutionIndex].width;
		currentResolutionHeight = currentResolutions[currentResolutionIndex].height;
		resolutionChanged = true;
		FillResolutions();
	}

	private void OnNextResolution()
	{
		if(Platform.editor) return;
		if(currentResolutionIndex >= currentResolutions.Count - 1) return;
		currentResolutionIndex++;
		currentResolutionWidth = currentResolutions[currentResolutionIndex].width;
		currentResolutionHeight = currentResolutions[currentResolutionIndex].height;
		resolutionChanged = true;
		FillResolutions();
	}

	private void OnPrevMonitor()
	{
		if(Platform.editor) return;
		if(currentMonitorIndex <= 0) return;
		// Monitor changes are not applied live; they go through a confirmation box and a restart.
		SwitchMonitor(currentMonitorIndex - 1);
	}

	private void OnNextMonitor()
	{
		if(Platform.editor) return;
		if(currentMonitorIndex >= Display.displays.Length - 1) return;
		SwitchMonitor(currentMonitorIndex + 1);
	}
	
	/// <summary>
	/// Monitor index waiting for the user's answer in MonitorRestartMessageResult, or -1 when
	/// nothing is pending.
	/// </summary>
	private int restartNewMonitorIndex = -1;
	private void SwitchMonitor(int newIndex)
	{
		restartNewMonitorIndex = newIndex;
		string str = Trl.Get("tSettingsRestartMonitorChange");
		MainMenu.ShowMessageBox(str, MonitorRestartMessageResult);
	}
	
	private void MonitorRestartMessageResult(bool ret)
	{
		// A declined box, or an index that is no longer valid because the displays changed, clears
		// the pending index and leaves everything as it was.
		if(ret == false || restartNewMonitorIndex < 0 || restartNewMonitorIndex >= Display.displays.Length)
		{
			restartNewMonitorIndex = -1;
			return;
		}
		currentMonitorIndex = restartNewMonitorIndex;
		restartNewMonitorIndex = -1;
		// Full screen needs a size no larger than the new monitor, windowed a strictly smaller
		// one; otherwise it switches to full screen at the monitor's native size. Example:
		// windowed 1920x1080 moved to a 1920x1080 monitor becomes full screen 1920x1080.
		if((currentFullScreen > 0 && (currentResolutionWidth > Display.displays[currentMonitorIndex].systemWidth || currentResolutionHeight > Display.displays[currentMonitorIndex].systemHeight)) ||
			(currentFullScreen <= 0 && (currentResolutionWidth >= Display.displays[currentMonitorIndex].systemWidth || currentResolutionHeight >= Display.displays[currentMonitorIndex].systemHeight)))
		{
			currentFullScreen = 1;
			currentResolutionWidth = Display.displays[currentMonitorIndex].systemWidth;
			currentResolutionHeight = Display.displays[currentMonitorIndex].systemHeight;
		}
		
		// The choices are saved and the application quits, so the saved prefs carry them to the
		// next launch, with OpenSettingsOnStart set to 1.
		SaveResolutionToPrefs();
		PlayerPrefs.SetInt("OpenSettingsOnStart", 1);
		PlayerPrefs.Save();
		Application.Quit();
	}

	private void OnPrevQuality()
	{
		if(Platform.editor) return;
		if(currentQualityIndex <= 0) return;
		currentQualityIndex--;
		// On Windows Store builds the level is saved and applied at once; elsewhere it only marks
		// a pending change for Apply.
		if(Platform.winStore)
		{
			SaveResolutionToPrefs();
		}
		else
		{
			resolutionChanged = true;
		}
		FillResolutions();
	}

	private void OnNextQuality()
	{
		if(Platform.editor) return;
		if(currentQualityIndex >= QualitySettings.names.Length - 1) return;
		currentQualityIndex++;
		if(Platform.winStore)
		{
			SaveResolutionToPrefs();
		}
		else
		{
			resolutionChanged = true;
		}
		FillResolutions();
	}

	private void OnApplyResolutionChanges()
	{
		if(Platform.editor) return;
		if(resolutionChanged == false) return;
		StartCoroutine(ChangeResolution());
	}

	private void SaveResolutionToPrefs()
	{
		if(!Platform.winStore)
		{
			// Desktop builds write the fullscreen mode (1 for full screen, 3 for windowed), the
			// size and the monitor; quality is written and applied on every platform.
			PlayerPrefs.SetInt("Screenmanager Fullscreen mode", currentFullScreen > 0 ? 1 : 3);
			PlayerPrefs.SetInt("Screenmanager Resolution Width", currentResolutionWidth);
			PlayerPrefs.SetInt("Screenmanager Resolution Height", currentResolutionHeight);
			PlayerPrefs.SetInt("UnitySelectMonitor", currentMonitorIndex);
		}
		PlayerPrefs.SetInt("UnityGraphicsQuality", currentQualityIndex);
		QualitySettings.SetQualityLevel(currentQualityIndex);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Filtered resolution list built by FillResolutions; currentResolutionIndex points into it.
	/// </summary>
	private System.Collections.Generic.List<Resolution> currentResolutions = new System.Collections.Generic.List<Resolution>();
	/// <summary>
	/// Pending display choices; -1 means not read yet and makes FillResolutions load the live
	/// value.
	/// </summary>
	private int currentFullScreen = -1;
	private int currentResolutionIndex = -1;
	private int currentResolutionWidth = -1;
	private int currentResolutionHeight = -1;
	private int currentMonitorIndex = -1;
	private int currentQualityIndex = -1;
	private System.Collections.IEnumerator ChangeResolution()
	{
		SaveResolutionToPrefs();

		// Applies size and fullscreen together; SaveResolutionToPrefs has already applied the
		// quality level.
		Screen.SetResolution(currentResolutionWidth, currentResolutionHeight, currentFullScreen > 0);

		// After these frames the pending values are dropped and the controls are rebuilt from what
		// Screen now reports, which also hides the Apply button.
		yield return null;
		yield return null;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		currentFullScreen = -1;
		currentResolutionIndex = -1;
		currentResolutionWidth = -1;
		currentResolutionHeight = -1;
		currentMonitorIndex = -1;
		currentQualityIndex = -1;
		resolutionChanged = false;
		FillResolutions();
	}
}
