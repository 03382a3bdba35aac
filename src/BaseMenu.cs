/*
 * Runs the base screen. Awake maps tutorial steps to preferred buttons, records the nation, spawns
 * the location prefab and enters the overview. Overview and Hangar switch the colour palette, the
 * global hue and the camera target through BaseCamera.LookAtPlane. Static counters let several
 * callers hide the booster buttons or the utility buttons, or count open windows; the buttons come
 * back only when every caller has released them. Each frame, Update notices a joystick being
 * attached or removed, clears menu selectors when no window is open and turns controller actions
 * into Click messages. Stepping through the menu buttons with the controller clicks each newly
 * selected button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BaseMenu : MonoBehaviour
{
	public Transform[] basePos;
	public Transform outside;
	public MissionGenerator missionGenerator;
	public GameObject[] hideBoostersButtons;
	public GameObject[] hideUtilsButtons;
	public GameObject hangarCloseButton;
	public GameObject planesCloseButton;
	public GameObject menuButtonPlanes;
	public GameObject menuButtonHangar;
	public GameObject menuButtonBriefing;
	public GameObject buttonPremiumStorePromo;
	public GameObject menuButtonsSelector1;
	public GameObject menuButtonsSelector2;
	public MUI_click_ShowHideObjects allWIndowsHide;
	public ControllerSelectionWindow controllerWindowMenuButtons;
	public ControllerSelectionWindow controllerWindowInterior;
	public ControllerSelectionWindow controllerWindowHangar;
	public ControllerSelectable controllerButtonPrevWnd;
	public ControllerSelectable controllerButtonNextWnd;
	public ControllerSelectable controllerButtonSettings;
	public eTutorial[] preferredButtonsInTutorialKeys;
	public GameObject[] preferredButtonsInTutorialValues;
	/// <summary>
	/// Built from two parallel inspector arrays. A duplicate key makes Add throw, and the values
	/// array must be at least as long as the keys array.
	/// </summary>
	private Dictionary<eTutorial, GameObject> preferredButtonsInTutorial;
	public static Color selectorColorWithController = new Color(0, 0.78125f, 0, 1);
	public static BaseMenu instance;
	/// <summary>
	/// Static, so RestoreColorSet can tell which palette the current view needs without a reference
	/// to the menu.
	/// </summary>
	public static bool hangarView = false;
	private GameObject location;
	private int areaType;
	private int hideBoostersButtonsCounter;
	private int hideUtilsButtonsCounter;
	private int openedBaseWindowsCounter;
	private bool haveJoystickUI;
	/// <summary>
	/// The last stepping direction, reused by OpenNextTab so that a forcibly closed tab moves on
	/// the same way.
	/// </summary>
	private int lastButtonSelectionDirection = 1;
	/// <summary>
	/// Static, so once the store has been opened the promo button stays hidden when the base scene
	/// is loaded again.
	/// </summary>
	private static bool premiumStoreOpened = false;

	public void Awake()
	{
		this.preferredButtonsInTutorial = new Dictionary<eTutorial, GameObject>();
		for (int i = 0; i < this.preferredButtonsInTutorialKeys.Length; i++)
		{
			this.preferredButtonsInTutorial.Add(this.preferredButtonsInTutorialKeys[i], this.preferredButtonsInTutorialValues[i]);
		}
		BriefingGenerator.Init();
		BaseMenu.instance = this;
		Mission.on = false;
		this.menuButtonsSelector1.SetActive(false);
		this.menuButtonsSelector2.SetActive(false);
		PlayerPrefs.SetInt("LastBaseNation", Player.GetNation());
		this.areaType = (int)this.missionGenerator.GetBaseAreaType();
		this.location = UnityEngine.Object.Instantiate<GameObject>(BaseLocation.GetBaseLocationPrefab());
		this.Overview();
	}

	protected void UpdateControlsForAttachedJoystick()
	{
		this.controllerButtonPrevWnd.gameObject.SetActive(this.haveJoystickUI);
		this.controllerButtonNextWnd.gameObject.SetActive(this.haveJoystickUI);
		this.menuButtonsSelector1.GetComponent<Renderer>().material.color = ((!this.haveJoystickUI) ? Color.white : BaseMenu.selectorColorWithController);
		this.menuButtonsSelector2.GetComponent<Renderer>().material.color = ((!this.haveJoystickUI) ? Color.white : BaseMenu.selectorColorWithController);
		if (PlayerPlanes.instance)
		{
			// Relies on bombButtons being non-empty; the last bomb button gets the same selector
			// colour as the menu selectors.
			PlayerPlanes.instance.bombButtons[PlayerPlanes.instance.bombButtons.Length - 1].GetComponent<Renderer>().material.color = ((!this.haveJoystickUI) ? Color.white : BaseMenu.selectorColorWithController);
		}
	}

	public IEnumerator Start()
	{
		this.haveJoystickUI = ControllerInput.HaveUIInputFromJoystick();
		this.UpdateControlsForAttachedJoystick();
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		// The spawned location is parented under outside only after four frames have passed.
		this.location.transform.parent = this.outside;
		// Raises the finished mission count to at least 1.
		if (Player.finishedMissions < 1)
		{
			Player.finishedMissions = 1;
		}
		if (this.buttonPremiumStorePromo != null && !BaseMenu.premiumStoreOpened && IAPManager.Instance() != null && IAPManager.Instance().GetActiveIAPPromotion())
		{
			this.buttonPremiumStorePromo.SetActive(true);
		}
		yield break;
	}

	private void Update()
	{
		bool joystickUI = ControllerInput.HaveUIInputFromJoystick();
		if (joystickUI != this.haveJoystickUI)
		{
			this.haveJoystickUI = joystickUI;
			this.UpdateControlsForAttachedJoystick();
		}
		if (this.menuButtonsSelector1.activeSelf || this.menuButtonsSelector2.activeSelf || (this.controllerWindowMenuButtons && this.controllerWindowMenuButtons.GetSelectedObject() != null))
		{
			// Selectors and the controller selection are cleared only when none of the windows
			// listed in allWIndowsHide is active in the hierarchy.
			bool anyWindowOpen = false;
			for (int i = 0; i < this.allWIndowsHide.objectToHide.Length; i++)
			{
				if (this.allWIndowsHide.objectToHide[i].activeInHierarchy)
				{
					anyWindowOpen = true;
					break;
				}
			}
			if (!anyWindowOpen)
			{
				this.menuButtonsSelector1.SetActive(false);
				this.menuButtonsSelector2.SetActive(false);
				this.controllerWindowMenuButtons.SelectObject(null);
			}
		}
		if (this.haveJoystickUI && this.controllerWindowMenuButtons != null && !this.controllerWindowMenuButtons.IsFocusWindow() && !MessageBox.IsOpen())
		{
			if (this.controllerButtonPrevWnd.gameObject.activeInHierarchy && !this.controllerButtonPrevWnd.IsDisabledIfColliderVisible() && this.controllerButtonPrevWnd.action != eKeyAction.NONE && ControllerInput.GetUIActionDown(this.controllerButtonPrevWnd.action))
			{
				this.controllerButtonPrevWnd.gameObject.SendMessage("Click");
			}
			if (this.controllerButtonNextWnd.gameObject.activeInHierarchy && !this.controllerButtonNextWnd.IsDisabledIfColliderVisible() && this.controllerButtonNextWnd.action != eKeyAction.NONE && ControllerInput.GetUIActionDown(this.controllerButtonNextWnd.action))
			{
				this.controllerButtonNextWnd.gameObject.SendMessage("Click");
			}
			// Settings is selected and clicked only if it is not already the selection, so
			// pressing the action again while it is selected does nothing.
			if (this.controllerButtonSettings.gameObject.activeInHierarchy && !this.controllerButtonSettings.IsDisabledIfColliderVisible() && this.controllerButtonSettings.action != eKeyAction.NONE && ControllerInput.GetUIActionDown(this.controllerButtonSettings.action) && this.controllerWindowMenuButtons.GetSelectedObject() != this.controllerButtonSettings.gameObject)
			{
				this.controllerWindowMenuButtons.SelectObject(this.controllerButtonSettings.gameObject);
				this.controllerButtonSettings.gameObject.SendMessage("Click");
			}
		}
	}

	public void Overview()
	{
		ColorSetup.Set(MissionGenerator.GetColorSetup(this.areaType));
		Shader.SetGlobalColor("_HueColor", MissionGenerator.townHue[this.areaType]);
		// The overview camera target is the first base position at distance 150; Hangar uses the
		// second at distance 10, which is below the default switchZoom, so the inside objects turn
		// on.
		BaseCamera.LookAtPlane(this.basePos[0], 150f);
		BaseCamera.zoomMax = 200;
		BaseCamera.zoomMin = 70;
		BaseMenu.hangarView = false;
	}

	public void Hangar()
	{
		ColorSetup.Set(0);
		Shader.SetGlobalColor("_HueColor", new Color(1f, 1f, 1f, 0f));
		BaseCamera.LookAtPlane(this.basePos[1], 10f);
		BaseMenu.hangarView = true;
		// Applied after LookAtPlane so that the hangar pitch and zoom limits match the current
		// plane body.
		BaseCamera.UpdateViewParams();
	}

	private void OnDeleteSave()
	{
		base.StartCoroutine(this.ShowDeleteMessage());
	}

	public void OnOpenedPremiumStore()
	{
		if (this.buttonPremiumStorePromo != null)
		{
			BaseMenu.premiumStoreOpened = true;
			this.buttonPremiumStorePromo.SetActive(false);
		}
	}

	private IEnumerator ShowDeleteMessage()
	{
		// A first confirmation, then after one second a second one; answering no to either one
		// stops before anything is deleted.
		MessageBox.ShowYesNo(Trl.Get((!Platform.useIAP) ? "tDeleteCurrentNationSaveWarningInfo1_noIAP" : "tDeleteCurrentNationSaveWarningInfo1"));
		while (MessageBox.IsOpen())
		{
			yield return null;
		}
		if (!MessageBox.yes)
		{
			yield break;
		}
		yield return new WaitForSeconds(1f);
		MessageBox.ShowYesNo(Trl.Get("tDeleteCurrentNationSaveWarningInfo2"));
		while (MessageBox.IsOpen())
		{
			yield return null;
		}
		if (!MessageBox.yes)
		{
			yield break;
		}
		Fade.Out(1f);
		yield return new WaitForSeconds(1f);
		// The screen fades out for one second before the save is deleted and the menu scene is
		// loaded.
		Player.DeleteSave();
		SceneManager.LoadScene("menu");
		yield break;
	}

	public static void RestoreColorSet()
	{
		if (BaseMenu.hangarView)
		{
			ColorSetup.Set(0);
		}
		else
		{
			// Relies on instance being set whenever the view is not the hangar.
			ColorSetup.Set(MissionGenerator.GetColorSetup(BaseMenu.instance.areaType));
		}
	}

	public static void IncreaseHideBoostersButtons()
	{
		if (BaseMenu.instance)
		{
			BaseMenu.instance.hideBoostersButtonsCounter++;
			// Only the first caller hides the buttons, and null array entries are skipped;
			// DecreaseHideBoostersButtons shows them again only when the count returns to zero.
			if (BaseMenu.instance.hideBoostersButtonsCounter == 1)
			{
				for (int i = 0; i < BaseMenu.instance.hideBoostersButtons.Length; i++)
				{
					if (BaseMenu.instance.hideBoostersButtons[i])
					{
						BaseMenu.instance.hideBoostersButtons[i].SetActive(false);
					}
				}
			}
		}
	}

	public static void DecreaseHideBoostersButtons()
	{
		if (BaseMenu.instance)
		{
			if (BaseMenu.instance.hideBoostersButtonsCounter > 0)
			{
				BaseMenu.instance.hideBoostersButtonsCounter--;
				if (BaseMenu.instance.hideBoostersButtonsCounter == 0)
				{
					for (int i = 0; i < BaseMenu.instance.hideBoostersButtons.Length; i++)
					{
						if (BaseMenu.instance.hideBoostersButtons[i])
						{
							BaseMenu.instance.hideBoostersButtons[i].SetActive(true);
						}
					}
				}
			}
			else
			{
				// A decrease with no matching increase is logged and leaves the counter at zero.
				UnityEngine.Debug.LogError("wrong counter");
			}
		}
	}

	public static void IncreaseHideUtilsButtons()
	{
		if (BaseMenu.instance)
		{
			BaseMenu.instance.hideUtilsButtonsCounter++;
			// Same nesting rule as the booster buttons, applied to the utility buttons.
			if (BaseMenu.instance.hideUtilsButtonsCounter == 1)
			{
				for (int i = 0; i < BaseMenu.instance.hideUtilsButtons.Length; i++)
				{
					if (BaseMenu.instance.hideUtilsButtons[i])
					{
						BaseMenu.instance.hideUtilsButtons[i].SetActive(false);
					}
				}
			}
		}
	}

	public static void DecreaseHideUtilsButtons()
	{
		if (BaseMenu.instance)
		{
			if (BaseMenu.instance.hideUtilsButtonsCounter > 0)
			{
				BaseMenu.instance.hideUtilsButtonsCounter--;
				if (BaseMenu.instance.hideUtilsButtonsCounter == 0)
				{
					for (int i = 0; i < BaseMenu.instance.hideUtilsButtons.Length; i++)
					{
						if (BaseMenu.instance.hideUtilsButtons[i])
						{
							BaseMenu.instance.hideUtilsButtons[i].SetActive(true);
						}
					}
				}
			}
			else
			{
				UnityEngine.Debug.LogError("wrong counter");
			}
		}
	}

	public static void IncreaseOpenedBaseWindows()
	{
		if (BaseMenu.instance)
		{
			BaseMenu.instance.openedBaseWindowsCounter++;
		}
	}

	public static void DecreaseOpenedBaseWindows()
	{
		// Unlike the other counters, an unmatched decrease here is ignored silently.
		if (BaseMenu.instance && BaseMenu.instance.openedBaseWindowsCounter > 0)
		{
			BaseMenu.instance.openedBaseWindowsCounter--;
		}
	}

	public static bool IsOpenedAnyBaseWindow()
	{
		return BaseMenu.instance && BaseMenu.instance.openedBaseWindowsCounter > 0;
	}

	public void Condition_IsTutorialFinished(ShowWhenScriptConditionResult result)
	{
		if (Tutorial.IsFinished())
		{
			result.ret = true;
		}
		else
		{
			result.ret = false;
		}
	}

	public void Condition_CanShowButtonEditorUnlocked(ShowWhenScriptConditionResult result)
	{
		if (Premium.GetColorEditorLevel() >= 1)
		{
			result.ret = true;
		}
		else
		{
			result.ret = false;
		}
	}

	public void OnMenuButtonSelectionPrev()
	{
		this.OnMenuButtonSelection(-1);
	}

	public void OnMenuButtonSelectionNext()
	{
		this.OnMenuButtonSelection(1);
	}

	public void OnMenuTabForceClosed()
	{
		if (this.haveJoystickUI)
		{
			base.StartCoroutine(this.OpenNextTab());
		}
	}

	private IEnumerator OpenNextTab()
	{
		// Waits one frame, then for any message box to close, before reselecting from the first
		// control.
		yield return null;
		while (MessageBox.IsOpen())
		{
			yield return null;
		}
		this.controllerWindowMenuButtons.SelectFirstControl(false);
		this.OnMenuButtonSelection(this.lastButtonSelectionDirection);
		yield break;
	}

	private void OnMenuButtonSelection(int dir)
	{
		if (this.controllerWindowMenuButtons == null)
		{
			return;
		}
		GameObject selectedObject = this.controllerWindowMenuButtons.GetSelectedObject();
		// With nothing selected, the button preferred for the current tutorial step is chosen, if
		// one is mapped; otherwise the selection moves one step left or right.
		if (selectedObject == null && this.preferredButtonsInTutorial.ContainsKey((eTutorial)Tutorial.GetStep()))
		{
			this.controllerWindowMenuButtons.SelectObject(this.preferredButtonsInTutorial[(eTutorial)Tutorial.GetStep()]);
		}
		else
		{
			this.controllerWindowMenuButtons.SelectNextObjectInDirection(new Vector2(dir, 0f));
		}
		// If the selection did not move, for example at the end of the row, the window falls back
		// to SelectFurthermostControl.
		if (selectedObject == this.controllerWindowMenuButtons.GetSelectedObject())
		{
			this.controllerWindowMenuButtons.SelectFurthermostControl();
		}
		// Only a real change of selection sends Click, so stepping that ends where it began opens
		// nothing.
		if (selectedObject != this.controllerWindowMenuButtons.GetSelectedObject())
		{
			this.controllerWindowMenuButtons.GetSelectedObject().SendMessage("Click");
		}
		this.lastButtonSelectionDirection = dir;
	}
}
