using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes planes' painted materials: from a preset paint (by colour id, kept as a save string in
/// PLANE_TEXTURES/ColorSetup_&lt;id&gt;) or from a plane's own PlaneColorSetup.
/// </summary>
public class AirplaneMaterialManager
{
	static Dictionary<int, Material> generated = new Dictionary<int, Material>();

	public static PlaneColorSetup GetSetupByID(int id)
	{
		TextAsset ta = Resources.Load("PLANE_TEXTURES/ColorSetup_" + id) as TextAsset;
		if (ta == null) return null;
		PlaneColorSetup s = new PlaneColorSetup();
		s.LoadFromString(ta.text);
		return s;
	}

	/// <summary>
	/// A preset's material, made once for each texture size; an unknown id gets the plain paint.
	/// </summary>
	public static Material Generate(int id)
	{
		Material m;
		if (generated.TryGetValue(id, out m) && m != null && m.mainTexture.width == ColorsList.res) return m;
		m = GenerateS(GetSetupByID(id) ?? new PlaneColorSetup());
		generated[id] = m;
		return m;
	}

	public static Material GenerateS(PlaneColorSetup s)
	{
		Material m = new Material();
		m.mainTexture = new Texture2D(ColorsList.res, ColorsList.res);
		for (int i = 0; i < s.colors.Length; i++) m.SetColor("_" + (eColorSetup)i, s.colors[i]);
		for (int i = 0; i < s.decals.Length; i++) m.SetFloat("_" + (eColorSetup)(i + 6), s.decals[i]);
		return m;
	}
}
