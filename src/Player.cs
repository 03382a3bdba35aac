using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player's profile, one for each nation, kept between runs in ObscuredPrefs. Keys: "Player" +
/// nation holds the values (see Save), "PlayerPremium" + nation the Premium string, "PlayerPlane" +
/// nation + "_" + i and "PlayerPilot" + nation + "_" + i each plane and pilot in order. Shared by all
/// nations: "PlayerCommon" (save user id, then the in-app purchases) and "PlayerPremiumCommon".
/// </summary>
public static class Player {
	public const int USA = 0;
	public const int ENGLAND = 1;
	public const int RUSSIA = 2;
	public const int GERMANY = 3;
	public const int JAPAN = 4;

	static string[] nationIDs = { "US", "EN", "RUS", "GER", "JAP" };

	/// <summary>
	/// A new profile's planes, a fighter and then a bomber, painted in the nation's colours.
	/// </summary>
	static string[][] startPlanes = {
		new string[] { "Uf__P40", "Ub__SBD" },
		new string[] { "Ef__Hurricane", "Eb__Blenheim" },
		new string[] { "Rf__I16", "Rb__SB2" },
		new string[] { "Gf__Bf109E", "Gb__Ju87" },
		new string[] { "Jf__A6M2", "Jb__B5N" },
	};
	static int[] startPlanesColorID = { 1, 100, 230, 300, 400 };

	public static int planesInHangar = 4;
	public static int pilotsInBarrack = 6;
	public static int fuelInTank = 2000;
	public static int expForNotDamagedPlanes = 10;

	public static int finishedMissions;
	public static int repairsDone;
	public static int[] skills;
	public static int[] structures;
	public static List<PlayerPlane> planes;
	public static Pilot[] pilots;

	static int nation = -1;
	static bool initialized;
	static int gold, silver, fuel, exp;

	static bool commonLoaded;
	static uint saveCloudUserId;
	static List<string> inAppPurchases;

	// ---- nation

	/// <summary>
	/// Saves the profile in use and takes the nation's own, a new one if it has none yet.
	/// </summary>
	public static void SetNation(int n) {
		if (initialized)
			Save();
		Load(n);
	}

	public static int GetNation() { return nation; }

	public static string GetNationID() { return nationIDs[nation]; }

	public static bool IsInitialized() { return initialized; }

	public static bool IsInBase() { return SceneManager.GetActiveScene().name == "base"; }

	// ---- money

	public static void AddGold(int v) { gold = Mathf.Max(gold + v, 0); }
	public static void AddSilver(int v) { silver = Mathf.Max(silver + v, 0); }
	public static void AddExp(int v) { exp = Mathf.Max(exp + v, 0); }

	/// <summary>
	/// Fuel beyond what the tanks hold is lost.
	/// </summary>
	public static void AddFuel(int v) {
		fuel = Mathf.Clamp(fuel + v, 0, Mathf.Max(fuel, fuelInTank * structures[(int)eBuilding.fuelTank]));
	}

	public static int GetGold() { return gold; }
	public static int GetSilver() { return silver; }
	public static int GetFuel() { return fuel; }
	public static int GetExp() { return exp; }

	public static int GetCash(eCash type) {
		switch (type) {
			case eCash.gold: return gold;
			case eCash.silver: return silver;
			case eCash.fuel: return fuel;
			default: return exp;
		}
	}

	/// <summary>
	/// Silver that the base costs for each mission: 10 a plane, 5 a pilot and 5 a building, cut 5%
	/// for each level of the baseCosts skill.
	/// </summary>
	public static int BaseCost() {
		int cost = GetPlanesCount() * 10 + GetPilotsCount() * 5 + GetAllStructuresCount() * 5;
		return cost * (100 - skills[(int)eSkills.baseCosts] * 5) / 100;
	}

	// Exchange rates; each level of the matching skill adds 5%. Silver for one gold:
	public static int SilverPrice() { return 100 * (100 + skills[(int)eSkills.silverPrice] * 5) / 100; }

	// fuel for one gold:
	public static int GoldFuelPrice() { return 500 * (100 + skills[(int)eSkills.goldPrice] * 5) / 100; }

	// fuel for five silver:
	public static int FuelPrice() { return 25 * (100 + skills[(int)eSkills.fuelPrice] * 5) / 100; }

