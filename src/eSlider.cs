/// <summary>
/// The slider settings (0 to 1) that MUI_data keeps between runs. They are stored by name, so the
/// order may change.
/// </summary>
public enum eSlider : int
{
    music = 0,
    Sfx = 1,
    radioVolume = 2,
    missileVolume = 3,
    HUDTransparency = 4,
    UiTransparency = 5,
    menuAlpha = 6,
    accSensitivity = 7,
    touchJoystickSize = 8
}
