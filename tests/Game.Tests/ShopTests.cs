/*
 * Drives the base's shop window, bank withdrawal and plane shop by clicking named objects and
 * reading the texts shown, then checks the profile after Run.Again. A purchase goes through Store
 * and fails unless Store.ApprovePurchaseForTest was called for its sku first. Config writes a
 * downloaded config into ObscuredPrefs before the base starts, so a test can set a gold promotion.
 * ShowPremiumPlane is shared by two tests and expects the plane shop to reach the premium plane
 * one step back from where it opens.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Purchasing;
using Xunit;

/// The shop in the base: the shop window, the bank's withdrawal and the plane shop at the stand.
/// The store stand-in answers unpaid; only a test's own approval delivers a purchase.
public class ShopTests
{
    /// <summary>
    /// The 2800-gold sku is clicked in the shop by its own name, and approved under that name in
    /// the delivery tests.
    /// </summary>
    const string Gold = IAPSku.sku_warplanes_gold_2800;

    /// A config downloaded in an earlier run, newer than the bundled one, with these lines.
    internal static void Config(string lines)
    {
        // The given lines are appended after the newline that ends the loc line, so callers pass
        // whole lines ending in a newline, as the promotion test does.
        ObscuredPrefs.SetString(GameConfig.configFile, "ConfigVersion = 1.0.0.1\nloc = locen.txt 1.0.0.0 English x\n" + lines);
    }

    /// <summary>
    /// Steps back once from the plane the shop opens on, which for a German profile is the Me 262
    /// sold for money; the asserts stop a test early if the order of planes changes.
    /// </summary>
    static void ShowPremiumPlane()
    {
        InBase.Click("ButtonPlanes");
        InBase.Click("PlaneShop");
        InBase.Click("PrevPlane");
        Assert.Equal("Me 262", InBase.Text("PlaneName"));
        Assert.Equal("$1.99", InBase.Text("PlaneIAPPriceText"));
    }

    [Fact]
    public void APurchaseIsAnsweredUnpaidAndNothingIsGiven()
    {
        Run.New();
        InBase.NewProfile(Player.GERMANY);
        // The bank is filled to exactly the minimum a withdrawal needs, so the withdrawal is put
        // to the store instead of being refused for too little gold; the profile is saved before
        // the base starts.
        Premium.AddGoldToBank(Premium.minimumBankValueToPurchaseWithdraw);
        Player.Save();
        InBase.Start(Player.GERMANY);
        InBase.Click("ButtonShop");
        Assert.Contains("ShopItemName: 2800 gold", Session.Texts());
        Assert.Contains("ShopItemPrice: $4.99", Session.Texts());
        InBase.Click(Gold);
        // Unapproved, each of the three paid actions ends in the same message.
        Assert.Equal("The purchase was not completed.", InBase.Text("MessageBox"));
        InBase.Click("ShopClose");
        InBase.Click("ButtonBank");
        InBase.Click("BankWithdraw");
        Assert.Equal("The purchase was not completed.", InBase.Text("MessageBox"));
        ShowPremiumPlane();
        InBase.Click("BuyPlane");
        Assert.Equal("The purchase was not completed.", InBase.Text("MessageBox"));

        // After Run.Again, 20 is still the new profile's starting gold, and the bank, the planes
        // and the purchase record are as they were before the three attempts.
        Run.Again();
        Player.SetNation(Player.GERMANY);
        Assert.Equal(20, Player.GetGold());
        Assert.Equal(Premium.minimumBankValueToPurchaseWithdraw, Premium.GetBankValue());
        Assert.Null(Player.GetPlayerPlane("Gs__Me262"));
        Assert.False(Player.HaveAnyInAppPurchases());
    }

    [Fact]
    public void APlaneThePlayerCantPayForIsRefusedWithItsNameAndPrice()
    {
        Run.New();
        InBase.NewProfile(Player.GERMANY);
        // The language is set in the profile prefs before the base starts, so the refusal is read
        // in German.
        UnityEngine.PlayerPrefs.SetString(GameConfig.languagePlayerProfileKey, "de");
        InBase.Start(Player.GERMANY);
        InBase.Click("ButtonPlanes");
        InBase.Click("PlaneShop");
        // With 20 gold, the Bf 110 that the shop opens on, priced at 100 gold, can't be bought:
        // the message names plane and price and the gold stays at 20.
        InBase.Click("BuyPlane");
        Assert.Equal("Nicht genug Gold: Die Bf 110 kostet 100 Gold.", InBase.Text("MessageBox"));
        Assert.Equal(20, Player.GetGold());
    }

    [Fact]
    public void ThePlaneShopOpensOnAPlaneNotOwnedWhichTheTutorialGivesFree()
    {
        Run.New();
        InBase.NewProfile();
        // Setting and saving the tutorial step makes the base, after 45 frames, ask for a new
        // plane; the plane shop then opens on an F4F Wildcat priced Free.
        Tutorial.SetStep(eTutorial.startMission5);
        Player.Save();
        InBase.Start();
        Session.Frames(45);
        Assert.Equal("Buy a new plane.", InBase.Text("MessageBox"));
        InBase.Click("MessageBoxYes");
        InBase.Click("ButtonPlanes");
        InBase.Click("PlaneShop");
        Assert.Equal("F4F Wildcat", InBase.Text("PlaneName"));
        Assert.Equal("Free", InBase.Text("PlanePrice"));
        InBase.Click("BuyPlane");
        Assert.Equal("The F4F Wildcat joins your squadron.", InBase.Text("MessageBox"));
        InBase.Click("MessageBoxYes");
        Session.Frames(45);
        Assert.Equal("Recruit a new pilot.", InBase.Text("MessageBox"));
        // The count of 3 includes the free plane, the gold is still the starting 20, and the
        // tutorial has moved on to recruiting a pilot.
        Assert.Equal(3, Player.GetPlanesCount());
        Assert.Equal(20, Player.GetGold());
    }

    [Fact]
    public void WithEveryPlaneOwnedTheShopStaysOnThePlaneShownPastAnEmptySlot()
    {
        Run.New();
        InBase.NewProfile(Player.JAPAN);
        // Adding the Ki61 makes the Japanese profile own every plane the shop offers.
        PlayerPlane ki61 = new PlayerPlane { prefabID = "Jf__Ki61" };
        ki61.InitPilots();
        ki61.InitUpgrades();
        ki61.InitHP();
        Player.AddPlayerPlane(ki61);
        Player.Save();
        Session.Start();
        Player.SetNation(Player.JAPAN);
        Session.Execute("scene base");
        Session.Frames(1);
        // The nation's planes with an empty slot after them, as an inspector list may hold.
        PlayerPlanes planes = UnityEngine.Object.FindObjectOfType<PlayerPlanes>();
        // Append and ToArray build a new array ending in one null and store it in the field.
        planes.planeJAP = planes.planeJAP.Append(null).ToArray();
        Session.Frames(5);
        InBase.Click("ButtonPlanes");
        string shown = InBase.Text("PlaneName");
        InBase.Click("PlaneShop");
        // Next and then Prev must come back to the plane first shown, so the shop neither stops on
        // the empty slot nor throws; after a buy with 1000 gold the count is still 3 and the
        // engine has logged no exception.
        InBase.Click("NextPlane");
        InBase.Click("PrevPlane");
        Assert.Equal(shown, InBase.Text("PlaneName"));
        Player.AddGold(1000);
        InBase.Click("BuyPlane");
        Assert.Equal(3, Player.GetPlanesCount());
        Assert.Empty(UnityEngine.Engine.Exceptions);
    }

    [Fact]
    public void ADeliveredPurchaseGivesWhatItsSkuHoldsOnce()
    {
        Run.New();
        InBase.NewProfile(Player.GERMANY);
        InBase.Start(Player.GERMANY);
        InBase.Click("ButtonShop");
        // One approval covers one purchase: the first click is delivered and a second click on the
        // same sku fails.
        Store.ApprovePurchaseForTest(Gold);
        InBase.Click(Gold);
        Assert.Equal("Purchased", InBase.Text("MessageBox"));
        InBase.Click(Gold);
        Assert.Equal("The purchase was not completed.", InBase.Text("MessageBox"));
        InBase.Click("ShopClose");

        // The premium plane at the stand joins the player's planes with its silver, and the shop
        // has no plane left to sell.
        Store.ApprovePurchaseForTest("sku_warplanes_plane_me262");
        ShowPremiumPlane();
        InBase.Click("BuyPlane");
        Assert.Equal("Me 262", InBase.Text("PlaneName"));
        // Once owned, the plane keeps its name on the stand but no longer shows a money price.
        Assert.Null(InBase.Text("PlaneIAPPriceText"));
        InBase.Click("ButtonShop");
        InBase.Click("ShopCategory_planes");
        Assert.Equal("You have every plane that the store sells.", InBase.Text("ShopNoMorePlanes"));

        // The sums trace the deliveries: 20 starting gold plus 2800 from the gold sku, and 300
        // silver plus the 1000 that came with the plane, which is marked fromIAP.
        Run.Again();
        Player.SetNation(Player.GERMANY);
        Assert.Equal(20 + 2800, Player.GetGold());
        Assert.Equal(300 + 1000, Player.GetSilver());
        Assert.True(Player.GetPlayerPlane("Gs__Me262").fromIAP);
    }

    [Fact]
    public void AnActivePromotionIsAdvertisedAndPaysItsGoldForItsSkuAndAnEndedOneDoesNeither()
    {
        // Runs once with an end date far ahead and once with one long past; the promotion line
        // gives the sku, the 4000 gold it pays while active and the end date.
        foreach (bool active in new[] { true, false })
        {
            Run.New();
            Config("IAPGoldPromo = Sale " + Gold + " 4000 " + (active ? "2099-12-31" : "2020-01-01") + "\n");
            InBase.NewProfile();
            InBase.Start();
            // The promotion's button opens the shop, and is gone once the shop was opened.
            Assert.Equal(active, Session.Send("PremiumStorePromo", "Click", null));
            if (!active) Session.Send("ButtonShop", "Click", null);
            Session.Frames(2);
            // In both runs, once the shop has been opened, the promotion button no longer takes a
            // click.
            Assert.False(Session.Send("PremiumStorePromo", "Click", null));
            Store.ApprovePurchaseForTest(Gold);
            InBase.Click(Gold);
            // Active, the sku pays 20 + 4000 = 4020 gold; ended, the usual 20 + 2800 = 2820.
            Assert.Equal(20 + (active ? 4000 : 2800), Player.GetGold());
        }
    }
}
