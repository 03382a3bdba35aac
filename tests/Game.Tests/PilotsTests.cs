/*
 * Builds base profiles with InBase, saves them and starts the base, then clicks through the
 * skills, tokens, planes and pilots windows and reads their labels. Costs are checked as numbers
 * before and after each purchase, and a refused purchase must show a message box and leave the
 * cash unchanged. Run.Again at the end of a test checks what the game saved. The last test sets
 * tutorial steps and checks the base messages that move the tutorial on.
 */
using Xunit;

/// The pilots: their skills bought with reputation, the wounded healed, and the pilots window
/// (recruiting, training, seating) with the base tutorial's steps for it.
public class PilotsTests
{
    [Fact]
    public void ASkillBoughtWithReputationLowersTheBaseCostAndIsKeptAndWithoutReputationIsRefused()
    {
        Run.New();
        InBase.NewProfile();
        // 25 reputation (Exp) to spend, while the first baseCosts level costs 10.
        Player.AddExp(25);
        Player.Save();
        InBase.Start();
        Assert.StartsWith("55\\n", InBase.Text("BaseCost"));
        InBase.Click("ButtonSkills");
        InBase.Click("Skill_baseCosts");
        Assert.Equal("10", InBase.Text("SkillPrice"));

        // Paying 10 leaves 15 reputation, the next level's price rises to 20 and the base cost
        // falls from 55 to 52.
        InBase.Click("LearnSkill");
        Assert.Equal("15", InBase.Text("Cash_exp"));
        Assert.Equal("20", InBase.Text("SkillPrice"));
        Assert.StartsWith("52\\n", InBase.Text("BaseCost"));
        // The second level would need 20 but only 15 remain, so it is refused and the reputation
        // stays at 15.
        InBase.Click("LearnSkill");
        Assert.Equal("Not enough reputation.", InBase.Text("MessageBox"));
        Assert.Equal("15", InBase.Text("Cash_exp"));

        Run.Again();
        InBase.Start();
        Assert.StartsWith("52\\n", InBase.Text("BaseCost"));
        Assert.Equal(1, Player.skills[(int)eSkills.baseCosts]);
    }

    [Fact]
    public void TheBaseHealsAWoundedPilotForTheFirstPlaneAndTheHealTokenTheOthersBackToTheirSeats()
    {
        Run.New();
        InBase.NewProfile();
        // The first two pilots are hurt and taken out of their planes, and the saved profile holds
        // two heal tokens.
        foreach (int i in new[] { 0, 1 })
        {
            Pilot p = Player.GetPilot(i);
            p.Hurt();
            Player.GetPlayerPlaneWithPilot(p).RemovePilot(i);
        }
        Premium.AddToken(eToken.healAll);
        Premium.AddToken(eToken.healAll);
        Player.Save();
        InBase.Start();
        // On the base's start one wounded pilot remains, since the first plane's pilot is healed
        // then; the second plane shows No crew.
        Assert.Equal(1, Nurse.GetWoundedPilotsCount());
        InBase.Click("ButtonPlanes");
        InBase.Click("NextPlane");
        Assert.Equal("No crew", InBase.Text("PlaneState"));

        InBase.Click("ButtonTokens");
        Assert.Equal("Heal all x2", InBase.Text("TokenName"));
        // One heal token used lowers the label from two tokens to one; after the second click no
        // pilot is wounded and the second plane has its pilot back.
        InBase.Click("Token_1");
        Assert.Equal("Heal all", InBase.Text("TokenName"));
        InBase.Click("Token_1");
        Assert.Equal("Heal all", InBase.Text("TokenName"));
        Assert.Equal(0, Nurse.GetWoundedPilotsCount());
        InBase.Click("ButtonPlanes");
        Assert.Equal("Stays in the base", InBase.Text("PlaneState"));
    }

