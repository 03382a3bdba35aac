using System;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void ProfileIsKeptBetweenRunsForEachNation()
    {
        Run.New();
        Player.SetNation(Player.GERMANY);
        Assert.Equal(0, Player.finishedMissions);
        Assert.Equal(2, Player.GetPlanesCount());
        Assert.True(Player.GetPlayerPlane(0).HasPilots());
        Player.finishedMissions = 4;
        Player.AddGold(30);
        Player.AddSkill(eSkills.missionGold);
        Player.GetPlayerPlane(1).AddUpgrade((int)eUpgrade.armor);
        int gold = Player.GetGold();
        Player.Save();

        Player.SetNation(Player.JAPAN);
        Player.finishedMissions = 2;
        Player.Save();

        Run.Again();
        Player.SetNation(Player.GERMANY);
        Assert.Equal(4, Player.finishedMissions);
        Assert.Equal(gold, Player.GetGold());
        Assert.Equal(1, Player.skills[(int)eSkills.missionGold]);
        Assert.Equal(1, Player.GetPlayerPlane(1).GetUpgrade((int)eUpgrade.armor));
        Assert.Same(Player.GetPlayerPlane(0), Player.GetPlayerPlaneWithPilot(Player.GetPilot(Player.GetPlayerPlane(0).pilotsI[0])));
        Assert.Equal(6, Player.GetFinishedMessionsInAllNations());
    }

    [Fact]
    public void BuildingIsRefusedWithoutTheSilverAndPaidWithIt()
    {
        Run.New();
        Player.SetNation(Player.ENGLAND);
        new GameObject("base").AddComponent<BaseStructures>();
        var go = new GameObject("tag");
        go.SetActive(false);
        BuildingTag tag = go.AddComponent<BuildingTag>();
        tag.type = eBuilding.hangar;
        tag.price = 10000;
        tag.tmN = new GameObject("n").AddComponent<TextMesh>();
        tag.tmP = new GameObject("p").AddComponent<TextMesh>();
        tag.progress = new GameObject("r").AddComponent<MeshRenderer>();
        go.SetActive(true);
        int silver = Player.GetSilver();

        tag.Build();
        Assert.Equal(1, Player.structures[(int)eBuilding.hangar]);
        Assert.Equal(silver, Player.GetSilver());

        tag.price = 50;
        int price = tag.Price();
        tag.Build();
        Assert.Equal(2, Player.structures[(int)eBuilding.hangar]);
        Assert.Equal(silver - price, Player.GetSilver());
    }

    [Fact]
    public void WholeProfileGoesIntoAnEmptyOneThroughTheCloudSave()
    {
        Run.New();
        CloudSave_Game cloud = new GameObject("cloud").AddComponent<CloudSave_Game>();
        Player.SetNation(Player.RUSSIA);
        Player.finishedMissions = 7;
        Player.AddFuel(-100);
        Player.SetNation(Player.USA);
        Player.finishedMissions = 3;
        Player.AddInAppPurchase(IAPSku.sku_warplanes_remove_ads);
        string save = cloud.ExportGameSave();
        uint id = cloud.GetSaveCloudUserId();

        Run.New();
        Player.DeleteAllSaves(true);
        Assert.False(Player.HasRemovedAds());
        string empty = cloud.ExportGameSave();
        Assert.Equal(CloudSave_GameInterface.CompareSaveResult.SavesAreFullyCompatible, cloud.CompareSave(save, empty));
        Assert.Equal(CloudSave_GameInterface.CompareSaveResult.SavesAreNotFullyCompatible, cloud.CompareSave(empty, save));

        cloud.ImportGameSave(save);
        Assert.Equal(id, cloud.GetSaveCloudUserId());
        Assert.True(Player.HasRemovedAds());
        Assert.Equal(10, Player.GetFinishedMessionsInAllNations());
        Player.SetNation(Player.RUSSIA);
        Assert.Equal(7, Player.finishedMissions);
        Assert.Equal(500, Player.GetFuel());
        Assert.Equal(2, Player.GetPlanesCount());
        Assert.Equal(save, cloud.ExportGameSave());
    }
}
