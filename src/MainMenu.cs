/*
 * Drives the main menu scene. Start decides whether the T-shirt promotion objects show, builds the
 * language buttons, fills the version texts and picks the first screen. Update waits for the
 * config download before showing an update notice, and switches to a new-language screen when one
 * is reported. The start, exit and cloud handlers run coroutines that share the loading flag, so
 * only one scene change or quit can begin. The static instance lets ShowMessageBox reuse the
 * message box window. The Yes/No handlers serve a pending callback first and otherwise drive the
 * two-step delete-save confirmation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

	public GameObject	mainScreen;
	public GameObject	settingsScreen;
	public GameObject	communityScreen;
	public GameObject	testBuildText;
	public TextMesh[]	versionTexts;
	public TextMesh[]	versionUnderscores;
	public TextMesh	versionInfo;

	public GameObject	newLanguageChangeScreen;
	public TextMesh	newLanguageChangeText;
	public GameObject	langButtonArea;
	public GameObject	langButtonPrefab;
	public GameObject	langButtonBack;

	public TextMesh	specialVersionInfo;

	public TextMesh	updateAvailableInfo;

	public GameObject	creditsAnchor;
	public GameObject	creditsScroller;
	public GameObject	creditsAnchorTop;
	public GameObject	creditsAnchorMid;
	public TextMesh	creditsText;
	public GameObject	creditsBkg;

	public GameObject[]	showTShirtObjects;
	public bool			showTShirtObjectAlwaysOnSteam;
	public GameObject[]	hideTShirtObjects;

	public GameObject	messageBoxWindow;
	public TextMesh	messageBoxText;

	/// <summary>
	/// Starts at -1, meaning not decided yet. It is static, so the decision made in the first Start
	/// carries over when this scene is loaded again in the same run.
	/// </summary>
	static int showTShirts = -1;

	/// <summary>
	/// Set once a scene load or quit begins and never cleared here, so later start, exit or cloud
	/// requests are ignored.
	/// </summary>
	bool	loading;
	/// <summary>
	/// Set in Start only when updateAvailableInfo exists, so Update never touches a missing notice;
	/// it is cleared after the first successful config connection, making the check one-shot.
	/// </summary>
	bool	checkUpdateAvailableInfo;
	/// <summary>
	/// The first credits call builds the text and resizes the background; later calls only reset
	/// the scroll.
	/// </summary>
	bool	creditsUpdated;
	/// <summary>
	/// 0 when no delete confirmation is pending, 1 after the first warning and 2 after the second;
	/// read by OnMessageBoxYes.
	/// </summary>
	int	deleteSaveStep;
	/// <summary>
	/// Set by ShowMessageBox; while non-null it takes priority over the delete-save flow in both
	/// Yes and No.
	/// </summary>
	System.Action<bool>	messageBoxCallback;

	/// <summary>
	/// Holds the first MainMenu to wake; only that same object clears it in OnDestroy.
	/// </summary>
	static MainMenu instance;

	/// <summary>
	/// Row n holds n+1 slots: n language buttons plus one for the back button. Values are in units
	/// of a third of the button area's half-size, so ±3 reaches the edge. Rows run 0 to 17, so at
	/// most 17 languages fit.
	/// </summary>
	public Vector2[][]	langPositions =
		new Vector2[][] {
			new Vector2[] {
				new Vector2(0f, 2f),
			},
			new Vector2[] {
				new Vector2(0f, 2f),
				new Vector2(0f, 0.65f),
			},
			new Vector2[] {
				new Vector2( 0f,   2f),
				new Vector2( 0f,   0.75f),
				new Vector2( 0f,  -0.6f),
			},
			new Vector2[] {
				new Vector2( 0f,   2f),
				new Vector2( 0f,   0.75f),
				new Vector2( 0f,  -0.5f),
				new Vector2( 0f,  -1.85f),
			},
			new Vector2[] {
				new Vector2(-1.1f,  2f),
				new Vector2( 1.1f,  2f),
				new Vector2(-1.1f,  0.75f),
				new Vector2( 1.1f,  0.75f),
				new Vector2( 0f,   -0.6f),
			},
			new Vector2[] {
				new Vector2(-1.1f,  2f),
				new Vector2( 1.1f,  2f),
				new Vector2(-1.1f,  0.75f),
				new Vector2( 1.1f,  0.75f),
				new Vector2( 0f,  -0.5f),
				new Vector2( 0f,  -1.85f),
			},
			new Vector2[] {
				new Vector2(-1.1f,  2f),
				new Vector2( 1.1f,  2f),
				new Vector2(-1.1f,  0.75f),
				new Vector2( 1.1f,  0.75f),
				new Vector2(-1.1f, -0.5f),
				new Vector2( 1.1f, -0.5f),
				new Vector2( 0f, -1.85f),
			},
			new Vector2[] {
				new Vector2(-2.1f,  2f),
				new Vector2( 0f,    2f),
				new Vector2( 2.1f,  2f),
				new Vector2(-2.1f,  0.75f),
				new Vector2( 0f,    0.75f),
				new Vector2( 2.1f,  0.75f),
				new Vector2( 0f,  -0.5f),
				new Vector2( 0f,  -1.85f),
			},
			new Vector2[] {
				new Vector2(-2.1f,  2f),
				new Vector2( 0f,    2f),
				new Vector2( 2.1f,  2f),
				new Vector2(-2.1f,  0.75f),
				new Vector2( 0f,    0.75f),
				new Vector2( 2.1f,  0.75f),
				new Vector2(-1.1f, -0.5f),
				new Vector2( 1.1f, -0.5f),
				new Vector2( 0f, -1.85f),
			},
			new Vector2[] {
				new Vector2(-2.1f,  2f),
				new Vector2( 0f,    2f),
				new Vector2( 2.1f,  2f),
				new Vector2(-2.1f,  0.75f),
				new Vector2( 0f,    0.75f),
				new Vector2( 2.1f,  0.75f),
				new Vector2(-2.1f, -0.5f),
				new Vector2( 0f,   -0.5f),
				new Vector2( 2.1f, -0.5f),
				new Vector2( 0f, -1.85f),
			},
			new Vector2[] {
				new Vector2(-2.1f,  2.5f),
				new Vector2( 0f,    2.5f),
				new Vector2( 2.1f,  2.5f),
				new Vector2(-2.1f,  1.25f),
				new Vector2( 0f,    1.25f),
				new Vector2( 2.1f,  1.25f),
				new Vector2(-2.1f,  0f),
				new Vector2( 0f,    0f),
				new Vector2( 2.1f,  0f),
				new Vector2( 0f, -1.25f),
				new Vector2( 0f, -2.6f),
			},
			new Vector2[] {
				new Vector2(-2.1f,  2.5f),
				new Vector2( 0f,    2.5f),
				new Vector2( 2.1f,  2.5f),
				new Vector2(-2.1f,  1.25f),
				new Vector2( 0f,    1.25f),
				new Vector2( 2.1f,  1.25f),
				new Vector2(-2.1f,  0f),
				new Vector2( 0f,    0f),
				new Vector2( 2.1f,  0f),
				new Vector2(-1.1f, -1.25f),
				new Vector2( 1.1f, -1.25f),
				new Vector2( 0f, -2.6f),
			},
			new Vector2[] {
				new Vector2(-2.1f,  2.5f),
				new Vector2( 0f,    2.5f),
				new Vector2( 2.1f,  2.5f),
				new Vector2(-2.1f,  1.25f),
				new Vector2( 0f,    1.25f),
				new Vector2( 2.1f,  1.25f),
				new Vector2(-2.1f,  0f),
				new Vector2( 0f,    0f),
				new Vector2( 2.1f,  0f),
				new Vector2(-2.1f, -1.25f),
				new Vector2( 0f,   -1.25f),
				new Vector2( 2.1f, -1.25f),
				new Vector2( 0f, -2.6f),
			},
			new Vector2[] {
				new Vector2(-2.1f,  2.5f),
				new Vector2( 0f,    2.5f),
				new Vector2( 2.1f,  2.5f),
				new Vector2(-2.1f,  1.25f),
				new Vector2( 0f,    1.25f),
				new Vector2( 2.1f,  1.25f),
				new Vector2(-2.1f,  0f),
				new Vector2( 0f,    0f),
				new Vector2( 2.1f,  0f),
				new Vector2(-2.1f, -1.25f),
				new Vector2( 0f,   -1.25f),
				new Vector2( 2.1f, -1.25f),
				new Vector2( 0f,   -2.5f),
				new Vector2( 0f,   -3.85f),
			},
			new Vector2[] {
				new Vector2(-2.1f,  2.5f),
				new Vector2( 0f,    2.5f),
				new Vector2( 2.1f,  2.5f),
				new Vector2(-2.1f,  1.25f),
				new Vector2( 0f,    1.25f),
				new Vector2( 2.1f,  1.25f),
				new Vector2(-2.1f,  0f),
				new Vector2( 0f,    0f),
				new Vector2( 2.1f,  0f),
				new Vector2(-2.1f, -1.25f),
				new Vector2( 0f,   -1.25f),
				new Vector2( 2.1f, -1.25f),
				new Vector2(-1.1f, -2.5f),
				new Vector2( 1.1f, -2.5f),
				new Vector2( 0f,   -3.85f),
			},
			new Vector2[] {
				new Vector2(-2.1f,  2.5f),
				new Vector2( 0f,    2.5f),
				new Vector2( 2.1f,  2.5f),
				new Vector2(-2.1f,  1.25f),
				new Vector2( 0f,    1.25f),
				new Vector2( 2.1f,  1.25f),
				new Vector2(-2.1f,  0f),
				new Vector2( 0f,    0f),
				new Vector2( 2.1f,  0f),
				new Vector2(-2.1f, -1.25f),
				new Vector2( 0f,   -1.25f),
				new Vector2( 2.1f, -1.25f),
				new Vector2(-2.1f, -2.5f),
				new Vector2(0f,    -2.5f),
				new Vector2(2.1f,  -2.5f),
				new Vector2( 0f,   -3.85f),
			},
			new Vector2[] {
				new Vector2(-2.1f,  2.5f),
				new Vector2( 0f,    2.5f),
				new Vector2( 2.1f,  2.5f),
				new Vector2(-2.1f,  1.25f),
				new Vector2( 0f,    1.25f),
				new Vector2( 2.1f,  1.25f),
				new Vector2(-2.1f,  0f),
				new Vector2( 0f,    0f),
				new Vector2( 2.1f,  0f),
				new Vector2(-2.1f, -1.25f),
				new Vector2( 0f,   -1.25f),
				new Vector2( 2.1f, -1.25f),
				new Vector2(-2.1f, -2.5f),
				new Vector2(0f,    -2.5f),
				new Vector2(2.1f,  -2.5f),
				new Vector2(-2.1f, -3.75f),
				new Vector2(2.1f,  -3.75f),
			},
			new Vector2[] {
				new Vector2(-2.1f,  2.5f),
				new Vector2( 0f,    2.5f),
				new Vector2( 2.1f,  2.5f),
				new Vector2(-2.1f,  1.25f),
				new Vector2( 0f,    1.25f),
				new Vector2( 2.1f,  1.25f),
				new Vector2(-2.1f,  0f),
				new Vector2( 0f,    0f),
				new Vector2( 2.1f,  0f),
				new Vector2(-2.1f, -1.25f),
				new Vector2( 0f,   -1.25f),
				new Vector2( 2.1f, -1.25f),
				new Vector2(-2.1f, -2.5f),
				new Vector2(0f,    -2.5f),
				new Vector2(2.1f,  -2.5f),
				new Vector2(-2.1f, -3.75f),
				new Vector2(0f,    -3.75f),
				new Vector2(2.1f,  -3.75f),
			},
		};

	void Awake() {
		if(instance == null) {
			instance = this;
		}
	}
	void OnDestroy() {
		if(instance == this) {
			instance = null;
		}
	}

	// Use this for initialization
	void Start () {
		// Reads the stored toggle and writes its opposite, so the promotion alternates between
		// runs: stored 0 gives 0 now and stores 1, so the next run shows it. It is forced on when
		// there is nothing to hide and forced off without a TShirtLink value. With no show objects
		// it stays -1 and counts as hidden.
		if(showTShirts < 0 && showTShirtObjects != null && showTShirtObjects.Length > 0) {
            showTShirts = PlayerPrefs.GetInt("ShowTShirts");
            PlayerPrefs.SetInt("ShowTShirts", showTShirts > 0 ? 0 : 1);

            if (hideTShirtObjects == null || hideTShirtObjects.Length == 0)
                showTShirts = 1;

            if (!GameConfig.HaveConfigValue("TShirtLink"))
                showTShirts = 0;
		}
		if(showTShirtObjects != null) {
			for(int i = 0; i < showTShirtObjects.Length; i++) {
				// Each show object is active only when showTShirts is positive and then gets the
				// link through SetUrl.
				showTShirtObjects[i].SetActive(showTShirts > 0);
				if(showTShirts > 0) {
					showTShirtObjects[i].SendMessage("SetUrl", GameConfig.GetConfigValue("TShirtLink"), SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		// Hide objects are only switched off, never switched back on here.
		if(showTShirts > 0 && hideTShirtObjects != null) {
			for(int i = 0; i < hideTShirtObjects.Length; i++) {
				hideTShirtObjects[i].SetActive(false);
			}
		}

		// FillLanguagesScreen destroys the button area and prefab, so it must run only once per
		// scene.
		FillLanguagesScreen();

		if(specialVersionInfo && Platform.testVersionWithoutSaves) {
			specialVersionInfo.text = "INTERNAL TESTING VERSION";
		}

		// The notice stays hidden until Update confirms a newer version and a store link.
		if(updateAvailableInfo) {
			updateAvailableInfo.gameObject.SetActive(false);
			checkUpdateAvailableInfo = true;
		}

		if (testBuildText != null)
			testBuildText.SetActive(false);

		// versionUnderscores is indexed in step with versionTexts, so it needs at least as many
		// entries.
		for (int i = 0; i < versionTexts.Length; i++)
		{
			TextMesh versionName = versionTexts[i];
			TextMesh versionUnderscore = versionUnderscores[i];
			if(versionName == null)
				continue;

			versionName.text = Trl.Get("tVerPrefix") + " " + GameConfig.GetApplicationVersion();
			versionName.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);

			if(versionUnderscore && versionUnderscore.gameObject.activeSelf)
			{
				versionUnderscore.text = "_";
				// Grows the underscore one character at a time until it is as wide as the version
				// text. The limit stops at 16 underscores even if the text is wider.
				int limit = 0;
				while(versionUnderscore.GetComponent<Renderer>().bounds.size.x < versionName.GetComponent<Renderer>().bounds.size.x && limit < 15)
				{
					versionUnderscore.text += "_";
					limit++;
				}
			}
		}

		if(versionInfo) {
			string text;
			// A per-version translation is used when its key exists; otherwise a plain version
			// line is shown.
			if(Trl.Has("tVersionInfo" + GameConfig.GetApplicationVersion())) {
				text = Trl.Get("tVersionInfo" + GameConfig.GetApplicationVersion());
			} else {
				text = "Ver. " + GameConfig.GetApplicationVersion();
			}
			// Normalises CRLF to LF and splits on the newline character.
			string[] lines = text.Replace("\r\n", "\n").Split("\n"[0]);
			text = string.Empty;
			for(int i = 0; i < lines.Length; i++) {
				// Line prefixes filter and are stripped. <net> lines always show. <kbd> lines show
				// only with a keyboard, and <android> lines only on Android. Skipped lines leave
				// no blank line because separators are added only between kept lines.
				if(lines[i].StartsWith("<net>")) { //net line
					lines[i] = lines[i].Substring(5);
				} else if(lines[i].StartsWith("<kbd>")) { //has kbd or gamepad
					if(!Platform.keyboardAvailable) {
						continue;
					}
					lines[i] = lines[i].Substring(5);
				} else if(lines[i].StartsWith("<android>")) { //android line
					if(!Platform.android) {
						continue;
					}
					lines[i] = lines[i].Substring(9);
				}
				if(text.Length > 0) {
					text += "\n";
				}
				text += lines[i];
			}
			versionInfo.text = text;
		}

		// The one-shot flag is deleted and saved before use, so settings open on start only once.
		if (PlayerPrefs.GetInt("OpenSettingsOnStart") > 0)
		{
			PlayerPrefs.DeleteKey("OpenSettingsOnStart");
			PlayerPrefs.Save();
			mainScreen.SetActive(false);
			settingsScreen.SetActive(true);
		}
		else
		{ // Show community screen on first entry with 10, 20 or 30 missions done across all nations
			// The stored milestone prevents a repeat. With 20 missions done and 10 stored, the
			// screen opens and 20 is stored; on the next entry 20 matches and nothing opens.
			int[] missionsDoneMilestones = new int[] { 10, 20, 30 };
			foreach (int doneMilestone in missionsDoneMilestones)
			{
				if (PlayerPrefs.GetInt("ShowCommunityScreen") != doneMilestone && Player.GetFinishedMessionsInAllNations () == doneMilestone)
				{
					PlayerPrefs.SetInt("ShowCommunityScreen", doneMilestone);
					PlayerPrefs.Save();
					mainScreen.SetActive(false);
					communityScreen.SetActive(true);
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Runs once the config download has connected. The update link is chosen by store
		// platform; other platforms leave url empty, so the notice stays hidden.
		if(checkUpdateAvailableInfo && GameConfig.IsCurrentConfigDownloadConnectionSucceeded()) {
			checkUpdateAvailableInfo = false;

			if(GameConfig.GetNewerApplicationVersionAvailable().Length > 0) {
				string url = string.Empty;
				if(Platform.amazonAppstore) {
					url = GameConfig.GetConfigValue("UpdatesLink_AmazonAppstore");
				} else if(Platform.amazonUnderground) {
					url = GameConfig.GetConfigValue("UpdatesLink_AmazonUnderground");
				} else if(Platform.google) {
					url = GameConfig.GetConfigValue("UpdatesLink_Google");
				}

				if(url.Length > 0) {
					updateAvailableInfo.text = Trl.GetFormat("tAppUpdateAvailableInfo", GameConfig.GetNewerApplicationVersionAvailable());
					updateAvailableInfo.gameObject.SetActive(true);
					updateAvailableInfo.gameObject.SendMessage("SetUrl", url);
				}
			}
		}

		//show new language Setting screen
		if(mainScreen.activeSelf) {
			// Checked every frame while the main screen is active; hiding the main screen stops it
			// firing again until that screen returns.
			if(GameConfig.HaveNewLanguageInfo()) {
				newLanguageChangeText.text = GameConfig.GetNewLanguageInfoMessage();
				mainScreen.SetActive(false);
				newLanguageChangeScreen.SetActive(true);
			}
		}
	}

	void OnStartGame() {
		// Ignored while a background cloud login is running or a load has already started.
		if(CloudSave_Controller.Instance.IsLoggingIn()) {
			//has background login process running
			return;
		}
		if (loading) {
			return;
		}
		StartCoroutine(OnStartGameYielded());
	}

	IEnumerator OnStartGameYielded() {
		if (loading) {
			yield break;
		}
		// loading is set before the one-frame wait, so a second request in that frame finds it set
		// and starts no second load.
		loading = true;
		yield return null;
		SceneManager.LoadScene("ChooseNation");
	}

	void OnExit() {
		if (loading) {
			return;
		}
		StartCoroutine( OnExitYielded() );
	}
	IEnumerator OnExitYielded() {
		if (loading) {
			yield break;
		}
		// Settings are saved, then the quit waits just under the 1-second fade.
		loading = true;
		MUI_data.Save();
		Fade.Out(1f);
		yield return new WaitForSeconds(0.99f);
		Application.Quit();
	}

	void OnCloud() {
		StartCoroutine( OnCloudYielded() );
	}
	/// <summary>
	/// OnCloud has no guards of its own; all checks happen here. Versions without saves never open
	/// the cloud save scene.
	/// </summary>
	IEnumerator OnCloudYielded() {
		if (Platform.testVersionWithoutSaves) {
			yield break;
		}
		if(CloudSave_Controller.Instance.IsLoggingIn()) {
			//has background login process running
			yield break;
		}
		if (loading) {
			yield break;
		}
		loading = true;
		Fade.Out(0.35f);
		yield return new WaitForSeconds(0.3f);
		SceneManager.LoadScene(CloudSave_Config.cloudSaveSceneName);
	}

	void SaveSettings() {
		MUI_data.Save();
	}

	/// <summary>
	/// Reads the placeholder area's bounds before destroying it, places one clone of the prefab per
	/// language, puts the back button in the next slot and then destroys the prefab. More languages
	/// than table rows are logged and cut to 17.
	/// </summary>
	void FillLanguagesScreen() {
		int i;
		Bounds bounds = langButtonArea.GetComponent<Renderer>().bounds;
		Destroy(langButtonArea);

		LocalizationInfo[] langs = GameConfig.GetLocalizationsInfo();
		int langCount = langs.Length;

		if(langCount >= langPositions.Length) {
			Debug.LogError("MainMenu - not enough langPositions");
			langCount = langPositions.Length - 1;
		}

		Vector2[] positions = langPositions[langCount];
		// A wrong row length is only logged; layout carries on with that row.
		if(positions.Length != (langCount + 1)) {
			Debug.LogError("MainMenu - langPositions - invalid number of items on index=" + langCount);
		}
		for(i = 0; i < langCount; i++) {
			GameObject obj = Instantiate(langButtonPrefab, langButtonPrefab.transform.position, langButtonPrefab.transform.rotation);
			// Each button carries its language code as its parameter and is named after it.
			obj.GetComponent("MUI_click_CallFunction_String").SendMessage("SetParam", langs[i].languageCode);
			obj.name = langs[i].languageCode;
			obj.transform.parent = langButtonPrefab.transform.parent;
			Vector3 pos = obj.transform.position;
			// Maps table units into the area: with area centre x 0 and half-width 6, a slot at
			// -2.1 lands at 0 + -2.1 * 2 = -4.2.
			pos.x = bounds.center.x + positions[i].x * (bounds.extents.x / 3f);
			pos.y = bounds.center.y + positions[i].y * (bounds.extents.y / 3f);
			obj.transform.position = pos;
			// The label is the first child; if the label has its own child text, that copy is set
			// too and told the text changed.
			TextMesh t = obj.transform.GetChild(0).GetComponent<TextMesh>();
			t.text = langs[i].name;
			if(t.transform.childCount > 0) {
				t = t.transform.GetChild(0).GetComponent<TextMesh>();
				if(t != null) {
					t.text = langs[i].name;
					t.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		if(langButtonBack != null) {
			Vector3 pos = langButtonBack.transform.position;
			// After the loop, i equals langCount, so the back button takes the extra final slot.
			pos.x = bounds.center.x + positions[i].x * (bounds.extents.x / 3f);
			pos.y = bounds.center.y + positions[i].y * (bounds.extents.y / 3f);
			langButtonBack.transform.position = pos;
		}

		Destroy(langButtonPrefab);
	}

	void SetLanguage(string lan) {
		Trl.SetLanguage(lan);
		// FindObjectsOfTypeAll also returns inactive objects, so texts on hidden screens are
		// retranslated as well.
		UnityEngine.Object[] translators = Resources.FindObjectsOfTypeAll(typeof(Translate));
		Debug.Log("Set Language " + lan + "  tran len: " + translators.Length);
		foreach(Translate tran in translators) {
			tran.TranslateText();
			MUI_CreateTextShadow ctx = tran.gameObject.GetComponent<MUI_CreateTextShadow>();
			if(ctx != null) {
				ctx.TextChanged();
			}
		}
		// After the texts, GameConfig and ControllerInput are told about the new language.
		if(GameConfig.instance) {
			GameConfig.instance.CheckUpdateChangedLanguage(lan);
		}
		ControllerInput.OnChangedLanguage();
	}

	void OnApplyNewLanguageChange() {
		if(GameConfig.instance) {
			GameConfig.instance.OnApplyNewLanguageChange();
		}
	}

	void UpdateCreditsText() {
		// The first call fills the credits and stretches the background by the text's growth;
		// later calls only reset the scroll.
		if(!creditsText || !creditsBkg) return;
		MUI_Scroll scroll = creditsScroller.GetComponent<MUI_Scroll>();
		if(creditsUpdated) {
			scroll.ResetScroll();
			return;
		}
		creditsUpdated = true;
		// Rescales the anchor before any size is measured, since the stretch below divides by its
		// scale.
		creditsAnchor.SendMessage("UpdateScale");

		float prevLen = creditsBkg.transform.localScale.y;
		float posY = creditsBkg.transform.localPosition.y;
		float prevSizeY = creditsText.GetComponent<Renderer>().bounds.size.y;
		creditsText.text = Trl.Get("tCredits");
		if(Trl.Has("tCredits2")) {
			creditsText.text += "\n\n\n" + Trl.Get("tCredits2");
		}
		creditsText.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
		Vector3 scale = creditsBkg.transform.localScale;
		// Growth in world units is divided by the anchor's y scale to get local scale. Max with 0
		// means shorter text never shrinks the background.
		scale.y = prevLen + Mathf.Max(creditsText.GetComponent<Renderer>().bounds.size.y - prevSizeY, 0f) / creditsAnchor.transform.localScale.y;
		creditsBkg.transform.localScale = scale;
		creditsBkg.SendMessage("Calculate", SendMessageOptions.DontRequireReceiver);

		Vector3 posLocal = creditsBkg.transform.localPosition;
		// Shifts the background down by half its growth so its top edge stays put: scale 10
		// growing to 14 moves it down 2.
		posLocal.y = posY - (creditsBkg.transform.localScale.y - prevLen) / 2f;
		creditsBkg.transform.localPosition = posLocal;
		scroll.AutoCalculateSize();
	}

	void OnDeleteSave() {
		StartCoroutine(ShowDeleteMessage(1));
	}

	/// <summary>
	/// Step 1 shows the first warning, with a separate text when in-app purchases are off. Step 2
	/// hides the box for one second before the final warning. deleteSaveStep changes only after the
	/// text is shown, so it reads 1 during the wait.
	/// </summary>
	IEnumerator ShowDeleteMessage(int step) {
		mainScreen.SetActive(false);

		if(step == 2) {
			messageBoxWindow.SetActive(false);
			yield return new WaitForSeconds(1f);
		}

		messageBoxWindow.SetActive(true);
		messageBoxText.text = Trl.Get(step == 1 ? (Platform.useIAP ? "tDeleteAllNationsSaveWarningInfo1" : "tDeleteAllNationsSaveWarningInfo1_noIAP") : "tDeleteAllNationsSaveWarningInfo2");
		messageBoxText.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
		deleteSaveStep = step;
	}

	void OnMessageBoxYes() {
		if(messageBoxCallback != null) {
			// The callback is cleared and the box hidden before the call, so the callback can open
			// a new box through ShowMessageBox without it being wiped.
			System.Action<bool> callback = messageBoxCallback;
			messageBoxCallback = null;
			messageBoxWindow.SetActive(false);
			callback(true);
			return;
		}

		// With no callback, Yes moves from the first warning to the second, and from the second
		// deletes all saves and returns to the main screen.
		if(deleteSaveStep == 1) {
			StartCoroutine(ShowDeleteMessage(2));
		} else if(deleteSaveStep == 2) {
			deleteSaveStep = 0;
			Player.DeleteAllSaves(true);

			messageBoxWindow.SetActive(false);
			mainScreen.SetActive(true);
		}
	}

	void OnMessageBoxNo() {
		if(messageBoxCallback != null) {
			System.Action<bool> callback = messageBoxCallback;
			messageBoxCallback = null;
			messageBoxWindow.SetActive(false);
			callback(false);
			return;
		}

		// deleteSaveStep is left unchanged, but OnDeleteSave always restarts at step 1.
		messageBoxWindow.SetActive(false);
		mainScreen.SetActive(true);
	}

	/// <summary>
	/// Returns false when no menu exists, so the caller knows nothing was shown. It overwrites any
	/// pending callback and leaves the main screen as it is.
	/// </summary>
	public static bool ShowMessageBox(string msg, System.Action<bool> resultCallback) {
		if(instance == null) {
			return false;
		}
		instance.messageBoxWindow.SetActive(true);
		instance.messageBoxText.text = msg;
		instance.messageBoxText.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
		instance.messageBoxCallback = resultCallback;
		return true;
	}
}

/// <summary>
/// Serializable with empty-string defaults, so unfilled fields read as empty rather than null; the
/// menu only uses languageCode and name.
/// </summary>
[Serializable]
public class LocalizationInfo {
	public string fileName = string.Empty;
	public string languageCode = string.Empty;
	public string version = string.Empty;
	public string name = string.Empty;
	public string changeLanguageQuestion = string.Empty;
}
