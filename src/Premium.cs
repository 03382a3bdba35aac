/*
 * Holds static, game-wide state for premium time, tokens, timed boosters, the daily challenge and
 * a gold bank, plus the text and materials shown for them. Gameplay code reports events through
 * HullDestroyed, EndMission, MakeUpgrade, LearnSkill and BuildStructure, which advance the daily
 * challenge only while it is active for today. Tokens live in a fixed int array where 0 marks a
 * free slot, and boosters live in a 32-slot array whose expired entries count as free. Per-save
 * state round-trips through GetSaveString and LoadFromString as a pipe-separated string, while the
 * premium end date goes through the separate common save string.
 */
using UnityEngine;
using System;


public class Premium : MonoBehaviour
{
    public static int   videoRewardRandomBoosterTimeMin = 15;
    public static int   rewardWithoutAdsRandomBoosterTimeMin = 30;

    public static int bankRewardFromMission = 15;
    public static int minimumBankValueToPurchaseWithdraw = 400;
    /// <summary>
    /// Evaluates to 600, one and a half times the withdraw minimum; the multiply runs before the
    /// integer divide, so nothing is truncated.
    /// </summary>
    public static int bankValueToPurchaseWithdrawReminder = minimumBankValueToPurchaseWithdraw * 3 / 2;
    public static int bankNationsExchangeCommisionPercent = 10;

    /// <summary>
    /// Each slot holds an eToken value cast to int, with 0 meaning empty; stays null until the
    /// first token is added or loaded.
    /// </summary>
    public static int[] tokens;
    /// <summary>
    /// Created with 32 slots on first add; null or expired entries are treated as free and are
    /// skipped by every lookup.
    /// </summary>
    public static Booster[] boosters;

    


    /// <summary>
    /// GetRandomTokenType draws uniformly from this pool before applying its substitutions.
    /// </summary>
    public static eToken[] randomTokens = new eToken[]
    {
        eToken.healAll,
        eToken.fixAll,

        eToken.doubleSilver,
        eToken.doubleFuel,
        eToken.doubleGold,
        eToken.upgrade,
        eToken.learnSkill,

        eToken.callBombers,
        eToken.callFighters,

        eToken.usePlane1,
        eToken.usePlane2,
        eToken.usePlane3,
        eToken.usePlane4
    };


    /// <summary>
    /// Day of year of the last finished premium mission; -1 never equals a day of year, so the
    /// first check always passes.
    /// </summary>
    public static int  lastPremiumMissionDay = -1;
    /// <summary>
    /// The last day of premium time is kept as separate fields; a zero year means no premium,
    /// because any current year is greater.
    /// </summary>
    public static int  premiumDay = 0;
    public static int  premiumMonth = 0;
    public static int  premiumYear = 0;

    /// <summary>
    /// GetTokenPlane indexes this as token index plus four per nation, so each nation has a block
    /// of four entries; empty strings are slots with no plane.
    /// </summary>
    public static string[] planes = new string[]
    {
        "",//  0 none
        "",//  1
        "",//  2
        "",//  3
        "Ef__Spitfire_IX",//  4
        "Es__Tempest",//  5

        "Eb__Wellington",//  6
        "Eb__Lancaster",//  7 

        "Rs__Lagg3",//  8
        "Rs__La_5FN",//  9

        "Rs__IL2M",// 10
        "Rb__PE2",// 11

        "Gs__BF110",// 12 
        "Gs__Me262",// 13

        "Gs__Do335",// 14
        "Gb__He111",// 15
        "",// 16
        "",//  17
        "",//  18
        "",//  19
    };

    /// <summary>
    /// Gold held aside for later withdrawal; AddGoldToBank clamps it, so it never goes below zero.
    /// </summary>
    static int bank = 0;
    static int colorEditorLevel = 0;


    // Daily challenge
    static int dailyChallengeType = 0; // eDailyChallenges
    /// <summary>
    /// Target count for today's challenge, set per challenge type by StartDC.
    /// </summary>
    static int dailyChallengeGoal = 0;
    static int dailyChallengeProgress = 0;
    static int dailyChallengeDay = 0; // day of year
    /// <summary>
    /// Number of completed challenges; each one adds 2 to the base of later rewards in StartDC.
    /// </summary>
    static int finishedDailyChallenges = 0;
    static int dailyChallengeReward = 0;



