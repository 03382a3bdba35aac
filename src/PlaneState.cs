/// <summary>
/// PlayerPlane.state values, as ints (see ePlaneState).
/// </summary>
public class PlaneState
{
	public const int damaged = (int)ePlaneState.damaged;
}
