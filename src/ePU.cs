/// <summary>
/// The plane upgrade slots of PlayerPlane.GetUpgrade named by what they raise in the plane's
/// data sheet; the same slots as eUpgrade.
/// </summary>
public static class ePU {
	public const int climb = (int)eUpgrade.enginePower;
	public const int overdrive = (int)eUpgrade.engineCooling;
	public const int armor = (int)eUpgrade.armor;
	public const int rounds = (int)eUpgrade.cannonAmmp20mm;
}