    /// <summary>
    /// Allows one premium mission per calendar day by comparing today's day of year with the day
    /// recorded by FinishedPremiumMission.
    /// </summary>
    public static bool  IsPremiumMissionAvailable()
    {
        int day = DateTime.Now.DayOfYear;
        if(day == lastPremiumMissionDay)
            return false;
        return true;
    }
    //            ---

    public static void  FinishedPremiumMission()
    {
        lastPremiumMissionDay = DateTime.Now.DayOfYear;
    }


    public static bool  IsPremiumMode()
    {
        if(Platform.paidGame)
            return true;

        // Compares year, then month, then day against the stored end, so premium stays on through
        // the whole end day; with an end of month 3, day 10 in the current year it is still on at
        // day 10 and off at day 11.
        int  year = DateTime.Now.Year;
        if(year > premiumYear)
            return false;
        if(year < premiumYear)
            return true;

        int  month = DateTime.Now.Month;
        if(month > premiumMonth)
            return false;
        if(month < premiumMonth)
            return true;

        int  day = DateTime.Now.Day;
        if(day > premiumDay)
            return false;

        return true;
    }
    //            ---      

    public static void  AddPremiumModeDays(int  days)
    {
        // Any negative count ends premium at once, since a zero year fails the year comparison in
        // IsPremiumMode.
        if(days < 0)
        {
            premiumYear = 0;
            return;
        }

        Debug.Log("SetPremium days: " + days);

        DateTime  date;
        // Active premium is extended from its end date so remaining days are kept; expired premium
        // starts counting from today.
        if(IsPremiumMode())
            date = GetPremiumModeEndDate();
        else
            date = DateTime.Now;

        date = date.AddDays(days);

        premiumDay = date.Day;
        premiumMonth = date.Month;
        premiumYear = date.Year;

        Debug.Log("SetPremium date: " + date.ToString("d"));

        // The mission reward is regenerated and reprinted after every change of the end date.
        MissionGenerator.ReGenerateReward();
        MissionGenerator.PrintS();
    }
    //            ---      

    public static string  GetPremiumModeText()
    {
        if(IsPremiumMode())
            return Trl.GetFormat("tPremiumModeOn", GetPremiumModeEndDate().ToString("d"));
        else
            return Trl.Get("tPremiumModeInfoIAP");
    }
    //            ---

    public static DateTime  GetPremiumModeEndDate()
    {
        // When Platform.paidGame is set, the end date is a rolling value one year ahead.
        if(Platform.paidGame)
            return DateTime.Now.AddDays(365);

        // If the stored fields don't form a valid date, as with the all-zero reset values, the
        // constructor throws; the error is logged and a date 365 days ahead is returned.
        try
        {
            return new DateTime(premiumYear, premiumMonth, premiumDay);
        }
        catch(Exception e)
        {
            Debug.LogError("System.DateTime exception " + e);
            return DateTime.Now.AddDays(365);
        }
    }
    //            ---

    public static string  GetPremiumModeLeftTimeText(bool longFormat)
    {
        DateTime  end = GetPremiumModeEndDate();
        // Moves the end to the last second of its day, so the final day counts in full, matching
        // IsPremiumMode.
        end = new DateTime(end.Year, end.Month, end.Day, 23, 59, 59);
        // Clamped at zero, so an end date in the past shows zero minutes.
        int       minutes = Mathf.Max((int)(end - DateTime.Now).TotalMinutes, 0);

        return GetTimeLeftText(minutes, longFormat);
    }
    //            ---

    public static string  GetTokenPlane(int  t)
    {
        // With nation 1 and t 1 the index is 5, the second entry of that nation's block of four.
        return planes[t + 4 * Player.GetNation()];
    }
    //            --- 

