using UnityEngine;

/// <summary>
/// The paint shop's list of colour and decal buttons. ColorTypePick picks the slot (eColorSetup)
/// being painted; a clicked button's colour or decal goes into that slot of the current plane's
/// own paint, which then replaces its preset.
/// </summary>
public class PaintDecalList : MonoBehaviour
{
	static int id;

	public static void SetID(int i)
	{
		id = i;
	}

	public void PaintColor(Color c)
	{
		if (id >= 6) return;
		PlaneColorSetup s = GetSetup();
		s.colors[id] = c;
		Apply(s);
	}

	public void SetDecal(int d)
	{
		if (id < 6) return;
		PlaneColorSetup s = GetSetup();
		s.decals[id - 6] = d;
		Apply(s);
	}

	/// <summary>
	/// The plane's own paint; the first change starts from a copy of its preset.
	/// </summary>
	PlaneColorSetup GetSetup()
	{
		PlayerPlane pp = PlayerPlanes.playerPlane;
		if (pp.colorSetup == null)
		{
			pp.colorSetup = new PlaneColorSetup();
			PlaneColorSetup preset = AirplaneMaterialManager.GetSetupByID(pp.colorID);
			if (preset != null) pp.colorSetup.LoadFromString(preset.GetSaveString());
		}
		return pp.colorSetup;
	}

	void Apply(PlaneColorSetup s)
	{
		PlayerPlanes.playerPlane.colorID = -1;
		PlayerPlanes.currentPlane.SendMessage("SetColorSetup", s);
	}
}
