using UnityEngine;

/// <summary>
/// A plane's own paint: the six colours (eColorSetup colorA1..colorsB3) and the textures of the
/// shapes and decals (eColorSetup shapeA..decal6_right, from index 6; a negative one is a
/// whole-plane texture). Saved inside the plane's save string, so its own has no '|'.
/// </summary>
[System.Serializable]
public class PlaneColorSetup
{
	public Color[] colors = { Color.white, Color.white, Color.white, Color.white, Color.white, Color.white };
	public int[] decals = new int[8];

	/// <summary>
	/// Colours as RRGGBBAA hex, a ';', then the texture numbers; all separated by ','.
	/// </summary>
	public string GetSaveString()
	{
		string s = string.Empty;
		for (int i = 0; i < colors.Length; i++)
		{
			Color c = colors[i];
			s += (i > 0 ? "," : "") + Byte(c.r) + Byte(c.g) + Byte(c.b) + Byte(c.a);
		}
		s += ";";
		for (int i = 0; i < decals.Length; i++) s += (i > 0 ? "," : "") + decals[i];
		return s;
	}

	public void LoadFromString(string s)
	{
		string[] parts = s.Split(';');
		string[] c = parts[0].Split(',');
		for (int i = 0; i < colors.Length && i < c.Length; i++)
		{
			colors[i] = new Color(Hex(c[i], 0), Hex(c[i], 2), Hex(c[i], 4), Hex(c[i], 6));
		}
		string[] d = parts[1].Split(',');
		for (int i = 0; i < decals.Length && i < d.Length; i++) decals[i] = int.Parse(d[i]);
	}

	static string Byte(float f) { return Mathf.Clamp(Mathf.RoundToInt(f * 255), 0, 255).ToString("X2"); }
	static float Hex(string s, int i) { return System.Convert.ToInt32(s.Substring(i, 2), 16) / 255f; }
}