    public static string  GetTokenMaterialPath(int  t)
    {
        string  ex = string.Empty;
        // Token ids above 40 have a per-nation material, so the nation id is appended to the path.
        if(t > 40)
            ex = "_" + Player.GetNationID();

        return "TOKENS/Token_" + t + ex;
    }
    //            --- 

    public static Material  GetTokenMaterial(int  t)
    {
        return Resources.Load(GetTokenMaterialPath(t)) as Material;
    }
    //            --- 

    public static eToken  GetRandomTokenType()
    {
        // A healing or repair token is forced when more than two pilots are wounded or more than
        // two planes are damaged and no such token is held.
        if(Nurse.GetWoundedPilotsCount() > 2 && !HasToken(eToken.healAll))
            return eToken.healAll;

        if(Mechanic.GetDamagedPlanesCount() > 2 && !HasToken(eToken.fixAll))
            return eToken.fixAll;


        eToken type = randomTokens[UnityEngine.Random.Range(0, randomTokens.Length)];

        // increase a chance to get not owned token
        if(GetTokenCount(type) > 1) 
            type = randomTokens[UnityEngine.Random.Range(0, randomTokens.Length)];
        if(GetTokenCount(type) > 1) 
            type = randomTokens[UnityEngine.Random.Range(0, randomTokens.Length)];

        // Double-reward tokens are swapped for other types when the matching resource is already
        // high or that token is already owned; the checks run in this order.
        if(type == eToken.doubleGold && Player.GetGold() > 50)
            type = eToken.fixAll;

        if(type == eToken.doubleGold && HasToken(eToken.doubleGold))
            type = eToken.usePlane1;

        if(type == eToken.doubleSilver && Player.GetSilver() > 500)
            type = eToken.callBombers;

        if(type == eToken.doubleFuel && Player.GetFuel() > 1500)
            type = eToken.callFighters;

        if(type == eToken.doubleSilver && HasToken(eToken.doubleSilver))
            type = eToken.upgrade;

        if(type == eToken.doubleFuel && HasToken(eToken.doubleFuel))
            type = eToken.fixAll;

        // eToken.num means no token, and AddToken ignores it, so the caller gets nothing when the
        // final type is still held two or more times.
        if(GetTokenCount(type) > 1)
            return eToken.num;

        return type;
    }
    //            --- 

    public static string  GetTokenName(int  t)
    {
        return GetTokenName(t, true);
    }
    //            ---

    public static string  GetTokenName(int  t, bool addActive)
    {
        string ex  = string.Empty;
        string act = string.Empty;
        // Only ids above 40 get the nation suffix and, when asked, the active marker from IsUsed.
        if(t > 40) 
        {
            ex = "_" + Player.GetNationID();
            if(addActive && IsUsed(t))
                act = "  -  " + Trl.Get("tTokenActive");
        }

        return Trl.Get("tToken_" + t + ex) + act;
    }
    //            --- 

    public static bool  IsUsed(int  t)
    {
        // Ids 41 to 46 map to the assist and plane-use flags on MissionGenerator; for every other
        // id this returns false.
        return 
           (MissionGenerator.usePlane1  && t == 43) || 
           (MissionGenerator.usePlane2  && t == 44) || 
           (MissionGenerator.usePlane3  && t == 45) || 
           (MissionGenerator.usePlane4  && t == 46) || 
           (MissionGenerator.bombersAssist  && t == 41) || 
           (MissionGenerator.fightersAssist  && t == 42)
           ;
    }
    //            --- 

    public static string  GetTokenDescription(int  t)
    {
        string  ex = string.Empty;
        if(t > 40) 
            ex = "_" + Player.GetNationID();

        return Trl.Get("tToken_" + t + ex + "_D");
    }
    //            ---   

    //            --- 

    //            ---

    public static int  GetAllTokensCount()
    {
        // Counts occupied slots rather than distinct types, so two copies of one token count as
        // two.
        if(tokens == null)
            return 0;

        int  r = 0;
        for(int  i = 0; i < tokens.Length; i++)
            if(tokens[i] > 0)
                r++;

        return r;
    }
    //            --- 

    public static bool  HasToken(eToken type)
    {
        if(tokens == null)
            return false;

        for(int  i = 0; i < tokens.Length; i++)
            if(tokens[i] == (int)type)
                return true;

        return false;
    }
    //            ---

