using Xunit;

/// The tokens, used in the base for the next mission.
public class TokensTests
{
    [Fact]
    public void ADoubleSilverTokenUsedInTheBaseDoublesTheNextMissionsSilverOnly()
    {
        Run.New();
        InBase.NewProfile();
        Premium.AddToken(eToken.doubleSilver);
        Player.Save();
        InBase.Start();
        InBase.Click("ButtonTokens");
        Assert.Equal("Double silver", InBase.Text("TokenName"));
        Assert.Null(InBase.Text("TokenListEmpty"));

        InBase.Click("Token_3");
        Assert.Null(InBase.Text("TokenName"));
        Assert.Equal("You have no tokens. Missions and daily rewards bring them.", InBase.Text("TokenListEmpty"));
        Assert.Equal(0, Premium.GetTokenCount(eToken.doubleSilver));

        // The mission ends as the mission scene ends it: its reward less the base cost.
        int silver = Player.GetSilver();
        Player.EndMission();
        Assert.Equal(silver + 2 * 200 - 55, Player.GetSilver());
        silver = Player.GetSilver();
        MissionGenerator.ReGenerateReward();
        Player.EndMission();
        Assert.Equal(silver + 200 - 55, Player.GetSilver());
    }
}
