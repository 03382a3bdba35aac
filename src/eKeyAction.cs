/// <summary>
/// The controller actions under the names BaseMenu gives them; the same values as
/// ControllerInput.eAction.
/// </summary>
public static class eKeyAction {
	public const ControllerInput.eAction NONE = ControllerInput.eAction.none;
}