    public static int  GetTokenCount(eToken type)
    {
        if(tokens == null)
            return 0;

        int  r = 0;
        for(int  i = 0; i < tokens.Length; i++)
            if(tokens[i] == (int)type)
                r++;

        return r;
    }
    //            --- 

    static void  InitTokens()
    {
        // Allocates 1024 slots, all 0, meaning empty.
        tokens = new int[1024];

        for(int  i = 0; i < tokens.Length; i++)
            tokens[i] = 0;
    }
    //            ---

    public static void  AddToken(eToken  type)
    {
        // num (no token) is never stored.
        if(type == eToken.num)
            return;

        if(tokens == null) InitTokens();

        // Fills the first empty slot; when all 1024 slots are taken, the token is dropped without
        // notice.
        for(int  i = 0; i < tokens.Length; i++)
            if(tokens[i] == 0)
        {
            tokens[i] = (int)type;
            return;
        }
    }
    //            --- 

    public static bool  RemoveToken(eToken  type)
    {
        if(tokens == null) 
            return false;

        // Clears only the first matching slot, so each call removes one of several identical
        // tokens.
        for(int  i = 0; i < tokens.Length; i++)
            if(tokens[i] == (int)type)
        {
            tokens[i] = 0;
            return true;
        }

        return false;
    }
    //            --- 

    //            --- 

    //            --- 

    //            --- 
    //            ---

    public static int  GetBoostersCount()
    {
        if(boosters == null)
            return 0;

        int  count = 0;
        // Counts only live boosters, skipping null and expired slots.
        foreach(Booster  b in boosters)
            if(b != null && !b.Expired())
            {
                count++;
            }

        return count;
    }
    //            --- 

    public static Material  GetBoosterMaterial(int  t)
    {
        return Resources.Load("TOKENS/Booster_" + t) as Material;
    }
    //            --- 

    public static string  GetBoosterName(int  i)
    {
        return Trl.Get("tBooster_" + i);
    }
    //            --- 

    public static string  GetBoosterDescription(int  i, bool  addTime)
    {
        string  t = string.Empty;
        // Remaining time is appended only when asked and when the booster is active.
        if(addTime && HasBooster(i))
            t = "\n" + Trl.Get("tRemainingTime") + ": " + GetBoosterTimeText((eBooster)i, true);

        return Trl.Get("tBooster_" + i + "_D") + t;
    }
    //            --- 

    public static string  GetBoosterTimeText(eBooster  i, bool  longFormat)
    {
        Booster  b = GetBooster(i);
        if(b != null)
            return GetTimeLeftText(b.TimeToEnd(), longFormat);

        return string.Empty;
    }
    //            --- 

    public static string  GetTimeLeftText(int  totalMinutes, bool  longFormat)
    {
        // In short format, totals of two or more days get an extra hour before splitting. For
        // example, 3000 minutes becomes 3060, giving 2 days, 3 hours and 0 minutes, while long
        // format gives 2 days, 2 hours and 0 minutes.
        int  days = totalMinutes / 60 / 24;
        if(!longFormat && days > 1)
            totalMinutes += 60;


        days = totalMinutes / 60 / 24;
        int  minutes = totalMinutes % 60;
        int  hours = (totalMinutes / 60) % 24;

        string  key;
        // The key decides which of the three numbers the translated format shows: two or more days
        // use the plural forms, and exactly one day uses the singular.
        if(days > 1)
            key = longFormat ? "tTimeLeftFormat_days_hour_min" : "tTimeLeftFormat_days";
        else if(days > 0)
            key = longFormat ? "tTimeLeftFormat_day_hour_min" : "tTimeLeftFormat_day_hour";
        else if(hours > 0)
            key = "tTimeLeftFormat_hour_minute";
        else
            key = "tTimeLeftFormat_minute";

        return Trl.GetFormat(key, "" + days, "" + hours, "" + minutes);
    }
    //            ---

