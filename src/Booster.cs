/*
 * A timed booster stores its start as minute, hour and day of month, with its length in minutes,
 * and saves to and loads from a pipe-separated string.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Booster
{
	public eBooster type;
	public int startMin;
	public int startHour;
	public int startDay;
	public int time;

	public bool Expired()
	{
		return TimeToEnd() < 1;
	}

	public float Progress()
	{
		return (time-TimeToEnd())*1f/time;
	}

	/// <summary>
	/// A current day of month below startDay counts as the next month of 30 days; for example,
	/// start day 29 and today 2 give (32 - 29) × 1440 = 4320 minutes, plus the hour and minute
	/// differences.
	/// </summary>
	public int TimeToEnd()
	{
		int min = 0;
		int curMin = DateTime.Now.Minute;
		int hour = DateTime.Now.Hour;
		int day = DateTime.Now.Day;
		if (day>startDay)
		{
			min += (day-startDay)*24*60;
		}
		else if (day<startDay)
		{
			day += 30;
			min += (day-startDay)*24*60;
		}
		min += (hour-startHour)*60;
		min += (curMin-startMin);
		return Mathf.Max(0, time-min);
	}

	public string GetSaveString()
	{
		return (int)type + "|" + startMin + "|" + startHour + "|" + startDay + "|" + time + "|";
	}

	/// <summary>
	/// Reads five fields starting at index, in the order GetSaveString writes them.
	/// </summary>
	public void Load(string[] data, int index)
	{
		type = (eBooster)int.Parse(data[index++]);
		startMin = int.Parse(data[index++]);
		startHour = int.Parse(data[index++]);
		startDay = int.Parse(data[index++]);
		time = int.Parse(data[index]);
	}
}