    [Fact]
    public void APilotRecruitedTrainedAndSeatedInABoughtPlaneLetsItFlyAndIsKept()
    {
        Run.New();
        InBase.NewProfile(Player.GERMANY);
        Player.AddGold(1000);
        // Silver is set to exactly 80, whatever the new profile held, so the costs can be traced:
        // 80, less 25 for the recruit and two trainings, ends at 5.
        Player.AddSilver(80 - Player.GetSilver());
        Player.Save();
        InBase.Start(Player.GERMANY);
        InBase.Click("ButtonPlanes");
        InBase.Click("PlaneShop");
        InBase.Click("NextPlane");
        InBase.Click("NextPlane");
        InBase.Click("BuyPlane");
        InBase.Click("MessageBoxYes");
        Assert.Equal("No crew", InBase.Text("PlaneState"));

        InBase.Click("ButtonPilots");
        // Three pilots before recruiting, so the recruit becomes the fourth, index 3, and the
        // bought plane is index 2.
        Assert.Equal("Pilots: 3/6", InBase.Text("PilotsInBarracks"));
        Assert.Equal("25", InBase.Text("RecruitPrice_fighterPilot"));
        InBase.Click("Recruit_fighterPilot");
        Assert.Equal("Pilots: 4/6", InBase.Text("PilotsInBarracks"));
        Assert.Equal("Ready", InBase.Text("PilotState"));
        Assert.StartsWith("Sergeant ", InBase.Text("PilotName"));
        InBase.Click("Train_fighterPilot");
        InBase.Click("Train_fighterPilot");
        Assert.Equal("Fighter pilot: 3", InBase.Text("PilotSkill_fighterPilot"));
        Assert.StartsWith("Lieutenant ", InBase.Text("PilotName"));
        Assert.Equal("5", InBase.Text("Cash_silver"));
        // A third training is refused with 5 silver left, and the skill stays at 3.
        InBase.Click("Train_fighterPilot");
        Assert.Equal("Not enough silver.", InBase.Text("MessageBox"));
        Assert.Equal("Fighter pilot: 3", InBase.Text("PilotSkill_fighterPilot"));
        InBase.Click("MessageBoxYes");
        Assert.Equal("Seat in Do 335", InBase.Text("SeatPilotLabel"));
        // Seating puts the new pilot into the bought Do 335, which is then ready to fly.
        InBase.Click("SeatPilot");
        Assert.Equal("In a plane", InBase.Text("PilotState"));
        InBase.Click("ButtonPlanes");
        Assert.Equal("Ready to fly", InBase.Text("PlaneState"));

        Run.Again();
        Player.SetNation(Player.GERMANY);
        Assert.Equal(3, Player.GetPilot(3).GetSkill(0));
        Assert.Equal(Player.GetPlayerPlane(2), Player.GetPlayerPlaneWithPilot(Player.GetPilot(3)));
        // Plane state 1 is what the profile saved for the plane shown as Ready to fly.
        Assert.Equal(1, Player.GetPlayerPlane(2).state);
    }

    [Fact]
    public void TrainingCostsLessWithItsSkillAndStopsAtFiveAndFullBarracksTakeNoRecruit()
    {
        Run.New();
        InBase.NewProfile();
        // Training cost skill 2 makes the shown prices 22 for a fighter pilot and 13 for a gunner;
        // the first pilot's fighter skill starts at 4.
        Player.skills[(int)eSkills.trainingCosts] = 2;
        Player.pilots[0].skills[0] = 4;
        Player.Save();
        InBase.Start();
        InBase.Click("ButtonPilots");
        Assert.Equal("22", InBase.Text("TrainPrice_fighterPilot"));
        Assert.Equal("13", InBase.Text("TrainPrice_gunner"));
        InBase.Click("Train_fighterPilot");
        Assert.Equal("Fighter pilot: 5", InBase.Text("PilotSkill_fighterPilot"));
        // At skill 5 the train button no longer takes a click, and silver shows 278 after the one
        // training.
        Assert.False(Session.Send("Train_fighterPilot", "Click", null));
        Assert.Equal("278", InBase.Text("Cash_silver"));

        // Recruiting gunners fills the barracks to 6/6, and a click once they are full gets the
        // full message; silver goes from 278 to 233.
        for (int i = 0; i < 4; i++)
            InBase.Click("Recruit_gunner");
        Assert.Equal("The barracks are full. Build more barracks.", InBase.Text("MessageBox"));
        Assert.Equal("Pilots: 6/6", InBase.Text("PilotsInBarracks"));
        Assert.Equal("233", InBase.Text("Cash_silver"));
    }

    [Fact]
    public void TheBaseTutorialGoesOnWhenAPilotIsTrainedAndTheWindowClosedAndWhenOneIsRecruited()
    {
        Run.New();
        InBase.NewProfile();
        Player.finishedMissions = 4;
        // The startMission4 step with four finished missions opens the base with the training hint
        // after 45 frames.
        Tutorial.SetStep(eTutorial.startMission4);
        Player.Save();
        InBase.Start();
        Session.Frames(45);
        Assert.Equal("Train your pilots.", InBase.Text("MessageBox"));
        InBase.Click("MessageBoxYes");
        InBase.Click("ButtonPilots");
        // During this step recruiting is not offered; training a pilot and then closing the window
        // brings the next hint.
        Assert.False(Session.Send("Recruit_gunner", "Click", null));
        InBase.Click("Train_gunner");
        Session.Frames(6);
        InBase.Click("CloseWindow");
        Session.Frames(6);
        Assert.Equal("Upgrade a plane in the hangar.", InBase.Text("MessageBox"));

        Run.Again();
        Player.SetNation(Player.USA);
        Player.finishedMissions = 5;
        // A second run at the recruit step, where recruiting one gunner ends the tutorial with the
        // closing message.
        Tutorial.SetStep(eTutorial.recruitPilots);
        InBase.Start();
        Session.Frames(45);
        Assert.Equal("Recruit a new pilot.", InBase.Text("MessageBox"));
        InBase.Click("MessageBoxYes");
        InBase.Click("ButtonPilots");
        InBase.Click("Recruit_gunner");
        Session.Frames(6);
        Assert.Equal("The base is yours now. Good luck, commander!", InBase.Text("MessageBox"));
        Assert.True(Tutorial.IsFinished());
    }
}