    public static eBooster  GetRandomBoosterType()
    {
        // A surgeon or mechanic booster is forced when more than two pilots are wounded or more
        // than two planes are damaged and that booster is not active.
        if(Nurse.GetWoundedPilotsCount() > 2 && GetBooster(eBooster.surgeon) == null)
            return eBooster.surgeon;

        if(Mechanic.GetDamagedPlanesCount() > 2 && GetBooster(eBooster.mechanic) == null)
            return eBooster.mechanic;

        // Integer Range(1, 8) yields 1 to 7, so enum value 0 is never drawn.
        eBooster    t = (eBooster)UnityEngine.Random.Range(1, 8);

        // Rerolls while the drawn booster is already active, at most four times, since i++ < 4 is
        // true only for i from 0 to 3.
        for(int  i = 0; GetBooster(t) != null && i++ < 4; t = (eBooster)UnityEngine.Random.Range(1, 8))
        ;

        // The merchant booster is withheld until the tutorial is finished; eBooster.num means no
        // booster.
        if(t == eBooster.merchant && !Tutorial.IsFinished())
            return eBooster.num;

        if(GetBooster(t) != null)
            return eBooster.num;

        return t;
    }
    //            ---

    public static Booster  GetBooster(eBooster  type)
    {
        if(boosters == null)
            return null;

        foreach(Booster  b in boosters)
            if(b != null && !b.Expired())
            if(b.type == type)
            {
                return b;
            }

        return null;
    }
    //            --- 

    public static bool  HasBooster(int  t)
    {
        return GetBooster((eBooster)t) != null;
    }
    //            ---

    public static Booster  AddBooster(eBooster  type, int  timeMin)
    {
        // An active booster of the same type is extended by timeMin instead of taking a second
        // slot.
        Booster  b = GetBooster(type);

        if(b != null)
        {
            b.time += timeMin;
            return b;
        }

        Booster  newB = new Booster();
        newB.type = type;
        newB.time = timeMin;
        // Only the minute, hour and day of month of the start are stored.
        newB.startMin = DateTime.Now.Minute;
        newB.startHour = DateTime.Now.Hour;
        newB.startDay = DateTime.Now.Day;

        AddBooster(newB);

        return newB;
    }
    //            ---

    public static void  AddBooster(Booster  newB)
    {
        Debug.Log("Addbooster " + newB.type);
        if(boosters == null)
            boosters = new Booster[32];

        // Reuses the first null or expired slot; with all 32 slots live, the booster is not
        // stored.
        for(int  i = 0; i < boosters.Length; i++)
            if(boosters[i] == null || boosters[i].Expired())
        {
            boosters[i] = newB;
            return;
        }
    }
    //            ---

    public static bool  IsActiveDC()
    {
        // A challenge counts only on the day of year it was started, so it lapses at midnight even
        // if unfinished.
        return dailyChallengeType != 0 && dailyChallengeDay == DateTime.Now.DayOfYear;
    }
    //            --- 

    public static bool  IsFinishedDC()
    {
        // Progress can pass the goal, because IncreaseProgress does not cap it.
        return IsActiveDC() && dailyChallengeProgress >= dailyChallengeGoal;
    }
    //            --- 

    public static void  FinishDC()
    {
        // Clearing the type ends the challenge; the day stays set, so CanStartNewDC stays false
        // until the next day.
        dailyChallengeType = 0;
        finishedDailyChallenges++;
    }
    //            --- 

    public static float  GetDCProgress()
    {
        return (float)dailyChallengeProgress / dailyChallengeGoal;
    }
    //            --- 

    public static int  GetDCReward()
    {
        return dailyChallengeReward;
    }
    //            --- 

    public static string  GetDCText()
    {
        // Time until midnight: at 22:30 this gives 1 hour and 29 minutes, and with under an hour
        // left only minutes are shown.
        int   hour = 23 - DateTime.Now.Hour;
        int   minutes = 59 - DateTime.Now.Minute;

        string  text = Trl.GetFormat("tDC_" + dailyChallengeType, "" + dailyChallengeGoal);
        text += "\n" + Trl.GetFormat("tDailyChallengeProgress", "" + dailyChallengeProgress, "" + dailyChallengeGoal);

        text += "\n" + Trl.GetFormat(hour > 0 ? "tDailyChallengeTime_hour_minute" : "tDailyChallengeTime_minute", "" + hour, "" + minutes);

        return text;
    }
    //            --- 

