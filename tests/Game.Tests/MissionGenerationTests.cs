/*
 * Builds missions with the mission generator prefab on a fresh run and checks what it picks from
 * the profile's nation and finished missions: the campaign, country, location, tasks, rewards and
 * briefing text. The Generator helper is also used by the mission end tests, and Fly takes a made
 * mission into the mission scene. Most checks read static fields of MissionGenerator, and
 * Generator starts with Run.New, which resets them.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// Missions made by the mission generator as the intro and the base make them, and their briefing.
public class MissionGenerationTests
{
    /// A new profile of the nation with its finished missions, and the mission generator as the
    /// intro and the base hold it; with initOnStart it makes the next mission on its start, as the
    /// base's does.
    internal static MissionGenerator Generator(int nation, int finishedMissions = 0, bool initOnStart = false)
    {
        Run.New();
        // The invariant UI culture makes texts and number formats independent of the machine's
        // culture, so the exact briefing strings can be compared.
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        Session.Start();
        Player.SetNation(nation);
        Player.finishedMissions = finishedMissions;
        // The generator comes from the same Resources prefab the game loads; initOnStart is set
        // before any frame runs, so its Start sees the value.
        var generator = ((GameObject)Object.Instantiate(Resources.Load("_PARAMETERS/MissionGenerator"))).GetComponent<MissionGenerator>();
        generator.initOnStart = initOnStart;
        // Two frames let the generator's Start run, which with initOnStart makes the next mission.
        Session.Frames(2);
        return generator;
    }

    /// Loads the mission scene and flies until the objectives are shown.
    internal static void Fly()
    {
        Session.Execute("scene mission");
        Session.Frames(200);
    }

    [Fact]
    public void TheFirstMissionAfterTheIntroHoldsItsCampaignsTasksAndRewardsAndTheSeventhComesFromCampaign1()
    {
        Generator(Player.USA).SendMessage("InitFirstMission");
        Assert.Equal("Location:\nPacific\nMission objectives:\n- Destroy fighters: 2\n", MissionGenerator.GetBriefing());
        // The four reward numbers of the first mission; the 200 and 250 reappear in the mission
        // end tests as the silver on the end screen and the fuel added to the profile.
        Assert.Equal(new[] { 0, 200, 250, 10 }, MissionGenerator.reward);
        Fly();
        Assert.Contains("Objectives:      Destroy fighters: 2\\nSecondary objective:\\n     Destroy all enemies: 2", Session.Texts());
        Assert.Empty(Engine.Exceptions);

        // Seven finished missions with initOnStart, as in the base, give campaign 1, played at the
        // base's location with a protect task first.
        Generator(Player.USA, 7, true);
        Assert.Equal(1, MissionGenerator.campaignID);
        Assert.Equal("BASE_LOCATION_0", MissionGenerator.locationPrefab.name);
        Assert.Equal("\nMission objectives:\n- Protect base buildings: 2\n- Destroy bombers: 6\n", MissionGenerator.GetBriefing());
    }

    [Fact]
    public void TheCampaignFollowsTheFinishedMissionsOrThePlayersChoiceAndTheCountryChangesAfterTheBaseCampaign()
    {
        MissionGenerator generator = Generator(Player.ENGLAND);
        // Without a choice the campaign follows the finished missions alone: 2 gives campaign 0, 3
        // gives 2 and 7 gives 1.
        foreach ((int finished, int campaign) in new[] { (2, 0), (3, 2), (7, 1) })
        {
            Player.finishedMissions = finished;
            generator.SendMessage("InitCampaignID");
            Assert.Equal(campaign, MissionGenerator.campaignID);
        }

        Player.finishedMissions = 3;
        // Choosing mission type 1 with three finished missions moves to campaign 3 instead of the
        // 2 that InitCampaignID picked.
        generator.SetMissionType(1);
        Assert.Equal(3, MissionGenerator.campaignID);
        Assert.Equal("Location:\nFrance\nMission objectives:\n- Destroy tanks: 4\n", MissionGenerator.GetBriefing());
        BriefingGenerator.Init();
        Assert.StartsWith("Enemy armour is moving up. Stop it. Hit the tanks from low altitude. Bombers, ", BriefingGenerator.GetBriefing());
        // The briefing text is handed out once: the second GetBriefing call returns an empty
        // string.
        Assert.Empty(BriefingGenerator.GetBriefing());
        // Going back to type 0 keeps the country of the campaign just chosen.
        generator.SetMissionType(0);
        Assert.StartsWith("Location:\nFrance\n", MissionGenerator.GetBriefing());

        // With eight finished missions, after the base campaign at seven, the country becomes
        // England and the briefing opens with the move there.
        Player.finishedMissions = 8;
        generator.SetMissionType(0);
        Assert.Equal("Location:\nEngland\nMission objectives:\n- Protect tanks: 3\n- Destroy bombers: 4\n", MissionGenerator.GetBriefing());
        Assert.Equal("The squadron moves to England.\nOur tanks are under attack from the air. Cover them. Keep the bombers off our column. ", BriefingGenerator.GetBriefing());
    }

    [Fact]
    public void RewardsGrowWithTheCampaignTheSkillsAndTheHardLevel()
    {
        Generator(Player.USA, 3);
        Player.skills[(int)eSkills.missionSilver] = 2;
        MUI_data.Set(eCheck.missionLevelHard, true);
        // Expected rewards for campaigns 2 to 5 with silver skill 2 and the hard level. Against 0,
        // 260, 250, 20, each campaign raises one entry: campaign 2 the second to 330, 3 the third
        // to 350, 4 the fourth to 25 and 5 the first to 20.
        int[][] rewards = { new[] { 0, 330, 250, 20 }, new[] { 0, 260, 350, 20 }, new[] { 0, 260, 250, 25 }, new[] { 20, 260, 250, 20 } };
        for (int campaign = 2; campaign <= 5; campaign++)
        {
            MissionGenerator.SetCampaign(campaign);
            Assert.Equal(rewards[campaign - 2], MissionGenerator.reward);
        }
    }

    [Fact]
    public void AMissionWithoutItsEquipmentOrAFittingLocationGivesWayToTheNextOne()
    {
        MissionGenerator generator = Generator(Player.USA, 3);
        // Type 2 here gives the carrier task at LOCATION_2.
        generator.SetMissionType(2);
        Assert.Equal("Mission objectives:\n- Destroy aircraft carriers: 1\n", MissionGenerator.GetTasksText());
        Assert.Equal("LOCATION_2", MissionGenerator.locationPrefab.name);

        Country inland = new GameObject("Inland").AddComponent<Country>();
        inland.sea = false;
        // A country without sea gets no carrier mission, so the next mission, three boats at
        // LOCATION_1, takes its place and missionID[4] becomes 1.
        generator.SetMissionTypeWithTestCountry(2, inland);
        Assert.Equal("Mission objectives:\n- Destroy boats: 3\n", MissionGenerator.GetTasksText());
        Assert.Equal("LOCATION_1", MissionGenerator.locationPrefab.name);
        Assert.Equal(1, MissionGenerator.missionID[4]);

        MissionGenerator.MissionFinished();
        // After MissionFinished, asking for type 2 again sets missionID[4] back to 0.
        generator.SetMissionType(2);
        Assert.Equal(0, MissionGenerator.missionID[4]);

        // For England the boats mission comes straight from type 2, without a test country.
        Generator(Player.ENGLAND, 3).SetMissionType(2);
        Assert.Equal("Mission objectives:\n- Destroy boats: 3\n", MissionGenerator.GetTasksText());
        Assert.Equal(1, MissionGenerator.missionID[4]);
    }

    [Fact]
    public void WhereNoMissionOfTheCampaignFitsTheKeptCountryAnotherCountryIsPicked()
    {
        MissionGenerator generator = Generator(Player.ENGLAND, 3);
        Country england = generator.regions[Player.ENGLAND].ourCountry;
        // England with neither sea nor river is kept as the country, so no mission of the campaign
        // fits it and the generator switches to France.
        england.sea = england.river = false;
        MissionGenerator.countryID = england.countryID;
        generator.SetMissionType(2);
        Assert.Equal("Mission objectives:\n- Destroy boats: 3\n", MissionGenerator.GetTasksText());
        Assert.Equal("France", MissionGenerator.country.countryName);
    }
}
