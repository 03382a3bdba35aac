/// <summary>
/// The base's nurse, who looks after the wounded pilots.
/// </summary>
public class Nurse
{
	public static int GetWoundedPilotsCount()
	{
		int n = 0;
		foreach (Pilot p in Player.pilots)
		{
			if (p != null && p.IsWounded()) n++;
		}
		return n;
	}

	/// <summary>
	/// Every wounded pilot is healed and goes back to the seat held before (Pilot.Heal).
	/// </summary>
	public static void HealAll()
	{
		foreach (Pilot p in Player.pilots)
		{
			if (p != null && p.IsWounded()) p.Heal();
		}
	}
}
