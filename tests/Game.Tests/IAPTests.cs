using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class IAPTests
{
    [Fact]
    public void APremiumPlaneHasItsSkuAndAnUnpaidPurchaseGivesNoPlane()
    {
        Run.New();
        Player.SetNation(Player.GERMANY);
        GameObject go = new GameObject("Gs__Me262(Clone)");
        go.SetActive(false);
        PlaneBody plane = go.AddComponent<PlaneBody>();
        plane.premiumOnly = true;

        // As PlayerPlanes.TryPurchasePlane buys a premium plane.
        string sku = IAPSku.FindSkuOfPlane(plane);
        Assert.Equal("Gs__Me262", IAPSku.GetPlanePrefabID(sku));
        bool delivered = false;
        IAPManager.Instance().BuySku(sku, s => delivered = true, false);

        Assert.False(delivered);
        Assert.Null(Player.GetPlayerPlane("Gs__Me262"));
        Assert.False(Player.HaveAnyInAppPurchases());
    }

    [Fact]
    public void TheBankWithdrawButtonPaysOutOnlyAPurchaseTheStoreReportsPaid()
    {
        Run.New();
        Premium.AddGoldToBank(Premium.minimumBankValueToPurchaseWithdraw);
        int bank = Premium.GetBankValue();
        int gold = Player.GetGold();

        GameObject window = new GameObject("BankWindow");
        window.SetActive(false);
        BankWindow bankWindow = window.AddComponent<BankWindow>();
        bankWindow.premiumBankDescription = new GameObject("description").AddComponent<TextMesh>();
        bankWindow.infoNotEnoughGold = new GameObject("notEnoughGold");
        GameObject button = new GameObject("withdraw");
        button.transform.parent = window.transform;
        bankWindow.withdrawPurchase = button.AddComponent<IAP_click_Purchase>();
        bankWindow.withdrawPurchase.sku = IAPSku.sku_warplanes_bank_withdraw;
        bankWindow.withdrawPurchase.purchasedMessage = "OnPurchasedBankWithdraw";
        window.SetActive(true);

        button.SendMessage("Click");
        Assert.Equal(bank, Premium.GetBankValue());
        Assert.Equal(gold, Player.GetGold());
        Assert.NotEqual(Trl.Get("tBank_withdraw"), bankWindow.premiumBankDescription.text);

        Store.ApprovePurchaseForTest(IAPSku.sku_warplanes_bank_withdraw);
        button.SendMessage("Click");
        Assert.Equal(0, Premium.GetBankValue());
        Assert.Equal(gold + bank, Player.GetGold());
        Assert.Equal(Trl.Get("tBank_withdraw"), bankWindow.premiumBankDescription.text);

        // The approval was for one purchase: the reopened window's next click is unpaid again.
        Premium.AddGoldToBank(bank);
        window.SetActive(false);
        window.SetActive(true);
        button.SendMessage("Click");
        Assert.Equal(bank, Premium.GetBankValue());
        Assert.Equal(gold + bank, Player.GetGold());
    }
}
