/*
 * Checks task counting and base vehicles by stepping engine frames directly, with no scene loaded.
 * StartSquadron builds a squadron around a bare Hull prefab and starts it, DestroyUnits removes
 * the spawned clones of one party, and Seconds advances time in frames of 0.1 seconds.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TaskTests
{
    static Squadron StartSquadron(eParty party, int num, int waves)
    {
        GameObject unit = new GameObject("unit");
        unit.AddComponent<Hull>();
        GameObject go = new GameObject("squadron");
        // Unity runs Awake only when the object becomes active, so the squadron's Awake runs after
        // its fields are set.
        go.SetActive(false);
        Squadron s = go.AddComponent<Squadron>();
        s.prefab = unit;
        s.party = party;
        s.numInWaveStart = num;
        s.wavesStart = waves;
        go.SetActive(true);
        s.StartSquadron();
        return s;
    }

    static void DestroyUnits(eParty party)
    {
        // Only clones are removed; the prefab unit also carries a Hull, but its name has no
        // (Clone) suffix.
        foreach (Hull h in UnityEngine.Object.FindObjectsOfType<Hull>().Where(h => h.party == party && h.name.EndsWith("(Clone)")))
            UnityEngine.Object.Destroy(h.gameObject);
    }

    static void Seconds(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f) Engine.Frame(0.1f);
    }

    [Fact]
    public void MissionIsCompletedWhenEveryWaveOfTheTargetsIsDestroyed()
    {
        Run.New();
        GameObject radio = new GameObject("radio");
        radio.AddComponent<AudioSource>();
        radio.AddComponent<Radio>();
        GameObject missionObject = new GameObject("mission");
        missionObject.SetActive(false);
        Mission mission = missionObject.AddComponent<Mission>();

        // Two waves of two give the task 4 to count; destroying the first wave leaves 2, the next
        // wave spawns within the following 1.5 seconds, and clearing it brings the count to 0 and
        // completes the mission.
        Task destroy = new Task { type = eTask.destroyEnemy, eType = eqType.tank, num = 4, squadron = StartSquadron(eParty.enemy, 2, 2) };
        Mission.tasks = new[] { destroy };
        Seconds(0.5f);
        Assert.Equal(4, destroy.GetCount());
        Assert.Equal(eTaskResult.none, mission.Evaluate());

        DestroyUnits(eParty.enemy);
        Seconds(0.5f);
        Assert.Equal(2, destroy.GetCount());
        Assert.Equal(eTaskResult.none, mission.Evaluate());

        Seconds(1.5f);
        DestroyUnits(eParty.enemy);
        Seconds(0.5f);
        Assert.Equal(0, destroy.GetCount());
        Assert.Equal(eTaskResult.completed, mission.Evaluate());
    }

    [Fact]
    public void AFactoryVehicleOfTheBaseIsAnObjective()
    {
        Run.New();
        Player.SetNation(Player.USA);
        GameObject place = new GameObject("Vehicle");
        place.AddComponent<MeshRenderer>();
        BaseVehicle vehicle = place.AddComponent<BaseVehicle>();
        vehicle.type = eqType.tank;
        vehicle.addFactory = true;
        Seconds(0.5f);
        // Within half a second the base vehicle spawns exactly one tank under itself, and with
        // addFactory set that tank carries a Factory and is an objective.
        Hull tank = Assert.Single(place.GetComponentsInChildren<Hull>());
        Assert.NotNull(tank.GetComponent<Factory>());
        Assert.True(tank.isObjective);
    }
}
