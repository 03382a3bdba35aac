using System;
using UnityEngine;

/// <summary>
/// The first mission finished on a new day earns a random token.
/// </summary>
public class DailyReward
{
	public static void FinishedMission()
	{
		string today = DateTime.Now.ToString("yyyy-MM-dd");
		string key = "DailyReward_" + Player.GetNation();
		if (PlayerPrefs.GetString(key, string.Empty) == today) return;
		PlayerPrefs.SetString(key, today);
		Premium.AddToken(Premium.GetRandomTokenType());
	}
}
