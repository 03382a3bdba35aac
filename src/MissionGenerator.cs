/*
 * Builds the next mission and keeps it in static fields that other code reads. It picks a campaign
 * from the player's finished-mission count, loads that campaign's template and current mission,
 * and chooses a target country, an enemy nation and a location prefab. It then creates one
 * inactive squadron per task under a persistent "Mission Data" object, computes the rewards and
 * writes the briefing to a text mesh. A mission with missing equipment or no usable location is
 * rejected, and the next mission in the campaign is tried. Init must allocate missionID before any
 * mission is built, and SpawnObjects later activates what GenerateSquadrons created.
 */
using UnityEngine;
using System.Collections;

public class MissionGenerator : MonoBehaviour
{
	/// <summary>
	/// Set in Start; the static SetCampaign and PrintS go through it, so they need Start to have
	/// run.
	/// </summary>
	public static MissionGenerator instance;

	public bool initOnStart = true;
	/// <summary>
	/// Indexed by Player.GetNation(), so it needs one entry for each nation index the player can
	/// have.
	/// </summary>
	public NationCampaign[] regions;
	public TextMesh text;
	/// <summary>
	/// Print writes reward[3] down to reward[0] into these, so at least four entries are needed.
	/// </summary>
	public TextMesh[] textReward;
	/// <summary>
	/// Four slots; ReGenerateReward sets the base values and decides which campaign bonus and skill
	/// adds to which slot.
	/// </summary>
	public static int[] reward;
	/// <summary>
	/// One mission counter per campaign, indexed by campaignID; Init sizes it to six, one per
	/// campName entry.
	/// </summary>
	public static int[] missionID;
	/// <summary>
	/// Kept between missions so RestoreCountry can pick the same country again; InitCurrentMission
	/// sets it to -1 to make InitCountry choose again.
	/// </summary>
	public static int countryID;

	/// <summary>
	/// Indexes campName and missionID; the value also selects the extra reward and the premium
	/// check (5).
	/// </summary>
	public static int campaignID = -1;
	public static int locationID = 1;
	public static eTerrainH hType = eTerrainH.mountains;
	public int maxLocation = 7;
	public eTerrainH forceHType = eTerrainH.num;

	public static eCondition areaType;
	public static eNation enemyNation;
	public static Country country;
	public static GameObject missionData;

	public static CampaignTemplate campaignT;
	public static MissionTemplate missionT;
	public static Location location;
	public static GameObject locationPrefab;
	public static GameObject forestPrefab;

	public static bool train = false;

