using Xunit;

/// The hangar: the planes, their upgrades, repairs and paint.
public class HangarTests
{
    [Fact]
    public void AnUpgradeBoughtShowsOnThePlaneAndIsKeptInANewRun()
    {
        Run.New();
        InBase.NewProfile();
        InBase.Start();
        InBase.Click("ButtonPlanes");
        Assert.Equal("P-40", InBase.Text("PlaneName"));
        Assert.Contains("\\n30°\\n", InBase.Text("PlaneParams"));
        InBase.Click("ButtonHangar");
        InBase.Click("Upgrade_enginePower");
        Assert.Equal("50", InBase.Text("UpgradePriceSilver"));

        InBase.Click("BuyUpgrade");
        Assert.Equal("250", InBase.Text("Cash_silver"));
        Assert.Equal("Climbs steeper and burns less fuel.\\n33° + 3°", InBase.Text("UpgradeDescription"));
        Assert.Equal("70", InBase.Text("UpgradePriceSilver"));

        Run.Again();
        InBase.Start();
        InBase.Click("ButtonPlanes");
        Assert.Contains("\\n30°+3°\\n", InBase.Text("PlaneParams"));
        Assert.Equal("250", InBase.Text("Cash_silver"));
    }
}
