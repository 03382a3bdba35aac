/// <summary>
/// Describes one country for generated content: which nations belong to it, which terrain types it
/// allows, and random localized place names. Each name getter passes an index into the static
/// prefix table. GetAreaName joins that prefix with countryName into a translation key and returns
/// one random entry of the translated list, or an empty string when the key is missing or empty.
/// HasTerrain maps each terrain value to its bool field, reading canal from the canal field.
/// </summary>
public class Country : UnityEngine.MonoBehaviour
{
	public int countryID;
	public eCondition condition;
	public bool canal;
	public eNation[] nations;
	public string countryName = string.Empty;
	public bool
		land = true, river = true, delta = true,
		seashore = true, strait = true,
		island = true, islands = true, sea = true;
	//---------------------------------------------
	static string[] names = { "tTowns_", "tRivers_", "tSeas_", "tStraits_", "tIslands_", "tArchipelagos_", "tCanal_" };
	public string GetTownName() { return GetAreaName(0); }
	public string GetRiverName() { return GetAreaName(1); }
	public string GetSeaName() { return GetAreaName(2); }
	public string GetStraitName() { return GetAreaName(3); }
	public string GetIslandName() { return GetAreaName(4); }
	public string GetArchipelagoName() { return GetAreaName(5); }
	public string GetCanalName() { return GetAreaName(6); }
	private string GetAreaName(int i)
	{
		if (!Trl.Has(names[i] + countryName)) return string.Empty;
		string s = Trl.Get(names[i] + countryName); if (s == string.Empty) return string.Empty;
		string[] ss;
		// Lists split on the ideographic comma only when lineBreakCH is set and the text contains
		// one; otherwise they split on ','.
		if (MUI_data.lineBreakCH && s.IndexOf('、') >= 0)
		{
			ss = s.Split('、');
		}
		else
		{
			ss = s.Split(',');
		}
		// Integer Range excludes its upper bound, so "A,B,C" yields entry 0, 1 or 2.
		return ss[UnityEngine.Random.Range(0, ss.Length)];
	}
	//---------------------------------------------
	public bool HasNation(eNation n) {
		foreach (eNation nn in nations)
		{
			if (nn == n) return true;
		}
		return false;
	}
	public bool HasTerrain(eTerrainType tt)
	{
		bool b = false;
		switch (tt)
		{
			case eTerrainType.land:
				b = land;
				break;
			case eTerrainType.river:
				b = river;
				break;
			case eTerrainType.delta:
				b = delta;
				break;
			case eTerrainType.seashore:
				b = seashore;
				break;
			case eTerrainType.strait:
				b = strait;
				break;
			case eTerrainType.island:
				b = island;
				break;
			case eTerrainType.islands:
				b = islands;
				break;
			case eTerrainType.sea:
				b = sea;
				break;
			case eTerrainType.canal:
				b = canal;
				break;
		}
		return b;
	}
	//---------------------------------------------
}
