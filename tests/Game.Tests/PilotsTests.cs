using Xunit;

/// The pilots: their skills bought with reputation, and the wounded healed.
public class PilotsTests
{
    [Fact]
    public void ASkillBoughtWithReputationLowersTheBaseCostAndIsKeptAndWithoutReputationIsRefused()
    {
        Run.New();
        InBase.NewProfile();
        Player.AddExp(25);
        Player.Save();
        InBase.Start();
        Assert.StartsWith("55\\n", InBase.Text("BaseCost"));
        InBase.Click("ButtonSkills");
        InBase.Click("Skill_baseCosts");
        Assert.Equal("10", InBase.Text("SkillPrice"));

        InBase.Click("LearnSkill");
        Assert.Equal("15", InBase.Text("Cash_exp"));
        Assert.Equal("20", InBase.Text("SkillPrice"));
        Assert.StartsWith("52\\n", InBase.Text("BaseCost"));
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
        Assert.Equal(1, Nurse.GetWoundedPilotsCount());
        InBase.Click("ButtonPlanes");
        InBase.Click("NextPlane");
        Assert.Equal("No crew", InBase.Text("PlaneState"));

        InBase.Click("ButtonTokens");
        Assert.Equal("Heal all x2", InBase.Text("TokenName"));
        InBase.Click("Token_1");
        Assert.Equal("Heal all", InBase.Text("TokenName"));
        InBase.Click("Token_1");
        Assert.Equal("Heal all", InBase.Text("TokenName"));
        Assert.Equal(0, Nurse.GetWoundedPilotsCount());
        InBase.Click("ButtonPlanes");
        Assert.Equal("Stays in the base", InBase.Text("PlaneState"));
    }
}
