using Xunit;

/// The tokens, used in the base for the next mission.
public class TokensTests
{
    [Fact]
    public void ADoubleSilverTokenUsedInTheBaseDoublesTheNextMissionsSilverOnceAndOnlyThatMission()
    {
        Run.New();
        InBase.NewProfile();
        Premium.AddToken(eToken.doubleSilver);
        Premium.AddToken(eToken.doubleSilver);
        Player.Save();
        InBase.Start();
        InBase.Click("ButtonTokens");
        Assert.Equal("Double silver x2", InBase.Text("TokenName"));
        Assert.Null(InBase.Text("TokenListEmpty"));

        InBase.Click("Token_3");
        Assert.Equal("Double silver", InBase.Text("TokenName"));
        // A second one for the same mission is kept.
        InBase.Click("Token_3");
        Assert.Equal("Double silver", InBase.Text("TokenName"));

        // The missions end as the mission scene ends them: the reward less the base cost.
        int silver = Player.GetSilver();
        Player.EndMission();
        Assert.Equal(silver + 2 * 200 - 55, Player.GetSilver());
        silver = Player.GetSilver();
        MissionGenerator.ReGenerateReward();
        Player.EndMission();
        Assert.Equal(silver + 200 - 55, Player.GetSilver());
        Assert.Equal(1, Premium.GetTokenCount(eToken.doubleSilver));
    }
}