    public static void  DevTestResetDailyChallange()
    {
        dailyChallengeType = 0;
        dailyChallengeGoal = 0;
        dailyChallengeProgress = 0;
        dailyChallengeDay = 0;
        dailyChallengeReward = 0;
    }
    //            --- 

    public static void  CloseDC()
    {
        // Ends today's challenge without counting it toward finishedDailyChallenges.
        dailyChallengeType = 0;
    }
    //            --- 

    public static bool  CanStartNewDC()
    {
        // One challenge per calendar day: a new one may start only when the stored day of year
        // differs from today.
        return dailyChallengeDay != DateTime.Now.DayOfYear;
    }
    //            --- 

    public static void  StartRandomDC()
    {
        // Range(1, 9) yields types 1 to 8; some draws are swapped for kill challenges when the
        // player already has many structures or skills, or has few plane upgrades available.
        int  t = UnityEngine.Random.Range(1, 9);


        //        ---

        if(t == (int)eDailyChallenges.buildStructure && Player.GetAllStructuresCount() > 10)
            t = (int)eDailyChallenges.destroyTriangles;
        if(t == (int)eDailyChallenges.learnSkill && Player.GetAllSkillsCount() > 15)
            t = (int)eDailyChallenges.destroyRhombuses;
        if(t == (int)eDailyChallenges.makeUpgrade && Player.GetPossibleToDoPlanesUpgradesCount() < 8)
            t = (int)eDailyChallenges.destroyTriangles;

        StartDC(t);
    }
    //            --- 

    //            --- 
    public static void  StartDC(int  dcType)
    {
        dailyChallengeDay = DateTime.Now.DayOfYear;
        dailyChallengeProgress = 0;


        dailyChallengeType = dcType;

        // The reward grows by 2 per finished challenge from a base of 15, capped by a random 30 to
        // 39. After 5 finished it is 25; after 12 it equals the random draw.
        dailyChallengeReward = Mathf.Min(15 + finishedDailyChallenges * 2, UnityEngine.Random.Range(30, 40));

        // Goals by type: wins 5, 10 or 15; solo dogfights 5 to 7; ships 15, 20 or 25; triangles 80
        // to 140 in tens; rhombuses 40 to 70 in tens; upgrades 4 to 7; skills 3 to 5; structures
        // 4.
        switch(dailyChallengeType)
        {
        case (int)eDailyChallenges.win:
            dailyChallengeGoal = UnityEngine.Random.Range(1, 4) * 5;
            break;

        case (int)eDailyChallenges.winAloneInDogfight:
            dailyChallengeGoal = UnityEngine.Random.Range(5, 8);
            break;

        case (int)eDailyChallenges.sinkShip:
            dailyChallengeGoal = UnityEngine.Random.Range(3, 6) * 5;
            break;

        case (int)eDailyChallenges.destroyTriangles:
            dailyChallengeGoal = UnityEngine.Random.Range(8, 15) * 10;
            break;

        case (int)eDailyChallenges.destroyRhombuses:
            dailyChallengeGoal = UnityEngine.Random.Range(4, 8) * 10;
            break;

        case (int)eDailyChallenges.makeUpgrade:
            dailyChallengeGoal = UnityEngine.Random.Range(4, 8);
            break;

        case (int)eDailyChallenges.learnSkill:
            dailyChallengeGoal = UnityEngine.Random.Range(3, 6);
            break;

        case (int)eDailyChallenges.buildStructure:
            dailyChallengeGoal = 4;
            break;
        }
    }
    //            --- 

    static void  IncreaseProgress()
    {
        dailyChallengeProgress++;
    }
    //            --- 

