using UnityEngine;

/// <summary>
/// What the game runs on and how this build is sold. The machine flags follow Application.platform;
/// the store flags describe this build: the free one that sells in-app through no named store.
/// </summary>
public static class Platform {
	public static bool editor = Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.LinuxEditor;
	public static bool winStandalone = Application.platform == RuntimePlatform.WindowsPlayer;
	public static bool macOsStandalone = Application.platform == RuntimePlatform.OSXPlayer;
	public static bool linuxStandalone = Application.platform == RuntimePlatform.LinuxPlayer;
	public static bool winStore = Application.platform == RuntimePlatform.WSAPlayerX64;
	public static bool iOS = Application.platform == RuntimePlatform.IPhonePlayer;
	public static bool android = Application.platform == RuntimePlatform.Android;
	public static bool nintendoSwitch = Application.platform == RuntimePlatform.Switch;
	public static bool winPhone = false;

	public static bool PC = winStandalone || macOsStandalone || linuxStandalone;
	public static bool mobile = android || iOS || winPhone;
	public static bool console = nintendoSwitch;
	public static bool haveTouch = mobile;
	public static bool haveAccelerometer = mobile;
	public static bool keyboardAvailable = PC || editor;

	// The build's store: none of the named ones, so an Android build would sell through Google.
	public static bool steam = false;
	public static bool facebook = false;
	public static bool amazonAppstore = false;
	public static bool amazonUnderground = false;
	public static bool google = android;

	public static bool useIAP = true;
	public static bool paidGame = false;
	public static bool testVersionWithoutSaves = false;
}
