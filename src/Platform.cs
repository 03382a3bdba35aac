using UnityEngine;

/// <summary>
/// What the game runs on and how this build is sold. The machine flags follow Application.platform;
/// the store flags describe this build: the free one that sells in-app through no named store.
/// </summary>
public static class Platform {
	public static readonly bool editor = Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.LinuxEditor;
	public static readonly bool winStandalone = Application.platform == RuntimePlatform.WindowsPlayer;
	public static readonly bool macOsStandalone = Application.platform == RuntimePlatform.OSXPlayer;
	public static readonly bool linuxStandalone = Application.platform == RuntimePlatform.LinuxPlayer;
	public static readonly bool winStore = Application.platform == RuntimePlatform.WSAPlayerX64;
	public static readonly bool iOS = Application.platform == RuntimePlatform.IPhonePlayer;
	public static readonly bool android = Application.platform == RuntimePlatform.Android;
	public static readonly bool nintendoSwitch = Application.platform == RuntimePlatform.Switch;
	public static readonly bool winPhone = false;

	public static readonly bool PC = winStandalone || macOsStandalone || linuxStandalone;
	public static readonly bool mobile = android || iOS || winPhone;
	public static readonly bool console = nintendoSwitch;
	public static readonly bool haveTouch = mobile;
	public static readonly bool haveAccelerometer = mobile;
	public static readonly bool keyboardAvailable = PC || editor;

	// The build's store: none of the named ones, so an Android build would sell through Google.
	public static readonly bool steam = false;
	public static readonly bool facebook = false;
	public static readonly bool amazonAppstore = false;
	public static readonly bool amazonUnderground = false;
	public static readonly bool google = android;

	public static readonly bool useIAP = true;
	public static readonly bool paidGame = false;
	public static readonly bool testVersionWithoutSaves = false;
}