    public static void  HullDestroyed(Hull  h)
    {
        // A kill counts only when the hull and radar type match today's challenge type.
        if(!IsActiveDC())
            return;

        switch(dailyChallengeType)
        {
        case (int)eDailyChallenges.sinkShip:
            if(h.type == eHull.ship)
                IncreaseProgress();
            break;

        case (int)eDailyChallenges.destroyTriangles:
            if(h.type == eHull.plane && h.radarType == eRadarType.triangle)
                IncreaseProgress();
            break;

        case (int)eDailyChallenges.destroyRhombuses:
            if(h.type == eHull.plane && h.radarType == eRadarType.diamond)
                IncreaseProgress();
            break;
        }
    }
    //            --- 

    public static void  EndMission(bool  solo)
    {
        // The bank gets its mission reward before the challenge check, so it grows even with no
        // active challenge.
        AddGoldToBank(bankRewardFromMission);

        if(!IsActiveDC())
            return;

        switch(dailyChallengeType)
        {
        case (int)eDailyChallenges.win:
            IncreaseProgress();
            break;

        case (int)eDailyChallenges.winAloneInDogfight:
            if(solo)
                IncreaseProgress();
            break;
        }
    }
    //            ---

    public static void  MakeUpgrade()
    {
        if(!IsActiveDC())
            return;

        if(dailyChallengeType == (int)eDailyChallenges.makeUpgrade)
            IncreaseProgress();
    }
    //            ---

    public static void  LearnSkill()
    {
        if(!IsActiveDC())
            return;

        if(dailyChallengeType == (int)eDailyChallenges.learnSkill)
            IncreaseProgress();
    }
    //            ---

    public static void  BuildStructure()
    {
        if(!IsActiveDC())
            return;

        if(dailyChallengeType == (int)eDailyChallenges.buildStructure)
            IncreaseProgress();
    }

    //            ---

    //            --- 
    public static int  GetBankValue()
    {
        return bank;
    }
    //            --- 

    public static void  AddGoldToBank(int  addVal)
    {
        // Negative amounts take gold out, but the balance never drops below zero.
        bank = Mathf.Max(bank + addVal, 0);
    }
    //            --- 

    public static void  WithdrawGoldFromTheBank()
    {
        Player.AddGold(bank);
        bank = 0;
    }

    //            --- 

    //            --- 

    //            ---

    //            ---

    //            --- 

    //            --- 

    public static void  SetColorEditorLevel(int  l)
    {
        colorEditorLevel = l;
    }
    //            --- 

    public static int  GetColorEditorLevel()
    {
        // When Platform.paidGame is set, level 2 is returned whatever the stored level is.
        if(Platform.paidGame)
            return 2;

        return colorEditorLevel;
    }
    //            --- 

    //            --- 


    /// =============== save/load

    public static void  ResetValues()
    {
        // Clears all per-save state; the premium date fields are left alone and are cleared only
        // by ResetCommonValues.
        lastPremiumMissionDay = -1;
        boosters = null;
        colorEditorLevel = 0;

        dailyChallengeType = 0;
        dailyChallengeGoal = 0;
        dailyChallengeProgress = 0;
        dailyChallengeDay = 0;
        dailyChallengeReward = 0;
        finishedDailyChallenges = 0;

        tokens = null;

        bank = 0;

        // After clearing, the stored day is 0, which never equals a day of year, so a fresh
        // challenge always starts for today.
        if(!IsActiveDC() && CanStartNewDC())
            StartRandomDC();
    }
    //            --- 

    public static void  ResetCommonValues()
    {
        premiumDay = 0;
        premiumMonth = 0;
        premiumYear = 0;
    }
    //            --- 


    public static string  GetSaveString()
    { 
        // save booster

        string  s = string.Empty + lastPremiumMissionDay + "|";

        // Layout:
        // lastPremiumMissionDay|B|count|boosters|DC|type|goal|progress|day|finished|reward|T|count|tokens|CE|level|BK|bank|.
        // LoadFromString reads the fields in this order, so both methods must change together.
        s += "B|" + GetBoostersCount() + "|";
        // Uses the same live-booster filter as the count written above, keeping the count and the
        // entries in step.
        if(boosters != null)
            foreach(Booster  b in boosters)
                if(b != null && !b.Expired())
        {
            s += b.GetSaveString();
        }

        // daily challenge    

        s += "DC|" + dailyChallengeType + "|" + dailyChallengeGoal + "|" + dailyChallengeProgress + "|" + 
            dailyChallengeDay + "|" + finishedDailyChallenges + "|" + dailyChallengeReward + "|";



        // tokens

        s += "T|" + GetAllTokensCount() + "|";

        // Only non-empty slots are written, matching the count from GetAllTokensCount.
        if(tokens != null)
            for(int  i = 0; i < tokens.Length; i++)
                if(tokens[i] != 0)
                    s += tokens[i] + "|";


        s += "CE|" + colorEditorLevel + "|";

        s += "BK|" + bank + "|";

        return s;
    }
    //            ---


