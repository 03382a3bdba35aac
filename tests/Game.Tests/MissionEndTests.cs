/*
 * Drives whole missions in the mission scene through the helpers of the mission generation tests.
 * A mission is made, Fly loads the scene, hulls picked by a predicate are shot down, and frames
 * run until the end windows appear. Results are read first from the screen texts and then, after
 * Run.Again, from the profile the game saved. So every check of a kept value depends on the save
 * made by the game's own end-of-mission path.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static MissionGenerationTests;

/// The mission's end in the mission scene: its result, the windows it opens, the reward paid into
/// the profile and the way back to the base.
public class MissionEndTests
{
    /// <summary>
    /// Deals 100000 damage in a single hit to each living hull the predicate picks; hulls that are
    /// no longer alive are skipped.
    /// </summary>
    static void Destroy(System.Func<Hull, bool> which)
    {
        foreach (Hull h in Object.FindObjectsOfType<Hull>())
            if (h.IsAlive() && which(h)) h.Hit(100000);
    }

    /// <summary>
    /// Fails the test with the button's name when no object takes the click, then runs the given
    /// frames so the click's effects and any scene load can take place.
    /// </summary>
    static void Click(string button, int frames = 40)
    {
        Assert.True(Session.Send(button, "Click", null), button + " is not on the screen");
        Session.Frames(frames);
    }

    [Fact]
    public void ACompletedMissionPaysItsRewardIntoTheProfileAndALostOneFailsAndPaysNothing()
    {
        MissionGenerator generator = Generator(Player.USA);
        // The hard mission level is set before the mission is made, so the mission and its end
        // screen are made with it on.
        MUI_data.Set(eCheck.missionLevelHard, true);
        generator.SendMessage("InitFirstMission");
        Fly();
        Destroy(h => h.party == eParty.enemy);
        Session.Frames(300);
        Assert.Contains("Silver: 200", Session.Texts());
        Assert.Contains("Exp: 10", Session.Texts());
        Assert.Contains("NoDamageExp: 10", Session.Texts());
        Assert.Contains("BonusSilver: 50", Session.Texts());
        Assert.Contains("BaseCost: -55", Session.Texts());
        Click("Claim");
        Assert.Equal("base", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Exceptions);

        Run.Again();
        InBase.Start();
        Assert.Contains("ButtonAchievementsLabel: Achievements\\n2%", Session.Texts());
        Assert.Equal(1, Player.finishedMissions);
        // Profile silver after claiming: 300 at the start, plus 200 silver and the 50 bonus, less
        // the 55 base cost, gives 495.
        Assert.Equal(300 + 200 + 50 - 55, Player.GetSilver());
        // Fuel: 600 less 174, plus the 250 of the reward, gives 676.
        Assert.Equal(600 - 174 + 250, Player.GetFuel());
        Assert.Equal(20 + 5, Player.GetExp());
        Assert.Equal(1, MissionGenerator.missionID[0]);
        Assert.Equal(1, Premium.GetAllTokensCount());

        // A fresh profile with three finished missions, saved before flying so the next run shows
        // only what the failed mission changed.
        Generator(Player.USA, 3).SendMessage("InitFirstMission");
        Player.Save();
        Fly();
        Destroy(h => h.party == eParty.friend);
        Session.Frames(200);
        Assert.Contains("FailText: Your planes were shot down.", Session.Texts());
        Click("FailBase");
        Assert.Equal("base", SceneManager.GetActiveScene().name);

        Run.Again();
        Player.SetNation(Player.USA);
        // The failure left the count at three and paid nothing, so silver is still the new
        // profile's 300.
        Assert.Equal(3, Player.finishedMissions);
        Assert.Equal(300, Player.GetSilver());
    }

    [Fact]
    public void WhileEnemiesRemainTheBonusRoundIsOfferedAndPaysOnceAllAreDown()
    {
        // Mission type 1 with three finished missions; its objectives are shot down first, while
        // the other enemies are left alive.
        Generator(Player.USA, 3).SetMissionType(1);
        Fly();
        Destroy(h => h.isObjective);
        Session.Frames(300);
        Assert.Contains("QuestionText: Enemies are still in the area. Fight on for a bonus?", Session.Texts());
        Click("BonusRound");
        Assert.Contains("Objectives: Secondary objective:\\n     Destroy all enemies: 6", Session.Texts());
        // Two rounds of shooting down every enemy hull, with frames between them to let the rest
        // of the bonus round's enemies come.
        for (int wave = 0; wave < 2; wave++)
        {
            Destroy(h => h.party == eParty.enemy);
            Session.Frames(100);
        }
        Session.Frames(300);
        Assert.Contains("BonusSilver: 50", Session.Texts());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALostProtectedTargetFailsTheMissionWithItsReason()
    {
        Generator(Player.USA, 7, true);
        Fly();
        // Only hulls carrying a Factory are shot down, which ends the base mission made on the
        // generator's start.
        Destroy(h => h.GetComponent<Factory>() != null);
        Session.Frames(200);
        Assert.Contains("FailText: Our base was destroyed.", Session.Texts());
    }
}
