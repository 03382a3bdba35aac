/*
 * Builds a mission briefing at most once per campaign, using static per-campaign flags as the
 * gate. Each call either returns nothing or sends radio message keys and returns matching
 * translated text. Init must run before GetBriefing, which reads mission state held by
 * MissionGenerator.
 */
using UnityEngine;

public class BriefingGenerator : MonoBehaviour 
{
	/// <summary>
	/// One flag per campaign ID, indexes 0 to 6; true means that campaign's briefing is still owed.
	/// </summary>
	public static bool[] callRadio;

	public BriefingGenerator()
	{
	}

    public static void Init()
    {
        callRadio = new bool[7];
        for (int i = 0; i < 7; i++)
        {
            callRadio[i] = true;
        }
    }

	public static string GetBriefing()
	{
        if (!callRadio[MissionGenerator.campaignID])
        {
            return string.Empty;
        }

        // The flag is cleared before any text is built, so a repeat call for the same campaign
        // returns empty.
        callRadio[MissionGenerator.campaignID] = false;

        string briefing = string.Empty;
        // A template's own briefing key takes priority, and no radio messages are sent for it.
        if (MissionGenerator.missionT.briefing != string.Empty) 
		{
            return briefing + Trl.Get(MissionGenerator.missionT.briefing);
        }

        // Only the first task picks the briefing.
        TaskTemplate target = MissionGenerator.missionT.tasks[0].GetComponent<TaskTemplate>();
        if (target.eType == eqType.ourBase)
        {
            int variant = Random.Range(0, 5);
            briefing += Trl.Get("t_Briefing_BaseAttacked_" + variant);
            Radio.Stop();
            Radio.MessageB("Briefing_BaseAttacked_" + variant);
            return briefing;
        }

		string general = TaskTemplate.GetTaskGeneral(target.type, target.eType);
		string spec    = TaskTemplate.GetTaskBriefing(target.type, target.eType);

		string cname   = MissionGenerator.country.countryName;
		// Integer Random.Range excludes the upper bound: rndc is 1..4, and variant above is 0..4.
		int rndc       = Random.Range(1, 5);
		
        Radio.Stop();
        // True when finishedMissions is 1, 8, 15 and so on.
        if (Player.finishedMissions % 7 == 1)
        { 
            Radio.MessageB("FlyOver_" + cname);
        }
		Radio.MessageB("BriefingCom_" + Player.GetNationID() + "_" + general);
		if (spec != string.Empty)
		{
			Radio.MessageB(spec);
		}
		if (MissionGenerator.missionT.bombs)
		{ 
			Radio.MessageB("BriefingBomber_" + rndc);
		}

        if (Player.finishedMissions % 7 == 1)
        {
            briefing = briefing + Trl.Get("t_FlyOver_" + cname) + "\n";
        }
        // Text keys mirror the radio keys above with a "t_" prefix, so both must change together.
        briefing = briefing + Trl.Get("t_BriefingCom_" + Player.GetNationID() + "_" + general) + " ";
		if (spec != string.Empty)
		{
			briefing = briefing + Trl.Get("t_" + spec) + " ";
		}
		if (MissionGenerator.missionT.bombs)
		{
			briefing = briefing + Trl.Get("t_BriefingBomber_" + rndc) + " ";
		}

        return briefing;
	}
}