	/// <summary>
	/// Pays the generated mission's reward less the base cost, burns the fuel of the planes that
	/// flew, counts the mission and frees the workshops.
	/// </summary>
	public static void EndMission() {
		AddFuel(-GetFuelAmountForPlanes());
		AddGold(MissionGenerator.reward[(int)eCash.gold]);
		AddSilver(MissionGenerator.reward[(int)eCash.silver] - BaseCost());
		AddFuel(MissionGenerator.reward[(int)eCash.fuel]);
		AddExp(MissionGenerator.reward[(int)eCash.exp]);
		finishedMissions++;
		repairsDone = 0;
		MissionGenerator.MissionFinished();
	}

	public static int GetFinishedMessionsInAllNations() {
		int r = 0;
		for (int n = 0; n < nationIDs.Length; n++)
			r += initialized && n == nation ? finishedMissions : SavedFinishedMissions(ObscuredPrefs.GetString(ValuesKey(n), string.Empty));
		return r;
	}

	// ---- planes

	public static void AddPlayerPlane(PlayerPlane pp) {
		planes.Add(pp);
	}

	public static int GetPlanesCount() { return planes.Count; }

	public static PlayerPlane[] GetPlanesArray() { return planes.ToArray(); }

	public static PlayerPlane GetPlayerPlane(int i) { return i >= 0 && i < planes.Count ? planes[i] : null; }

	public static PlayerPlane GetPlayerPlane(string prefabID) { return planes.Find(pp => pp.prefabID == prefabID); }

	public static PlayerPlane GetPlayerPlane(GameObject prefab) { return prefab == null ? null : GetPlayerPlane(prefab.name); }

	public static int GetPlaneIndex(PlayerPlane pp) { return planes.IndexOf(pp); }

	/// <summary>
	/// Planes bought with gold, not in-app.
	/// </summary>
	public static int GetNonPremiumPlanesCount() { return planes.FindAll(pp => !pp.fromIAP).Count; }

	/// <summary>
	/// The fuel of the planes set to fly that have their crew.
	/// </summary>
	public static int GetFuelAmountForPlanes() {
		int f = 0;
		foreach (PlayerPlane pp in planes)
			if (pp.state == 1 && pp.HasPilots())
				f += pp.GetFuel();
		return f;
	}

	/// <summary>
	/// Upgrade levels still to buy over all planes, counting the cannon ones only where the plane has
	/// that cannon.
	/// </summary>
	public static int GetPossibleToDoPlanesUpgradesCount() {
		int r = 0;
		foreach (PlayerPlane pp in planes) {
			bool cannon20mm, cannonCooling;
			pp.HaveUpgrades(out cannon20mm, out cannonCooling);
			for (int i = 0; i < (int)eUpgrade.num; i++) {
				if ((i == (int)eUpgrade.cannonAmmp20mm && !cannon20mm) || (i == (int)eUpgrade.cannonCooling && !cannonCooling))
					continue;
				r += 5 - pp.GetUpgrade(i);
			}
		}
		return r;
	}

	// ---- pilots

	public static Pilot GetPilot(int i) { return i >= 0 && i < pilots.Length ? pilots[i] : null; }

	public static int GetPilotIndex(Pilot p) { return System.Array.IndexOf(pilots, p); }

	public static int GetPilotsCount() { return pilots.Length; }

	public static PlayerPlane GetPlayerPlaneWithPilot(Pilot p) {
		int i = GetPilotIndex(p);
		return i < 0 ? null : planes.Find(pp => pp.HasPilot(i));
	}

	/// <summary>
	/// Pilots sitting in a plane.
	/// </summary>
	public static int GetCrewCount() {
		int r = 0;
		foreach (Pilot p in pilots)
			if (GetPlayerPlaneWithPilot(p) != null)
				r++;
		return r;
	}

	public static int AddPilot(Pilot p) {
		System.Array.Resize(ref pilots, pilots.Length + 1);
		pilots[pilots.Length - 1] = p;
		return pilots.Length - 1;
	}

	// ---- skills and buildings

	public static void AddSkill(eSkills s) {
		skills[(int)s]++;
	}

	/// <summary>
	/// Skills learnt at least once.
	/// </summary>
	public static int GetSkillsNum() {
		int r = 0;
		foreach (int s in skills)
			if (s > 0)
				r++;
		return r;
	}

	/// <summary>
	/// All levels of all skills.
	/// </summary>
	public static int GetAllSkillsCount() {
		int r = 0;
		foreach (int s in skills)
			r += s;
		return r;
	}

