/// <summary>
/// Size in pixels of the paint textures AirplaneMaterialManager makes; missions use smaller ones.
/// </summary>
public class ColorsList
{
	public static int res = 1024;
}
