/*
 * Shows or hides its GameObject in Awake according to the current platform. Each showIf flag is
 * tested against the matching Platform values, and a single match is enough to show the object;
 * later checks never switch it back off. Standalone Windows and macOS builds are split by
 * Platform.steam, while Linux is matched only together with Steam.
 */
using UnityEngine;

public class PlatformCondition : MonoBehaviour {
	public bool destroyIfNotShow = false;

	public bool           showIfGoogle = true;
	public bool           showIfAmazonUnderground = true;
	public bool           showIfAmazonAppstore = true;
	public bool           showIfAndroidOtherNoCommerce = true;
	public bool           showIfAndroidOtherWithCommerce = true;
	public bool           showIfWindowsPhone = true;
	public bool           showIfWindowsStore = true;
	public bool           showIfWindowsSteam = true;
	public bool           showIfWindowsOther = true;
	public bool           showIfIOS = true;
	public bool           showIfMacOsAppStore = true;
	public bool           showIfMacOsSteam = true;
	public bool           showIfLinuxSteam = true;
  public bool           showIfNintendoSwitch = true;

	// Use this for initialization
	void Awake () {
		// The object starts hidden, so a platform that no enabled flag matches leaves it inactive.
		bool show = false;

		if (showIfGoogle && Platform.google) {
			show = true;
		}

		if (showIfAmazonUnderground && Platform.amazonUnderground) {
			show = true;
		}

		if (showIfAmazonAppstore && Platform.amazonAppstore) {
			show = true;
		}

		if (showIfWindowsPhone && Platform.winPhone) {
			show = true;
		}

		if (showIfWindowsStore && Platform.winStore) {
			show = true;
		}

		if (showIfWindowsSteam && Platform.winStandalone && Platform.steam) {
			show = true;
		}

		if (showIfWindowsOther && Platform.winStandalone && !Platform.steam) {
			show = true;
		}

		if (showIfIOS && Platform.iOS) {
			show = true;
		}

		if (showIfMacOsAppStore && Platform.macOsStandalone && !Platform.steam) {
			show = true;
		}

		if (showIfMacOsSteam && Platform.macOsStandalone && Platform.steam) {
			show = true;
		}

		if (showIfLinuxSteam && Platform.linuxStandalone && Platform.steam) {
			show = true;
		}

	if (showIfNintendoSwitch && Platform.nintendoSwitch) {
	    show = true;
	}

		gameObject.SetActive(show);

		// After SetActive(false), activeSelf is false, so the object is also destroyed when
		// destroyIfNotShow is set.
		if (!gameObject.activeSelf && destroyIfNotShow) {
			Destroy(gameObject);
		}
	}
}