	public static int GetBuildingsCount(int t) { return structures[t]; }

	public static int GetAllStructuresCount() {
		int r = 0;
		foreach (int s in structures)
			r += s;
		return r;
	}

	public static void UpgradeStructure(eBuilding t) {
		structures[(int)t]++;
	}

	/// <summary>
	/// Each workshop repairs one plane between missions.
	/// </summary>
	public static bool HasFreeWorkshops() { return repairsDone < structures[(int)eBuilding.workshop]; }

	// ---- in-app purchases, shared by all nations

	/// <summary>
	/// Notes a sku bought in the store, for HasRemovedAds and HaveAnyInAppPurchases.
	/// </summary>
	public static void AddInAppPurchase(string sku) {
		LoadCommon();
		if (!inAppPurchases.Contains(sku))
			inAppPurchases.Add(sku);
		SaveCommon();
		ObscuredPrefs.Save();
	}

	public static bool HasInAppPurchase(string sku) {
		LoadCommon();
		return inAppPurchases.Contains(sku);
	}

	public static bool HasRemovedAds() { return HasInAppPurchase(IAPSku.sku_warplanes_remove_ads); }

	public static bool HaveAnyInAppPurchases() {
		LoadCommon();
		return inAppPurchases.Count > 0;
	}

	// ---- save and load

	static string ValuesKey(int n) { return "Player" + n; }
	static string PremiumKey(int n) { return "PlayerPremium" + n; }
	static string PlaneKey(int n) { return "PlayerPlane" + n + "_"; }
	static string PilotKey(int n) { return "PlayerPilot" + n + "_"; }
	const string commonKey = "PlayerCommon";
	const string premiumCommonKey = "PlayerPremiumCommon";

	/// <summary>
	/// Values, each followed by '|': finishedMissions, gold, silver, fuel, exp, repairsDone, the
	/// tutorial step, MissionGenerator.countryID, then the skills, the structures and
	/// MissionGenerator.missionID, each as its count and its numbers.
	/// </summary>
	public static void Save() {
		if (!initialized || Platform.testVersionWithoutSaves)
			return;
		string s = finishedMissions + "|" + gold + "|" + silver + "|" + fuel + "|" + exp + "|" + repairsDone + "|" +
			Tutorial.GetStep() + "|" + MissionGenerator.countryID + "|";
		s += IntsString(skills) + IntsString(structures) + IntsString(MissionGenerator.missionID);
		ObscuredPrefs.SetString(ValuesKey(nation), s);
		ObscuredPrefs.SetString(PremiumKey(nation), Premium.GetSaveString());
		List<string> list = new List<string>();
		foreach (PlayerPlane pp in planes)
			list.Add(pp.GetSaveString());
		SetList(PlaneKey(nation), list);
		list.Clear();
		foreach (Pilot p in pilots)
			list.Add(p.GetSaveString());
		SetList(PilotKey(nation), list);
		SaveCommon();
		ObscuredPrefs.Save();
	}

	static void Load(int n) {
		nation = n;
		LoadCommon();
		string s = Platform.testVersionWithoutSaves ? string.Empty : ObscuredPrefs.GetString(ValuesKey(n), string.Empty);
		if (s.Length == 0) {
			NewProfile();
		} else {
			string[] p = s.Split('|');
			int i = 0;
			finishedMissions = int.Parse(p[i++]);
			gold = int.Parse(p[i++]);
			silver = int.Parse(p[i++]);
			fuel = int.Parse(p[i++]);
			exp = int.Parse(p[i++]);
			repairsDone = int.Parse(p[i++]);
			Tutorial.SetStep(int.Parse(p[i++]));
			MissionGenerator.countryID = int.Parse(p[i++]);
			skills = ReadInts(p, ref i);
			structures = ReadInts(p, ref i);
			MissionGenerator.missionID = ReadInts(p, ref i);
			planes = new List<PlayerPlane>();
			foreach (string ps in GetList(PlaneKey(n))) {
				PlayerPlane pp = new PlayerPlane();
				pp.LoadFromString(ps);
				planes.Add(pp);
			}
			pilots = new Pilot[0];
			foreach (string ps in GetList(PilotKey(n))) {
				Pilot p1 = new Pilot();
				p1.LoadFromString(ps);
				AddPilot(p1);
			}
			Premium.LoadFromString(ObscuredPrefs.GetString(PremiumKey(n)));
		}
		initialized = true;
	}

