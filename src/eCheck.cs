/// <summary>
/// The yes/no settings that MUI_data keeps between runs. They are stored by name, so the order
/// may change.
/// </summary>
public enum eCheck {
	subtitles,
	voiceDE,
	tVibration,
	InGameHelpers,
	InGameHelperSwap,
	HUDTemp,
	lowRes,
	autoShoot,
	disableAim,
	noDamage,
	easyTouchControl,
	frontPitchControl,
	useVirtualJoystick,
	invertYinExterior,
	missionLevelHard,
	checkMission1,
	checkMission2,
	checkMission3,
}
