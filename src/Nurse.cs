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
}