	/// <summary>
	/// Starts with one workshop, hangar, barracks and fuel tank, and the nation's start planes with
	/// a new pilot on every seat; the fighter is set to fly.
	/// </summary>
	static void NewProfile() {
		finishedMissions = 0;
		gold = 20;
		silver = 300;
		fuel = 600;
		exp = 0;
		repairsDone = 0;
		skills = new int[(int)eSkills.num];
		structures = new int[(int)eBuilding.num];
		structures[(int)eBuilding.hangar] = 1;
		structures[(int)eBuilding.workshop] = 1;
		structures[(int)eBuilding.barracks] = 1;
		structures[(int)eBuilding.fuelTank] = 1;
		planes = new List<PlayerPlane>();
		pilots = new Pilot[0];
		for (int i = 0; i < startPlanes[nation].Length; i++) {
			PlayerPlane pp = new PlayerPlane();
			pp.prefabID = startPlanes[nation][i];
			pp.colorID = startPlanesColorID[nation];
			pp.state = i == 0 ? 1 : 0;
			pp.InitPilots();
			pp.InitUpgrades();
			pp.InitHP();
			ePilotSkill[] seats = pp.GetPilotTypes();
			for (int s = 0; s < pp.pilotsI.Length; s++) {
				Pilot p = new Pilot();
				p.Init(seats[s]);
				pp.SetPilot(s, AddPilot(p));
			}
			planes.Add(pp);
		}
		Tutorial.SetStep(eTutorial.activateSteering);
		MissionGenerator.Init();
		MissionGenerator.countryID = 0;
		Premium.ResetValues();
	}

	static string IntsString(int[] a) {
		string s = a.Length + "|";
		foreach (int v in a)
			s += v + "|";
		return s;
	}

	static int[] ReadInts(string[] p, ref int i) {
		int[] a = new int[int.Parse(p[i++])];
		for (int k = 0; k < a.Length; k++)
			a[k] = int.Parse(p[i++]);
		return a;
	}

	/// <summary>
	/// Writes prefix + 0, 1, ... and removes what an earlier, longer list left after them.
	/// </summary>
	static void SetList(string prefix, List<string> list) {
		for (int i = 0; i < list.Count; i++)
			ObscuredPrefs.SetString(prefix + i, list[i]);
		DeleteList(prefix, list.Count);
	}

	static List<string> GetList(string prefix) {
		List<string> list = new List<string>();
		while (ObscuredPrefs.HasKey(prefix + list.Count))
			list.Add(ObscuredPrefs.GetString(prefix + list.Count));
		return list;
	}

	static void DeleteList(string prefix, int from) {
		for (int i = from; ObscuredPrefs.HasKey(prefix + i); i++)
			ObscuredPrefs.DeleteKey(prefix + i);
	}

	static int SavedFinishedMissions(string values) { return values.Length == 0 ? 0 : int.Parse(values.Split('|')[0]); }

	static void LoadCommon() {
		if (commonLoaded)
			return;
		commonLoaded = true;
		string[] c = ObscuredPrefs.GetString(commonKey, string.Empty).Split('|');
		saveCloudUserId = c[0].Length > 0 ? uint.Parse(c[0]) : (uint)Random.Range(1, int.MaxValue);
		inAppPurchases = new List<string>();
		for (int i = 1; i < c.Length; i++)
			if (c[i].Length > 0)
				inAppPurchases.Add(c[i]);
		Premium.LoadFromCommonString(ObscuredPrefs.GetString(premiumCommonKey, string.Empty));
	}

	static void SaveCommon() {
		if (Platform.testVersionWithoutSaves)
			return;
		ObscuredPrefs.SetString(commonKey, saveCloudUserId + "|" + string.Join("|", inAppPurchases));
		ObscuredPrefs.SetString(premiumCommonKey, Premium.GetCommonSaveString());
	}

	/// <summary>
	/// Removes the nation's profile; choosing the nation again starts a new one.
	/// </summary>
	public static void DeleteSave() {
		DeleteNation(nation);
		initialized = false;
		ObscuredPrefs.Save();
	}