	/// <summary>
	/// Each name becomes the resource path "MISSIONS/CAMPAIGNS/Campaign_" + name.
	/// </summary>
	private static string[] campName = {"Tutorial","Base",  "Defense",  "Attack", "Naval", "Premium"};
	/// <summary>
	/// These three tables and townHue are indexed by (int)areaType, so eCondition values 0 to 4 map
	/// to their five entries.
	/// </summary>
	public static string[] missionMat = { "MATERIALS_ENGLAND", "MATERIALS_EUROPE", "MATERIALS_PACIFIC", "MATERIALS_WINTER", "MATERIALS_AFRICA" };
	public static string[] forestP    = { "FOREST_SUMMER", "FOREST_SUMMER", "FOREST_PALMS", "FOREST_WINTER", "FOREST_PALMS" };
	public static Color[]  townHue     = { new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 0f), new Color(0.95f, 0.98f, 1f, 0.65098039215686274509803921568627f), new Color(1.0f, 0.8627451f, 0.6862745f, 0.90f) };

	public static GameObject missionMaterials;

	public static eWeather weather = eWeather.morning;
	public static bool      nightMission = false;

	public static CampaignTemplate campaignTemplate;

	public static Task[] tasks;
	/// <summary>
	/// Holds up to 32 squadrons, filled by AddSquadron at index sNum.
	/// </summary>
	private static Squadron[] squadrons;
	private static NationCampaign nationCampaign;
	private TaskTemplate taskT;
	/// <summary>
	/// Next free slot in squadrons; GenerateSquadrons resets it to 0 before adding the new
	/// mission's squadrons.
	/// </summary>
	private static int sNum = 0;

	/// <summary>
	/// Stays -1 until GenerateSquadrons derives it from the finished-mission count.
	/// </summary>
	public static float townAADeleteMul = -1;

	//==============================================================
	public static bool bombersAssist = false;
	public static bool fightersAssist = false;

	public static bool usePlane1 = false;
	public static bool usePlane2 = false;
	public static bool usePlane3 = false;
	public static bool usePlane4 = false;

	/// <summary>
	/// GenerateSquadrons calls this so each new mission starts without assists or plane flags;
	/// SpawnObjects reads the two assist flags.
	/// </summary>
	public static void ResetTokens()
	{
		bombersAssist = false;
		fightersAssist = false;

		usePlane1 = false;
		usePlane2 = false;
		usePlane3 = false;
		usePlane4 = false;
	}
	//==============================================================

	private static Country testCountry = null;
	private static int testLocationID = -1;
	/// <summary>
	/// Cleared at the start of GenerateSquadrons and checked by InitCurrentMission right after it,
	/// so a call to MissingObjectForMission during squadron generation rejects the mission.
	/// </summary>
	private static bool missingEquipment = false;

	/// <summary>
	/// Runs as a coroutine: it makes sure the persistent holder exists, removes the previous
	/// mission's objects from it, waits a frame and then builds the mission.
	/// </summary>
	public IEnumerator Start()
	{
		instance = this;
		locationPrefab = null;
		campaignTemplate = GetComponent<CampaignTemplate>();

		if(missionData == null)
		{
			missionData = new GameObject();
			missionData.name = "Mission Data";
			DontDestroyOnLoad(missionData);
		}
		Transform[] allChildren = missionData.GetComponentsInChildren<Transform>();

		foreach (Transform child in allChildren)
		{
			// GetComponentsInChildren includes the holder's own transform, so the holder itself is
			// skipped and survives.
			if(child.gameObject != missionData) Destroy(child.gameObject);
		}
		// Destroy only takes effect at the end of the frame, so waiting one frame lets the old
		// squadrons go before new ones are parented to the holder.
		yield return null;

		if (initOnStart)
		{
			InitCampaignID();
			InitCurrentMission();
		}
	}

	/// <summary>
	/// Worked values: 0 to 2 finished missions give campaign 0 (Tutorial), 7, 14, 21 give 1 (Base),
	/// and any other count, such as 10, gives 2 (Defense).
	/// </summary>
	void InitCampaignID()
	{
		if (Player.finishedMissions < 3)
		{
			campaignID = 0;
		}
		else if (Player.finishedMissions % 7 == 0)
		{
			campaignID = 1;
		}
		else
		{
			campaignID = 2;
		}
	}

	/// <summary>
	/// Each rejection advances the mission index and calls this again with tries raised by one;
	/// tries only decides when the kept country is given up.
	/// </summary>
	void InitCurrentMission(int tries = 0)
	{
		GameObject campaiginObj = (GameObject)Resources.Load("MISSIONS/CAMPAIGNS/Campaign_" + campName[campaignID]);
		if (campaiginObj != null) campaignT = campaiginObj.GetComponent<CampaignTemplate>();
		// Wraps the index: in a campaign of 5 missions, a missionID of 5 goes back to 0.
		if (campaignT == null || missionID[campaignID] > campaignT.MissionsNum() - 1) missionID[campaignID] = 0;

		missionT = campaignT.GetMission(missionID[campaignID]);

		nationCampaign = regions[Player.GetNation()];

		// After a lap of the campaign with no mission fitting, the kept country is given up, so
		// InitCountry picks the country again.
		if (tries >= campaignT.MissionsNum()) countryID = -1;
		// Restoring first lets InitCountry keep the previous mission's country when its rules
		// allow.
		RestoreCountry();
		InitCountry();

		// Picked after the country because, for Germany, the enemy must be a nation present in
		// that country.
		enemyNation = GetRandomEnemyNation(country);

		GenerateSquadrons();

		if (missingEquipment)
		{
			Debug.Log("Missing equipment for mission! Generating other mission");
			// Skips to the next mission in the same campaign and regenerates from scratch; after a
			// lap without a fitting mission the country is picked again.
			missionID[campaignID]++;
			InitCurrentMission(tries + 1);
			return;
		}

		// Integer Random.Range excludes the upper bound, so one of the values 0 to 5 is picked.
		weather = (eWeather)Random.Range(0, 6);

		areaType = country.condition;

		// Base missions always use the fixed base prefab; other missions draw a random location
		// that fits the country's terrain.
		if (IsOurBaseMission())
		{
			locationPrefab = BaseLocation.GetBaseLocationPrefab();
			location = locationPrefab.GetComponent<Location>();
		}
		else
		{
			areaType = country.condition;
			LoadRandomLocationPrefab();
		}

		if (location == null) 
		{
			Debug.Log("Location for mission not found! Generating other mission");
			missionID[campaignID]++;
			InitCurrentMission(tries + 1);
			return;
		}

		// A desert mission at sea is treated as tropical, so the forest, materials and town hue
		// come from the tropical entries.
		if (areaType == eCondition.desert && location.terrainType == eTerrainType.sea) areaType = eCondition.tropical;

		forestPrefab = Resources.Load("MISSIONS/" + forestP[(int)areaType]) as GameObject;

		GenerateReward();
		Print();
	}

	/// <summary>
	/// Only advances the counter; InitCurrentMission wraps it to 0 when it passes the campaign's
	/// last mission.
	/// </summary>
	public static void MissionFinished()
	{
		missionID[campaignID]++;
	}
	//=======COMPABILITY==============================================
	public static void Init()
	{
		campaignID = 0;
		missionID = new int[6];
		for (int i = 0; i < 6; i++) missionID[i]=0 ;
	}

	/// <summary>
	/// Builds the first tutorial mission at the player's own base. Unlike InitCurrentMission it
	/// does not check missingEquipment or the location, and it generates squadrons after the
	/// briefing is printed.
	/// </summary>
	public void InitFirstMission()
	{
		Debug.Log("InitFirstMission");

		campaignID = 0;
		missionID[0] = 0;

		//------------------
		GameObject campaiginObj = (GameObject)Resources.Load("MISSIONS/CAMPAIGNS/Campaign_" + campName[campaignID]);
		if (campaiginObj != null) campaignT = campaiginObj.GetComponent<CampaignTemplate>();
		//------------------

		country = regions[Player.GetNation()].GetOurCountry();
		areaType = country.condition;
		locationPrefab = BaseLocation.GetBaseLocationPrefab();

		location = locationPrefab.GetComponent<Location>();

		enemyNation = GetRandomEnemyNation(country);

		missionT = campaignT.GetMission(missionID[campaignID]);

		forestPrefab = Resources.Load("MISSIONS/" + forestP[(int)areaType]) as GameObject;
		
		GenerateReward();
		Print();

		GenerateSquadrons();

	}
	//================================================================

	void LoadRandomLocationPrefab()
	{
		// Integer Random.Range gives a value from 0 to 10.
		hType = (eTerrainH)Random.Range(0, 11);

		int[] cmIDs = FillCurrentMissionLocationsIDs();

		// With no fitting location, location becomes null, so InitCurrentMission rejects the
		// mission and tries the next.
		if (cmIDs.Length == 0)
		{
			locationID = -1;
			location = null;
			return;
		}

		// A test location is used as given, even if it is not among the fitting ids.
		if (testLocationID >= 0)
			locationID = testLocationID;
		else locationID = cmIDs[Random.Range(0, cmIDs.Length)];

		locationPrefab = (GameObject)Resources.Load("MISSIONS/LOCATION_" + locationID);
		// If the chosen prefab is missing, a second random candidate is tried once.
		if (locationPrefab == null)
		{
			Debug.LogError("Not Found: MISSIONS/LOCATION_" + locationID);
			locationID = cmIDs[Random.Range(0, cmIDs.Length)];
			locationPrefab = (GameObject)Resources.Load("MISSIONS/LOCATION_" + locationID);
			if (locationPrefab == null)
				return;
		}

		location = locationPrefab.GetComponent<Location>();
	}

	/// <summary>
	/// Scans LOCATION_0 to LOCATION_maxLocation inclusive (8 resources with the default 7). It
	/// keeps ids whose Location passes the campaign template's check and whose terrain the current
	/// country has, so country must be set first.
	/// </summary>
	public int[] FillCurrentMissionLocationsIDs()
	{
		System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();

		for (int i = 0; i <= maxLocation; i++) 
		{
			GameObject prefab = (GameObject)Resources.Load("MISSIONS/LOCATION_"+i);
			Location loc;
			if (prefab != null) loc = prefab.GetComponent<Location>();
			else loc = null;

			if (loc != null && campaignTemplate.IsLocationOK(loc) && country.HasTerrain(loc.terrainType)) ids.Add(i);
		}
		return ids.ToArray();
	}

	/// <summary>
	/// England and Russia always fight Germany, Japan fights the US and the US fights Japan.
	/// Germany gets England or Russia at random, switched to the other when the country lacks the
	/// first pick. Any other nation gets the US.
	/// </summary>
	public eNation GetRandomEnemyNation(Country c)
	{
		eNation en = eNation.us;
		switch (Player.GetNation())
		{
			case Player.ENGLAND: en = eNation.ger; break;
			case Player.RUSSIA: en = eNation.ger; break;
			case Player.GERMANY:
				en = Random.Range(0, 2) > 0 ? eNation.en : eNation.rus;
				//specific for rus e.w. campaign
				if (c != null && !c.HasNation(en))
				{
					if (en == eNation.en) en = eNation.rus;
					else en = eNation.en;
				}
				break;
			case Player.JAPAN: en = eNation.us; break;
			case Player.USA: en = eNation.jap; break;
		}

		return en;
	}

	public static int  GetColorSetup()
	{
		// Night missions use setup 9, whatever the area type.
		if (nightMission) return 9;
		
		return GetColorSetup((int)areaType);
	}


	// 0---->1
	public static int  GetColorSetup(int i)
	{
		int areaTypeSettup = 0;
		switch(i){

		case 0 :
			areaTypeSettup = 1;
			break;
		case 1 :
			areaTypeSettup = 2;
			break;
		case 2 :
			areaTypeSettup = 3;
			break;
		case 3 :
			areaTypeSettup = 4;
			break;
		case 4 :
			areaTypeSettup = 5;
			break;
		default :
			break;
		}
		return areaTypeSettup;
	}

	public eCondition GetBaseAreaType()
	{
		return regions[Player.GetNation()].GetOurCountry().condition;
	}
	//---------------------------------------------------------

	public static void SetCampaign(int i)
	{
		campaignID = i;
		// Rebuilds the whole mission for the new campaign.
		instance.InitCurrentMission();
	}

	/// <summary>
	/// Mission type i maps to campaign i + 2: 0 is Defense, 1 Attack, 2 Naval and 3 Premium. It
	/// also clears any test overrides.
	/// </summary>
	public void SetMissionType(int i)
	{
		testCountry = null;
		testLocationID = -1;
		SetCampaign(i + 2);
	}
	public void SetMissionTypeWithTestCountry(int i, Country _testCountry)
	{
		testCountry = _testCountry;
		testLocationID = -1;
		SetCampaign(i + 2);
	}
	public void SetMissionTypeWithTestCountryAndLocation(int i, Country _testCountry, int _testLocationID)
	{
		testCountry = _testCountry;
		testLocationID = _testLocationID;
		SetCampaign(i + 2);
	}

	//===============================

	public static void RestoreCountry()
	{
		// nationCampaign is assigned in InitCurrentMission, so this needs that method to have run
		// before.
		country = nationCampaign.GetCountryByID(countryID);
	}

	private void InitCountry()
	{
		// The previous country is kept unless a test country is set, none was kept, or
		// finishedMissions % 7 is 1 (for example 8 or 15), which rotates the country.
		if (testCountry == null && country != null && (Player.finishedMissions % 7 != 1)) return;

		if (testCountry != null) country = testCountry;
		else
			if (IsOurBaseMission() || Player.finishedMissions < 3)
			{
				country = nationCampaign.GetOurCountry();
			}
			else if (missionT.GetTaskTemplate(0).IsOffensive())
			{
				country = nationCampaign.GetAttackCountry();
			}
			else
			{
				country = nationCampaign.GetProtectCountry();
			}

		countryID = country.countryID;

		Debug.Log("Country = " + country.countryID + " " + country.gameObject.name);
	}


	/// <summary>
	/// Follows the same branches as InitCountry but returns every candidate country instead of
	/// picking one.
	/// </summary>
	public Country[] TestGetCurrentTargetCountries()
	{
		if (IsOurBaseMission() || Player.finishedMissions < 3)
		{
			return new Country[] { nationCampaign.GetOurCountry() };
		}
		else if (missionT.GetTaskTemplate(0).IsOffensive())
		{
			return nationCampaign.GetAttackCountries();
		}
		else
		{
			return nationCampaign.GetProtectCountries();
		}
	}




	//==============================================================
	public void Print()
	{
		// Without a briefing text mesh nothing is shown, and the reward meshes are not touched
		// either.
		if (text == null) return;

		text.text = GetBriefing();
		// TextChanged is only sent while the mesh is active in the hierarchy.
		if (text.gameObject.activeInHierarchy) text.gameObject.SendMessage("TextChanged");

		int i = 4;
		// The post-decrement runs the loop for i = 3, 2, 1, 0.
		while (i-- > 0) { textReward[i].text = "" + reward[i]; }
	}

	public static bool IsPremiumMission()
	{
		return campaignID == 5;
	}

	public static string GetBriefing()
	{
		// Until a country and a location are chosen the briefing is empty.
		if (country == null || location == null) return string.Empty;
		string line = string.Empty;

		// Base missions show only the objectives; other missions first name the region and one
		// place.
		if(!IsOurBaseMission())
		{
			line += Trl.Get("tLocation") + "\n" + Trl.Get("tRegion_" + country.countryName);
			// A town name takes precedence; otherwise the first terrain type whose name the
			// country provides is used.
			if (IsTown())
			{
				line += ", " + Trl.GetFormat("tTown", country.GetTownName()) + ".";
			}
			else if ((location.terrainType == eTerrainType.river || location.terrainType == eTerrainType.delta) && country.GetRiverName() != string.Empty)  line += ", " + Trl.GetFormat("tRiver", country.GetRiverName()) + ".";
			else if (location.terrainType == eTerrainType.island && country.GetIslandName() != null)  line += ", " + Trl.GetFormat("tIsland", country.GetIslandName()) + ".";
			else if (location.terrainType == eTerrainType.islands && country.GetArchipelagoName() != null)  line += ", " + Trl.GetFormat("tIslands", country.GetArchipelagoName()) + ".";
			else if (location.terrainType == eTerrainType.canal && country.GetCanalName() != null)  line += ", " + Trl.GetFormat("tCanal", country.GetCanalName()) + ".";
			else if (location.terrainType == eTerrainType.sea && country.GetSeaName() != null)  line += ", " + Trl.Get(country.GetSeaName()) + ".";
		}


		return line + "\n" + GetTasksText();
	}

	public static string GetTasksText()
	{
		string text = Trl.Get("tMissionObjectives")+"\n";

		// Tasks with empty text are left out of the list.
		for (int i = 0; i < missionT.GetTasksNum(); i++) 
		{
			string taskText = missionT.GetTaskTemplate(i).GetText();
			if (taskText != string.Empty) text += "- " + taskText + "\n";
		}
		return text;
	}

	public void UpdateRewards()
	{
		GenerateReward();
		Print();
	}

	public void GenerateReward()
	{
		ReGenerateReward();
	}

	public static int GetCampaignTypeExtraReward(int campID)
	{
		// Bonuses per campaign: Defence 70, Attack 100, Naval 5, and the premium gold for Premium;
		// every other campaign gets none.
		if (campID == 2) return 70;  // Defence
		if (campID == 3) return 100;  // Attack
		if (campID == 4) return 5;  // Naval
		if (campID == 5) return GetPremiumMissionOrModeGoldReward();  // PREMIUM MISSION

		return 0;
	}

	/// <summary>
	/// Worked example: in Attack (3) with skills[7] = 2, reward[2] = 250 + 100 + 2 * 50 = 450. In
	/// Defence (2) with skills[5] = 1, reward[1] = 200 + 70 + 30 = 300.
	/// </summary>
	public static void ReGenerateReward()
	{
		// Allocated once and reused afterwards, so every call overwrites all four slots.
		if (reward == null) reward = new int[4];

		reward[0] = Platform.paidGame ? 10 : 0;
		reward[1] = 200;
		reward[2] = 250;
		reward[3] = 10;

		int extra = GetCampaignTypeExtraReward(campaignID);
		if(campaignID == 2) reward[1] += extra; // Defence
		if(campaignID == 3) reward[2] += extra; // Attack
		if(campaignID == 4) reward[3] += extra; // Naval
		if(campaignID == 5) reward[0] += extra; // PREMIUM MISSION

		if(MUI_data.Get(eCheck.missionLevelHard)) reward[3] += 10; // Extra M.Level Reward
		
		reward[1] += Player.skills[5] * 30; 
		reward[2] += Player.skills[7] * 50;
		reward[3] += Player.skills[6] * 2;

	}

	public static int GetPremiumMissionOrModeGoldReward()
	{
		// For example, a free game with skills[4] = 3 gives 20 + 9 = 29.
		int gold = Platform.paidGame ? 10 : 20;
		if(Player.skills != null) gold += Player.skills[4] * 3;
		return gold;
	}

	public static void PrintS()
	{
		instance.Print();
	}
	//TOWN----------------------------------------------

	public static Color GetTownHue()
	{
		return townHue[(int)areaType];
	}

	/// <summary>
	/// Each call instantiates the materials holder only to read its renderer's materials, then
	/// destroys it again.
	/// </summary>
	public static Material[] GetMissionMaterials()
	{
		// Each call creates a new instance of the materials holder just to read its renderer's
		// materials, and destroys it again; GetRoadMaterial calls this again.
		GameObject obj = MonoBehaviour.Instantiate(Resources.Load("MISSIONS/" + missionMat[(int)areaType]) as GameObject) as GameObject;

		Material[] mats = obj.GetComponent<Renderer>().materials;
		MonoBehaviour.Destroy(obj);
		return mats;
	}

	public static Material GetRoadMaterial()
	{
		Material[] mats = GetMissionMaterials();
		// The holder must have at least five materials: slot 3 is used for rail and slot 4 for
		// road.
		if (train) return mats[3];
		else return mats[4];
	}

	public static GameObject GetBridgePrefab()
	{
		if (train) return (GameObject)Resources.Load("BRIDGES/Bridge_steel_train");
		return (GameObject)Resources.Load("BRIDGES/Bridge_stone_road");
	}

	//=================================
	//=================================
	private Squadron AddBaloons(GameObject prefab, eParty party)
	{
		// Balloons start 900 up and are spread over a 333 by 333 area with random placement.
		Vector3 pos = new Vector3(0, 900, 0);
        Squadron squadron = AddSquadron(pos, prefab, party, new Vector3(333, 100, 333), true);
        squadron.randomR = true;
        squadron.formation = eFormation.square;
        squadron.spawnInArea = eSpawnArea.ground;
        return squadron;
	}

	private Squadron AddBoats(GameObject prefab, eParty party)
	{
        Vector3 pos = new Vector3(0, 0, 0);
        Squadron squadron = AddSquadron(pos, prefab, party, new Vector3(90, 0, 90), false);
        squadron.randomR = false;
        squadron.formation = eFormation.square;

        squadron.spawnInArea = (party == eParty.enemy) ? eSpawnArea.waterEnemy : eSpawnArea.water;
        return squadron;
	}

	private Squadron AddTrain(GameObject prefab, eParty party)
	{
        Vector3 pos = new Vector3(0, 0, 0);
        Squadron s = AddSquadron(pos, prefab, party, new Vector3(120, 0, 120), false);
		s.numInWaveStart = (1);
		s.wavesStart = (1);
		s.randomR = false;
		s.spawnInArea = eSpawnArea.road;
		s.onRoad = true;
		return s;
	}

	private Squadron AddConvoy(GameObject prefab, eParty party)
	{
        Vector3 pos = new Vector3(0, 0, 0);
        Squadron s = AddSquadron(pos, prefab, party, new Vector3(120, 0, 120), false);
        s.numInWaveStart = (1);
        s.wavesStart = (1);
        s.randomR = false;
        s.spawnInArea = eSpawnArea.road;
        s.onRoad = true;
        return s;
	}


	/// <summary>
	/// Enemy ground units keep a y rotation of 0 and friendly ones are turned to 180.
	/// </summary>
	private Squadron AddGroundObjects(GameObject prefab, eParty party)
	{
        Vector3 pos = new Vector3(0, 0, 0);
        Squadron s = AddSquadron(pos, prefab, party, new Vector3(80, 0, 60), true);

		Vector3 eul = s.transform.localEulerAngles;
		if (party == eParty.enemy) eul.y = 0;
		else eul.y = 180;

		s.transform.localEulerAngles = eul;

		s.randomR = false;
		s.formation = eFormation.square;
		s.spawnInArea = eSpawnArea.ground;
		return s;
	}

	private Squadron AddPlanes(GameObject prefab, eParty party)
	{
        // Planes start 3000 away on the z axis, in front for enemies and mirrored behind for
        // friends, at a random x within ±3000 and a height of 400 to 700.
        Vector3 pos = new Vector3(Random.Range(-3000, 3000), Random.Range(400, 700), 3000);
		if (party == eParty.friend) pos.z *= -1;
		Squadron s = AddSquadron(pos, prefab, party, new Vector3(80, 10, 80), false);
		s.formation = eFormation.v;
		return s;
	}

    //=============================
    private Squadron AddSquadron(Vector3 pos, GameObject prefab, eParty party, Vector3 spread, bool random)
    {
        GameObject go = new GameObject();
        // The object stays inactive until SpawnObjects activates it and sends StartSquadron.
        go.SetActive(false);
        Squadron squadron = go.AddComponent<Squadron>();
        go.name = "Sqaudron_" + sNum;
        squadron.ID = sNum;
        squadrons[sNum] = squadron;

        sNum++;
        go.transform.position = pos;
        // Zeroing x and z makes LookAt aim at the point above the map centre at the squadron's own
        // height, so it faces the centre level.
        pos.x = 0;
        pos.z = 0;
        go.transform.LookAt(pos);
        go.transform.parent = missionData.transform;

        squadron.prefab = prefab;
        squadron.party = party;
        squadron.spread = spread;
        squadron.randomXY = random;
        squadron.numInWaveStart = (taskT.num);
        squadron.wavesStart = (taskT.waves);

        if (taskT.type == eTask.protectFriend || taskT.type == eTask.destroyEnemy) squadron.isObjective = true;
        else squadron.isObjective = false;

        return squadron;
    }
    //===============================
    public static bool IsOurBaseMission()
    {
        // True when any task of the mission targets the player's own base.
        if (missionT == null) return false;
        for (int i = 0; i < missionT.GetTasksNum(); i++)
        {
            if (missionT.GetTaskTemplate(i).eType == eqType.ourBase) return true;
        }
        return false;
    }

	public static void MissingObjectForMission()
	{
		missingEquipment = true;
	}

	public static eqType GetTownType()
	{
		// When several tasks match, the last town-like task wins; with none the result is 0 cast
		// to eqType.
		if (missionT == null) return eqType._____PLANES__;
		int type = 0;

		for (int i = 0; i < missionT.GetTasksNum(); i++)
		{
			TaskTemplate tt = missionT.GetTaskTemplate(i);
			switch (tt.eType)
			{
				case eqType.refinery:
				case eqType.storage:
				case eqType.fuelTank:
				case eqType.factory:
				case eqType.airfield:
				case eqType.townAA:
				case eqType.headquaters:
				case eqType.coalMine:
				case eqType.ourBase:
					type = (int)tt.eType;
					break;
			}
		}

		return (eqType)type;
	}

	/// <summary>
	/// A narrower list than GetTownType: airfields, headquarters, coal mines and the base do not
	/// count as a town here.
	/// </summary>
	public static bool IsTown()
    {
        if (missionT == null) return false;
        bool res = false;

        for (int i = 0; i < missionT.GetTasksNum(); i++)
        {
            TaskTemplate tt = missionT.GetTaskTemplate(i);
            switch (tt.eType)
            {
                case eqType.refinery:
                case eqType.storage:
                case eqType.fuelTank:
                case eqType.factory:
                case eqType.townAA:
                    res = true;
                    break;
            }
        }

        return res;
    }

	/// <summary>
	/// The last matching task decides the party; a task type other than destroyEnemy or
	/// protectFriend leaves the earlier result.
	/// </summary>
	public static eParty GetTownParty()
	{
		eParty res = eParty.none;

		if (missionT == null) return res;
		
		for (int i = 0; i < missionT.GetTasksNum(); i++) 
		{
			TaskTemplate tt = missionT.GetTaskTemplate(i);
			switch (tt.eType)
			{
			case eqType.refinery:
			case eqType.storage:
			case eqType.fuelTank:
			case eqType.factory:
			case eqType.airfield:
			case eqType.townAA:
			case eqType.headquaters:
			case eqType.coalMine:
			case eqType.ourBase:
				if(tt.type == eTask.destroyEnemy) res = eParty.enemy;
			    if(tt.type == eTask.protectFriend) res = eParty.friend;
				break;
			}
		}

		return res;
	}

	/// <summary>
	/// Train, convoy and bridge tasks are only looked at when no town task has set a party.
	/// </summary>
	public static eParty GetTownBridgeParty()
	{
		eParty res = GetTownParty();

		if (res != eParty.none) return res;
		
		if (missionT == null) return res;
		
		for (int i = 0; i < missionT.GetTasksNum(); i++) 
		{
			TaskTemplate tt = missionT.GetTaskTemplate(i);
            switch (tt.eType)
            {
                case eqType.train:
                case eqType.trainFuel:
                case eqType.trainAmmo:
                case eqType.trainTanks:
                case eqType.convoyAmmo:
                case eqType.convoyFuel:
                case eqType.bridge:
                    if (tt.type == eTask.destroyEnemy) res = eParty.enemy;
                    if (tt.type == eTask.protectFriend) res = eParty.friend;
                    break;
			}
		}
		
		return res;
	}

	/// <summary>
	/// Resets the per-mission flags and squadrons, then builds one Task per template. Friendly
	/// tasks (protectFriend, ignoreFriend) use the player's nation and the rest use the enemy
	/// nation. The campaignTemplate flags set here record which features the mission contains.
	/// </summary>
	private void GenerateSquadrons()
	{
		ResetTokens();

		missingEquipment = false;
		campaignTemplate.ourBase = false;
		// Integer division happens before the float conversion; for example, 45 finished missions
		// give 44 / 20 = 2, so 2.0.
		townAADeleteMul = (Player.finishedMissions - 1) / 20;
		
		if (squadrons == null) squadrons = new Squadron[32]; 
		else Clear();

		campaignTemplate.Clear();
		train = false;

		tasks = new Task[missionT.GetTasksNum()];
		sNum = 0;

		for (int i = 0; i < missionT.GetTasksNum(); i++)
		{
			taskT = missionT.GetTaskTemplate(i);
			tasks[i] = new Task();
            tasks[i].type = taskT.type;
            tasks[i].eType = taskT.eType;
			// Total units to count: for example, 4 per wave over 3 waves is 12.
			tasks[i].num = (taskT.num * taskT.waves);

			eParty party = eParty.enemy;
			eNation nation = enemyNation;

			if (taskT.type == eTask.protectFriend || taskT.type == eTask.ignoreFriend)
			{
				party = eParty.friend;
				nation = (eNation)Player.GetNation();
			}

			switch (taskT.eType)
			{
                case eqType.baloon:
                    tasks[i].squadron = AddBaloons(ArmyManager.Get(nation, taskT.eType), party);
                    campaignTemplate.tanks = true;
                    break;

				case eqType.fighter:
					tasks[i].squadron = AddPlanes(ArmyManager.Get(nation, taskT.eType), party);
					tasks[i].squadron.radioMsg = eRadio.enemyFightersApproaching;
					break;
				case eqType.tBomber:
					tasks[i].squadron = AddPlanes(ArmyManager.Get(nation, taskT.eType), party);
					tasks[i].squadron.radioMsg = eRadio.enemyBombersApproaching;
					break;
				case eqType.hBomber:
					tasks[i].squadron = AddPlanes(ArmyManager.Get(nation, taskT.eType), party);
					// Heavy bombers keep the random position but always fly at 700.
					Vector3 semPos = tasks[i].squadron.transform.position;
					semPos.y = 700;
					tasks[i].squadron.transform.position = semPos;
					tasks[i].squadron.radioMsg = eRadio.enemyBombersApproaching;
					break;

				case eqType.tank:
				case eqType.static_aa:
				case eqType.vehicle_aa:
				case eqType.truck:
					tasks[i].squadron = AddGroundObjects(ArmyManager.Get(nation, taskT.eType), party);
					campaignTemplate.tanks = true;
					break;

				case eqType.convoyAmmo:
				case eqType.convoyFuel:
				case eqType.convoyTanks:
					tasks[i].squadron = AddConvoy(ArmyManager.Get(nation, taskT.eType), party);
					tasks[i].convoy = true;
					campaignTemplate.road = true;
					break;
				case eqType.train:
				case eqType.trainFuel:
				case eqType.trainAmmo:
				case eqType.trainTanks:
					tasks[i].squadron = AddTrain(ArmyManager.Get(nation, taskT.eType), party);
					tasks[i].train = true;
					train = true;
					campaignTemplate.road = true;
					break;




				case eqType.boat:
					tasks[i].squadron = AddBoats(ArmyManager.Get(nation, taskT.eType), party); 
					campaignTemplate.boats = true;
					break;
				case eqType.cutter:
				case eqType.destroyer:
				case eqType.cruiser:
				case eqType.carrier:
				case eqType.ship:
					tasks[i].squadron = AddBoats(ArmyManager.Get(nation, taskT.eType), party);
					campaignTemplate.ships = true;
					break;
				// Bridge, town, airfield and base tasks create no squadron; they only set flags on
				// the task and the campaign template.
				case eqType.bridge:
					tasks[i].bridge = true;
					campaignTemplate.bridge = true;
					break;
				case eqType.refinery:
                case eqType.storage:
                case eqType.fuelTank:
                case eqType.factory:
                case eqType.coalMine:
					tasks[i].factory = true;
					campaignTemplate.town = true;
					break;
                case eqType.headquaters:
                    tasks[i].factory = true;
                    campaignTemplate.town = true;
                    break;
				case eqType.airfield:
					tasks[i].airfield = true;
					campaignTemplate.town = true;
					break;
				case eqType.townAA:
					tasks[i].aa = true;
					campaignTemplate.town = true;
					break;

				case eqType.ourBase:
					tasks[i].factory = true;
					campaignTemplate.ourBase = true;
					break;

			}



		}

		// Night only for town missions after 5 finished missions with an odd count: 7 gives night,
		// while 5 and 8 do not.
		nightMission = campaignTemplate.town && Player.finishedMissions > 5 && Player.finishedMissions % 2 == 1;
	}

	/// <summary>
	/// Resets every task, then activates and starts each squadron built by GenerateSquadrons.
	/// Assist squadrons are added from resources at negative z, on the friendly side.
	/// </summary>
	public static void SpawnObjects()
	{
		foreach (Task t in tasks) if(t != null) t.Reset();

		foreach (Squadron s in squadrons) if(s != null)
		{
			s.gameObject.SetActive(true);
			s.gameObject.SendMessage("StartSquadron");
		}
		Vector3 pos = Vector3.zero;
		GameObject go = null;

		if (bombersAssist)
		{
			pos = new Vector3(-3000, 700, -8000);
			go = MonoBehaviour.Instantiate((GameObject)Resources.Load("PLANES/BombersSquadron"+Player.GetNationID()), pos, Quaternion.identity);
			go.SendMessage("StartSquadron");
		}
		if (fightersAssist)
		{
			pos = new Vector3(3000, 400, -4000);
			go = MonoBehaviour.Instantiate((GameObject)Resources.Load("PLANES/FightersSquadron" + Player.GetNationID()), pos, Quaternion.identity);
			go.SendMessage("StartSquadron");
		}
	}

	public static void SpawnSecondaryFighters(int count)
	{
		// Enemy fighters in two waves of count planes each, starting 3000 ahead at a random x
		// within ±1000.
		Vector3 pos = new Vector3(Random.Range(-1000, 1000),Random.Range(400, 700), 3000);
		GameObject go = MonoBehaviour.Instantiate((GameObject)Resources.Load("PLANES/SecondaryObjectiveSquadron"), pos, Quaternion.identity);
		Squadron ss = go.GetComponent<Squadron>();
		ss.waves = 2;
		ss.numInWaveStart = count;
		ss.numInWave = count;
		ss.prefab = ArmyManager.Get(enemyNation, eqType.fighter);  
		ss.party = eParty.enemy;
		ss.StartSquadron();
	}

	/// <summary>
	/// Destroys the previous squadron objects; the array slots are reused from index 0 by the next
	/// generation.
	/// </summary>
	private void Clear()
	{
		if (squadrons == null) return;
		foreach (Squadron s in squadrons)
			if (s != null) Destroy(s.gameObject);
	}

	/// <summary>
	/// Loads default textures ahead of time for each squadron prefab that has a ChangeMaterial
	/// component.
	/// </summary>
	public static void PreloadMaterials()
	{
		foreach(Squadron s in squadrons)
		{
			if (s == null || s.prefab == null) continue;
			ChangeMaterial cm = s.prefab.GetComponent<ChangeMaterial>();
			if(cm != null) cm.LoadDefaultTexture();
		}
	}
}
