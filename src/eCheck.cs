/// <summary>
/// The yes/no settings that MUI_data keeps between runs. They are stored by name, so the order
/// may change.
/// </summary>
public enum eCheck : int
{
    subtitles = 0,
    voiceDE = 1,
    tVibration = 2,
    InGameHelpers = 3,
    InGameHelperSwap = 4,
    HUDTemp = 5,
    lowRes = 6,
    autoShoot = 7,
    disableAim = 8,
    frontPitchControl = 10,
    useVirtualJoystick = 11,
    /// <summary>
    /// The virtual joystick's steering, by the name the first mission's hint reads it.
    /// </summary>
    virtualJoystick = useVirtualJoystick,
    /// <summary>
    /// The virtual joystick, by the name the stick itself reads it: shown when the steering reads it.
    /// </summary>
    easyTouchControl = useVirtualJoystick,
    invertYinExterior = 12,
    missionLevelHard = 13,
    /// <summary>
    /// The hard mission level, by the name the mission's reward list reads it: the 10 exp it adds
    /// shown on a line of their own.
    /// </summary>
    noDamage = missionLevelHard,
    checkMission1 = 14,
    checkMission2 = 15,
    checkMission3 = 16
}