	/// <summary>
	/// Removes every nation's profile, and with deleteCommon also what the nations share (save user
	/// id, in-app purchases, premium mode).
	/// </summary>
	public static void DeleteAllSaves(bool deleteCommon) {
		for (int n = 0; n < nationIDs.Length; n++)
			DeleteNation(n);
		if (deleteCommon) {
			ObscuredPrefs.DeleteKey(commonKey);
			ObscuredPrefs.DeleteKey(premiumCommonKey);
			commonLoaded = false;
		}
		initialized = false;
		ObscuredPrefs.Save();
	}

	static void DeleteNation(int n) {
		ObscuredPrefs.DeleteKey(ValuesKey(n));
		ObscuredPrefs.DeleteKey(PremiumKey(n));
		DeleteList(PlaneKey(n), 0);
		DeleteList(PilotKey(n), 0);
	}

	// ---- cloud save

	/// <summary>
	/// The id made with the first profile on this device; it goes with the profile into the cloud
	/// and back.
	/// </summary>
	public static uint GetSaveCloudUserId() {
		LoadCommon();
		return saveCloudUserId;
	}

	/// <summary>
	/// The whole profile, all nations and what they share, as "key=value" lines of the saved keys.
	/// </summary>
	public static string ExportCloudSave() {
		Save();
		LoadCommon();
		SaveCommon();
		List<string> keys = new List<string> { commonKey, premiumCommonKey };
		for (int n = 0; n < nationIDs.Length; n++) {
			keys.Add(ValuesKey(n));
			keys.Add(PremiumKey(n));
			for (int i = 0; ObscuredPrefs.HasKey(PlaneKey(n) + i); i++)
				keys.Add(PlaneKey(n) + i);
			for (int i = 0; ObscuredPrefs.HasKey(PilotKey(n) + i); i++)
				keys.Add(PilotKey(n) + i);
		}
		string s = string.Empty;
		foreach (string key in keys)
			if (ObscuredPrefs.HasKey(key))
				s += key + "=" + ObscuredPrefs.GetString(key) + "\n";
		return s;
	}

	/// <summary>
	/// Replaces the whole profile with an exported one; the nation in use is read from it again.
	/// </summary>
	public static void ImportCloudSave(string save) {
		bool wasInitialized = initialized;
		DeleteAllSaves(true);
		foreach (string line in save.Split('\n')) {
			int i = line.IndexOf('=');
			if (i > 0)
				ObscuredPrefs.SetString(line.Substring(0, i), line.Substring(i + 1).TrimEnd('\r'));
		}
		ObscuredPrefs.Save();
		if (wasInitialized)
			Load(nation);
	}

	/// <summary>
	/// A new cloud account starts without the nations' progress; what the nations share stays.
	/// </summary>
	public static void DeleteSaveOnRegisterNewCloudAccount() {
		DeleteAllSaves(false);
	}

	public static string GetSavePreviewLabels() {
		string s = string.Empty;
		for (int n = 0; n < nationIDs.Length; n++)
			s += (n > 0 ? "\n" : string.Empty) + Trl.Get("tNationName_" + n);
		return s;
	}

	/// <summary>
	/// The finished missions of each nation in an exported save, a line each as the labels.
	/// </summary>
	public static string GetSavePreview(string save) {
		int[] m = FinishedMissionsInSave(save);
		string s = string.Empty;
		for (int n = 0; n < m.Length; n++)
			s += (n > 0 ? "\n" : string.Empty) + m[n];
		return s;
	}

	/// <summary>
	/// save1 is fully compatible when it has at least save2's missions in every nation, so taking
	/// it loses no progress.
	/// </summary>
	public static CloudSave_GameInterface.CompareSaveResult CompareSave(string save1, string save2) {
		int[] m1 = FinishedMissionsInSave(save1);
		int[] m2 = FinishedMissionsInSave(save2);
		for (int n = 0; n < m1.Length; n++)
			if (m1[n] < m2[n])
				return CloudSave_GameInterface.CompareSaveResult.SavesAreNotFullyCompatible;
		return CloudSave_GameInterface.CompareSaveResult.SavesAreFullyCompatible;
	}

	static int[] FinishedMissionsInSave(string save) {
		int[] m = new int[nationIDs.Length];
		foreach (string line in save.Split('\n'))
			for (int n = 0; n < m.Length; n++)
				if (line.StartsWith(ValuesKey(n) + "="))
					m[n] = SavedFinishedMissions(line.Substring(ValuesKey(n).Length + 1));
		return m;
	}
}
