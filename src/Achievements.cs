using UnityEngine;

/// <summary>
/// Progress toward the achievements of the current nation, indexed by eAchievementType and kept in
/// PlayerPrefs per nation.
/// </summary>
public class Achievements
{
	/// <summary>
	/// Count that completes each achievement, by eAchievementType.
	/// </summary>
	static int[] goal = { 0, 200, 100, 100, 100, 30, 50, 100, 30, 40, 10, 20, 30 };
	static int[] progress;

	static string Key(int i) { return "Achievement_" + Player.GetNation() + "_" + i; }

	static int[] Progress()
	{
		if (progress == null)
		{
			progress = new int[(int)eAchievementType.num];
			for (int i = 0; i < progress.Length; i++) progress[i] = PlayerPrefs.GetInt(Key(i), 0);
		}
		return progress;
	}

	static void Add(eAchievementType t)
	{
		int i = (int)t;
		Progress()[i]++;
		PlayerPrefs.SetInt(Key(i), progress[i]);
	}

	/// <summary>
	/// A nation was chosen: its own progress is read on the next use.
	/// </summary>
	public static void Init_FromInitNationOnClick()
	{
		progress = null;
	}

	public static void HullDestroyed(Hull h)
	{
		switch (h.type)
		{
			case eHull.plane:
				Add(eAchievementType.destroyPlanes);
				if (h.radarType == eRadarType.triangle) Add(eAchievementType.destroyFighters);
				if (h.radarType == eRadarType.diamond) Add(eAchievementType.destroyBombers);
				return;
			case eHull.baloon:
				Add(eAchievementType.baloons);
				return;
			case eHull.ship:
				Add(eAchievementType.destroyShips);
				return;
			case eHull.vehicle:
				Add(eAchievementType.destroyVechicles);
				break;
			default:
				Add(eAchievementType.destroyStructures);
				break;
		}
		if (h.GetComponentInChildren<CannonAI>() != null) Add(eAchievementType.AA);
	}

	public static void EndMission(bool solo)
	{
		Add(eAchievementType.finishMissions);
		if (solo) Add(eAchievementType.finishSoloMissions);
	}

	/// <summary>
	/// Mean share done over all achievements, 0 to 1; skills and planes count what the player holds.
	/// </summary>
	public static float GetTotalProgressF()
	{
		int[] p = Progress();
		float sum = 0;
		for (int i = 1; i < goal.Length; i++)
		{
			int v = p[i];
			if (i == (int)eAchievementType.skills) v = Player.GetAllSkillsCount();
			if (i == (int)eAchievementType.planes) v = Player.GetPlanesCount();
			sum += Mathf.Min(1f, (float)v / goal[i]);
		}
		return sum / (goal.Length - 1);
	}
}
