/// <summary>
/// A route on the water for a ship formation, enemy ships' or our own.
/// </summary>
public class TrackBoat : Track
{
	public bool enemyShip;
	public bool ourShip;
}
