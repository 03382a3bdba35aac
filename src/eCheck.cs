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
	easyTouchControl,
	frontPitchControl,
	useVirtualJoystick,
	invertYinExterior,
	missionLevelHard,
	/// <summary>
	/// The hard mission level, by the name the mission's reward list reads it: the 10 exp it adds
	/// shown on a line of their own.
	/// </summary>
	noDamage = missionLevelHard,
	checkMission1,
	checkMission2,
	checkMission3,
}
