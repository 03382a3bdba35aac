/// <summary>
/// The slider settings (0 to 1) that MUI_data keeps between runs. They are stored by name, so the
/// order may change.
/// </summary>
public enum eSlider {
	music,
	Sfx,
	radioVolume,
	missileVolume,
	HUDTransparency,
	UiTransparency,
	menuAlpha,
	accSensitivity,
	touchJoystickSize,
}
