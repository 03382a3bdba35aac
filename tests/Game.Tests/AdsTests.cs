using System;
using System.Threading;
using UnityEngine.SceneManagement;
using Xunit;

/// The ads in the base, on a phone (GAME_PLATFORM=Android), where the game shows them; the ad SDK
/// stand-in shows nothing and reports each ad watched to its end.
public class AdsTests : IDisposable
{
    public AdsTests() { Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android"); }

    public void Dispose() { Environment.SetEnvironmentVariable("GAME_PLATFORM", null); }

    /// The reward offered, taken through the confirm window.
    static string Take()
    {
        string offer = InBase.Text("VideoRewardName");
        InBase.Click("VideoReward");
        InBase.Click("VideoRewardWatch");
        InBase.Click("VideoRewardClose");
        Session.Frames(16);
        return offer;
    }

    [Fact]
    public void ARewardedVideoWatchedToItsEndGivesItsRewardAndWaitsItsDelay()
    {
        Run.New();
        InBase.NewProfile();
        InBase.Start();
        string offer = InBase.Text("VideoRewardName");
        Assert.Matches("^1[05] gold$", offer);
        InBase.Click("VideoReward");
        Assert.Equal("Reward for a video", InBase.Text("VideoRewardTitle"));
        InBase.Click("VideoRewardWatch");
        Assert.Equal("Reward received", InBase.Text("VideoRewardTitle"));
        InBase.Click("VideoRewardClose");
        Assert.Null(InBase.Text("VideoRewardName"));

        Run.Again();
        InBase.Start();
        Assert.Equal(20 + int.Parse(offer.Split(' ')[0]), Player.GetGold());
        Assert.Null(InBase.Text("VideoRewardName"));
    }

    [Fact]
    public void AVideoThatFailsHoldsTheNextOneBackAThirdOfItsDelay()
    {
        Run.New();
        ShopTests.Config("RewardedVideoDelaySec = 6\n");
        InBase.NewProfile();
        InBase.Start();
        Assert.NotNull(InBase.Text("VideoRewardName"));
        AdinCubeRewardedEventManager.OnError("no fill");
        Session.Frames(16);
        Assert.Null(InBase.Text("VideoRewardName"));
        Thread.Sleep(2200);
        Session.Frames(16);
        Assert.NotNull(InBase.Text("VideoRewardName"));
    }

    [Fact]
    public void AFullScreenAdPlaysOnTheWayToTheBaseButNotForAPlayerWhoRemovedAds()
    {
        foreach (bool removedAds in new[] { false, true })
        {
            Run.New();
            ShopTests.Config("InterstitialDelaySec = 1\n");
            InBase.NewProfile();
            Player.finishedMissions = 6;
            if (removedAds) Player.AddInAppPurchase(IAPSku.sku_warplanes_remove_ads);
            Player.Save();
            Session.Start();
            // The delay from the start to the first full-screen ad is on the clock.
            Thread.Sleep(1100);
            Session.Execute("scene BaseLoader");
            Session.Frames(6);
            Assert.Equal("base", SceneManager.GetActiveScene().name);
            // Right after a full-screen ad the base holds its video offer back; a player who removed
            // ads is offered the free reward.
            Assert.Equal(removedAds, InBase.Text("VideoRewardName") != null);
        }
    }

    [Fact]
    public void TheOfferGoesGoldTokenGoldBoosterAndAPayingPlayerHasItFreeEveryFiveMissions()
    {
        Run.New();
        ShopTests.Config("RewardedVideoDelaySec = 0\n");
        InBase.NewProfile();
        InBase.Start();
        Assert.EndsWith(" gold", Take());
        Assert.StartsWith("Token: ", Take());
        Assert.EndsWith(" gold", Take());
        Assert.StartsWith("Booster: ", Take());
        Assert.EndsWith(" gold", InBase.Text("VideoRewardName"));
        Assert.Equal(1, Premium.GetAllTokensCount());
        Assert.Contains(Session.Texts(), t => t.StartsWith("BoosterTime_") && t.EndsWith(": 15 min"));

        // On this machine, without ads, too: after any purchase.
        Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
        Run.New();
        InBase.NewProfile();
        Player.AddInAppPurchase(IAPSku.sku_warplanes_remove_ads);
        InBase.Start();
        InBase.Click("VideoReward");
        Assert.Equal("Free reward", InBase.Text("VideoRewardTitle"));
        InBase.Click("VideoRewardWatch");
        InBase.Click("VideoRewardClose");
        Assert.Null(InBase.Text("VideoRewardName"));
        Player.finishedMissions = 9;
        Session.Frames(16);
        Assert.Null(InBase.Text("VideoRewardName"));
        Player.finishedMissions = 10;
        Session.Frames(16);
        Assert.NotNull(InBase.Text("VideoRewardName"));
    }

    [Fact]
    public void AVideoButtonWithoutItsOwnWindowAsksAndReportsThroughTheAdManagersWindow()
    {
        Run.New();
        InBase.NewProfile();
        InBase.Start();
        // A video button without a window of its own, and a UI camera, which the window is put before
        // and which the base's scene doesn't hold yet.
        UnityEngine.GameObject.Find("VideoReward").GetComponent<AdsRewardedVideoButton>().windowConfirm = null;
        new UnityEngine.GameObject("UICamera").AddComponent<UnityEngine.Camera>().gameObject.AddComponent<MUI_Input>();
        string offer = InBase.Text("VideoRewardName");
        InBase.Click("VideoReward");
        Assert.Equal("Watch a video for " + offer + "?", InBase.Text("RewardWindowText"));
        InBase.Click("RewardWindowYes");
        Assert.Equal("Received: " + offer, InBase.Text("RewardWindowText"));
        InBase.Click("RewardWindowClose");
        Assert.Null(InBase.Text("RewardWindowText"));
        Assert.Equal(20 + int.Parse(offer.Split(' ')[0]), Player.GetGold());
    }
}
