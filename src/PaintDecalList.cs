using UnityEngine;

/// <summary>
/// The paint shop's list of colour and decal buttons. ColorTypePick picks the slot (eColorSetup)
/// being painted; a clicked button's colour or decal goes into that slot of the current plane's
/// own paint, which then replaces its preset. The list's colour buttons show its colours, in order,
/// and stay locked until the colour editor is unlocked (Premium.GetColorEditorLevel).
/// </summary>
public class PaintDecalList : MonoBehaviour
{
	public Color[] colors;

	static int id;

	void OnEnable()
	{
		ColorButton[] buttons = GetComponentsInChildren<ColorButton>();
		for (int i = 0; i < buttons.Length && i < colors.Length; i++)
		{
			buttons[i].SetPaintColor(colors[i]);
			buttons[i].Locked(Premium.GetColorEditorLevel() < 1);
		}
	}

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
