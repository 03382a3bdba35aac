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
}
