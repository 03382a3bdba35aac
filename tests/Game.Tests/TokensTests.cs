/*
 * Gives a new profile tokens, a booster or a daily challenge, saves it and starts the base, then
 * clicks through the token list, the briefing, the planes, the hangar and the challenge window,
 * reading texts and profile values. Two tests fly the mission through MissionGenerationTests.Fly,
 * and one checks with Run.Again what the profile kept.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// The tokens, used in the base for the next mission; the boosters and the daily challenge.
public class TokensTests
{
    [Fact]
    public void TokensUsedInTheBaseDoubleTheSilverAndCallTheFightersIntoTheNextMission()
    {
        Run.New();
        InBase.NewProfile();
        // Two of each token, so the list shows a count of two and one of each can be used up.
        Premium.AddToken(eToken.doubleSilver);
        Premium.AddToken(eToken.doubleSilver);
        Premium.AddToken(eToken.callFighters);
        Premium.AddToken(eToken.callFighters);
        Player.Save();
        InBase.Start();
        int silver = Player.GetSilver();
        InBase.Click("ButtonTokens");
        Assert.Equal("Double silver x2", InBase.Text("TokenName"));
        Assert.Null(InBase.Text("TokenListEmpty"));

        // Clicking Token_3 uses one double-silver token: the name loses its x2 and the silver
        // shown doubles at once.
        InBase.Click("Token_3");
        Assert.Equal("Double silver", InBase.Text("TokenName"));
        Assert.Equal((2 * silver).ToString(), InBase.Text("Cash_silver"));

        // The fighter token is used in the briefing, after a mission type is chosen and confirmed.
        InBase.Click("ButtonBriefing");
        InBase.Click("MissionType_0");
        InBase.Click("MessageBoxYes");
        InBase.Click("Token_42");
        Assert.Equal("Fighter support  -  active", InBase.Text("TokenName"));
        // A second call for the same mission is refused: the token is kept.
        InBase.Click("Token_42");
        Assert.Equal(1, Premium.GetTokenCount(eToken.callFighters));
        // The fighters called in fly with ours in the next mission.
        MissionGenerationTests.Fly();
        // PlaneSteering.IsPlayer keeps the player's own plane out of the count of friendly AI
        // pilots.
        Assert.Equal(2, Object.FindObjectsOfType<AIPilot>().Count(a => a.GetComponent<Hull>().party == eParty.friend && !PlaneSteering.IsPlayer(a.GetComponent<Hull>())));

        // After the reload the doubled silver is kept, and one of the two double-silver tokens is
        // left.
        Run.Again();
        Player.SetNation(Player.USA);
        Assert.Equal(2 * silver, Player.GetSilver());
        Assert.Equal(1, Premium.GetTokenCount(eToken.doubleSilver));
    }

    [Fact]
    public void AnAcesPlaneTokenUsedInTheBriefingFliesInTheMissionAndThePlayerCanSwitchToIt()
    {
        Run.New();
        InBase.NewProfile(Player.ENGLAND);
        Premium.AddToken(eToken.usePlane1);
        Player.Save();
        InBase.Start(Player.ENGLAND);
        InBase.Click("ButtonBriefing");
        InBase.Click("MissionType_0");
        InBase.Click("MessageBoxYes");
        InBase.Click("Token_43");
        MissionGenerationTests.Fly();
        // The plane from the token makes two planes to fly; Tab switches to it, and for England it
        // is a Spitfire IX.
        Assert.Equal("PlanesText: 2", Session.Texts().Find(t => t.StartsWith("PlanesText")));
        Session.Execute("key tab down");
        Session.Frames(2);
        Assert.Equal("Spitfire IX", PlaneSteering.GetPlane().myName);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheMechanicBoosterShowsItsTimeLeftAndHalvesTheUpgradesAndCutsTheRepairsToAFifth()
    {
        Run.New();
        InBase.NewProfile();
        Premium.AddBooster(eBooster.mechanic, 90);
        // HP is set to 450 so the plane needs a repair; with the booster the repair costs 30
        // silver and the engine upgrade 25.
        Player.GetPlayerPlane(0).HP = 450;
        Player.Save();
        InBase.Start();
        // The booster's time left is shown in hours, and a booster the player doesn't hold shows
        // no time.
        Assert.StartsWith("1 h ", InBase.Text("BoosterTime_mechanic"));
        Assert.Null(InBase.Text("BoosterTime_merchant"));
        InBase.Click("Booster_mechanic");
        Assert.Equal("Mechanic", InBase.Text("BoosterName"));

        InBase.Click("ButtonPlanes");
        Assert.Equal("Repair: 30 silver", InBase.Text("PlaneState"));
        InBase.Click("ButtonHangar");
        InBase.Click("Upgrade_enginePower");
        Assert.Equal("25", InBase.Text("UpgradePriceSilver"));
    }

    [Fact]
    public void ADailyChallengeDoneIsClaimedOnceForItsGold()
    {
        Run.New();
        InBase.NewProfile();
        Premium.StartDC((int)eDailyChallenge.buildStructures);
        Player.Save();
        InBase.Start();
        InBase.Click("ButtonStructures");
        // Four hangars fill the buildStructures challenge to 100%.
        for (int i = 0; i < 4; i++) InBase.Click("Build_hangar");
        InBase.Click("CloseWindow");
        Assert.Equal("Daily challenge\\n100%", InBase.Text("ButtonDailyChallengeLabel"));
        InBase.Click("ButtonDailyChallenge");
        Assert.StartsWith("Raise 4 buildings.\\nDone: 4/4\\n", InBase.Text("DailyChallengeText"));
        Assert.Equal("Reward: 15", InBase.Text("DailyChallengeReward"));

        // The reward of 15 takes the gold from 20 to 35, after which the claim button no longer
        // takes a click.
        InBase.Click("ClaimReward");
        Assert.Equal("35", InBase.Text("Cash_gold"));
        Assert.Equal("Come back tomorrow for a new challenge.", InBase.Text("DailyChallengeText"));
        Assert.False(Session.Send("ClaimReward", "Click", null));
    }
}