    public static void  LoadFromString(string  s)
    {
        string[]  ss = s.Split('|');

        lastPremiumMissionDay = int.Parse(ss[0]);



        // Boosters are rebuilt from scratch; with fewer than 4 fields the method returns with no
        // boosters and the other fields unchanged.
        boosters = null;


        if(ss.Length < 4) 
            return;


        int  count = int.Parse(ss[2]);
        int  index = 3;

        // check possible old version
        if(count > 0)
        {
            bool  error = false;
            // Checks that count*5 fields come before the DC marker. If the marker appears early,
            // the boosters are skipped and index is left on the marker, which the DC parse below
            // steps over.
            for(int  i = 0; i < count * 5; i++)
            {
                if(index >= ss.Length)
                {
                    error = true;
                    Debug.LogError("Broken boosters save");
                    // Running out of fields stops the whole load, leaving everything after the
                    // boosters at its previous values.
                    return;
                }

                if(ss[index] == "DC")
                {
                    error = true;
                    Debug.LogError("Broken boosters save");
                    break;
                }
                index++;
            }

            if(!error)
            {
                // load boosters
                index = 3;
                // Each booster takes five fields read by Booster.Load from index; after the loop,
                // index sits on the DC marker, as it does at 3 when count is 0.
                for(int  i = 0; i < count; i++)
                {
                    Booster  b = new Booster();
                    b = new Booster();
                    b.Load(ss, index);
                    AddBooster(b);

                    index += 5;
                }
            }
        }







        // Fields after each marker are read by position; the marker text itself is not checked.
        index++; // "DC"
        dailyChallengeType = int.Parse(ss[index++]);
        dailyChallengeGoal = int.Parse(ss[index++]);
        dailyChallengeProgress = int.Parse(ss[index++]);
        dailyChallengeDay = int.Parse(ss[index++]);
        finishedDailyChallenges = int.Parse(ss[index++]);
        dailyChallengeReward = int.Parse(ss[index++]);
        index++; // "T"

        count = int.Parse(ss[index++]);

        if(count > 0)  
            InitTokens();

        // The bound index < ss.Length - 1 leaves out the empty last element produced by the
        // trailing pipe.
        if(count > 0)
            // load tokens
            for(int  i = 0; i < count && index < ss.Length - 1; i++)
                AddToken((eToken)int.Parse(ss[index++]));



        index++; // "CE"
        colorEditorLevel = int.Parse(ss[index++]);

        index++; // "BK"
        bank = int.Parse(ss[index++]);

        // A new challenge starts on load when the saved one is not for today.
        if(!IsActiveDC() && CanStartNewDC())
            StartRandomDC();
    }
    //            ---
    /// 

    public static string  GetCommonSaveString()
    { 
        string  s = string.Empty;

        // The premium end date is saved apart from per-save state, as PD|day|month|year|.
        s += "PD|" + premiumDay + "|" + premiumMonth + "|" + premiumYear + "|";

        return s;
    }
    /// ---
    /// 
    public static void  LoadFromCommonString(string  s)
    {
        // Values are zeroed first, so a short string leaves premium off.
        ResetCommonValues();

        string[]  ss = s.Split('|');

        if(ss.Length < 4) 
            return;

        int  index = 0;

        index++; // "PD|"
        premiumDay = int.Parse(ss[index++]);
        premiumMonth = int.Parse(ss[index++]);
        premiumYear = int.Parse(ss[index++]);
    }
    /// ---
    /// 
}
