/*
 * Drives combat through the game session and checks what it leaves behind. The mission tests build
 * a mission with the shared generator and flight helpers and fly it. They then hold an enemy, a
 * target or the player's plane in place frame by frame, and read back hulls, task counts and
 * screen texts. The last three tests build a bomb bay, a torpedo or a rocket bay by hand after
 * Run.New, with no mission. Each test does its own setup, so they need no order.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static FlyingTests;
using static MissionGenerationTests;

/// Combat in the mission scene: the player's guns and bombs against the targets that the mission
/// places, the enemy's fighters, and the damage rules.
public class CombatTests
{
    /// <summary>
    /// Holds the key down across two frames before releasing it, so one call makes one whole press.
    /// </summary>
    static void Press(string key)
    {
        Session.Execute("key " + key + " down");
        Session.Frames(2);
        Session.Execute("key " + key + " up");
    }

    /// <summary>
    /// First plane whose Hull is on the enemy party; First throws if the mission holds none.
    /// </summary>
    static PlaneBody Enemy() { return Object.FindObjectsOfType<PlaneBody>().First(p => p.GetComponent<Hull>().party == eParty.enemy); }

    [Fact]
    public void AFighterUnderTheGunsIsDestroyedAndCountedInItsTask()
    {
        PlaneBody plane = FlyFirstMission(Generator(Player.USA));
        PlaneBody enemy = Enemy();
        Hull hull = enemy.GetComponent<Hull>();
        // Fire stays held while the enemy is put back 150 ahead of the plane on every frame, for
        // at most 600 frames or until its hull dies.
        Session.Execute("key space down");
        for (int i = 0; i < 600 && hull.IsAlive(); i++)
        {
            enemy.transform.position = plane.transform.position + plane.transform.forward * 150;
            Session.Frames(1);
        }
        Session.Execute("key space up");
        Assert.False(hull.IsAlive());
        Session.Frames(60);
        // The doubled backslash makes the expected text hold a literal backslash and n, not a line
        // break.
        Assert.Contains(Session.Texts(), t => t.StartsWith("Objectives:      Destroy fighters: 1\\n"));
    }

    [Fact]
    public void ABombDroppedOverAHouseInTheTownMissionDestroysIt()
    {
        MissionGenerator generator = Generator(Player.USA, 3);
        MissionGenerator.missionID[3] = 1;
        generator.SetMissionType(1);
        Player.GetPlayerPlane(1).state = 1;
        Fly();
        Press("n");
        PlaneBody plane = PlaneSteering.GetPlane();
        // After n is pressed, the plane under steering must be the SBD clone, and the bomb run
        // below depends on that.
        Assert.Equal("Ub__SBD(Clone)", plane.name);
        Press("b");
        Hull house = Object.FindObjectsOfType<Hull>().First(h => h.name == "House");
        // Level, 160 above the house, as far short of it as the bomb flies forward while it falls.
        plane.transform.position = house.transform.position + Vector3.up * 160 - plane.transform.forward * plane.speed * Mathf.Sqrt(2 * 160 / 200f);
        // The offset above takes the fall time as sqrt(2·160/200), about 1.26 s, with 200 as the
        // fall's acceleration. At a speed of 100 the plane therefore starts about 126 short of the
        // house.
        Press("space");
        Session.Frames(60);
        Assert.False(house.IsAlive());
        // The house counts once in the first task, and nothing may have thrown on the way.
        Assert.Equal(1, Mission.tasks[0].GetCount());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ATankLockedOnAndUnderTheGunsIsDestroyed()
    {
        MissionGenerator generator = Generator(Player.ENGLAND, 3);
        generator.SetMissionType(1);
        Session.Execute("mouse 640 360");
        Fly();
        PlaneBody plane = PlaneSteering.GetPlane();
        Hull tank = Object.FindObjectsOfType<Hull>().First(h => h.name.StartsWith("Tank"));
        // The right mouse button is held with the guns for the lock-on the test name requires, and
        // neither key is released afterwards.
        Session.Execute("key mouse 1 down");
        Session.Execute("key space down");
        // The tank dead ahead, where the aim point, above its origin, is level with the guns.
        for (int i = 0; i < 300 && tank.IsAlive(); i++)
        {
            tank.transform.position = plane.transform.position + plane.transform.forward * 250 - Vector3.up * 2.5f;
            Session.Frames(1);
        }
        Assert.False(tank.IsAlive());
    }

    [Fact]
    public void AnEnemyFighterAlongsideTurnsInAndClosesOnThePlayer()
    {
        PlaneBody plane = FlyFirstMission(Generator(Player.USA));
        PlaneBody enemy = Enemy();
        // Both planes are at height 500, with the enemy 600 off to the side on the player's
        // heading and level, so it must turn to close.
        plane.transform.position = new Vector3(0, 500, -500);
        enemy.transform.position = new Vector3(600, 500, -500);
        enemy.heading = plane.heading;
        enemy.pitch = 0;
        Session.Frames(300);
        Assert.Same(plane.hull, enemy.aiPilot.target);
        // Below 480 means the enemy gained at least 120 on the starting 600 within 300 frames.
        Assert.True((enemy.transform.position - plane.transform.position).magnitude < 480);
    }

    [Fact]
    public void ThePlayersPlaneFlownIntoATreeIsDestroyed()
    {
        PlaneBody plane = FlyFirstMission(Generator(Player.USA));
        // A bare object with only layer 8 and a box collider, 3 ahead of the plane, must be enough
        // to destroy it on the next frame.
        GameObject tree = new GameObject("Tree");
        tree.layer = 8;
        tree.AddComponent<BoxCollider>();
        tree.transform.position = plane.transform.position + plane.transform.forward * 3;
        Session.Frames(1);
        Assert.False(plane.IsAlive());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ArmourTakesItsShareOfEachHitButEveryHitDealsOneAndAFriendBadlyHitFliesHomeOutOfHarm()
    {
        MissionGenerator generator = Generator(Player.USA);
        // Plane 1 is set ready to fly and given one armour level before the mission, so the SBD
        // found below flies with armour.
        Player.GetPlayerPlane(1).state = 1;
        Player.GetPlayerPlane(1).AddUpgrade((int)eUpgrade.armor);
        FlyFirstMission(generator);
        PlaneBody bomber = Object.FindObjectsOfType<PlaneBody>().First(p => p.name == "Ub__SBD(Clone)");
        bomber.hull.Hit(10);
        // A hit of 10 costs 7 HP, so the armour keeps 3 of it; the hit of 2 still costs 1, which
        // leaves 792.
        Assert.Equal(800 - 7, bomber.hull.GetHP());
        bomber.hull.Hit(2);
        Assert.Equal(800 - 8, bomber.hull.GetHP());
        // From 792 the next two hits cost 597 together, and only the second sends the bomber home.
        bomber.hull.Hit(600);
        Assert.False(bomber.aiPilot.flyHome);
        bomber.hull.Hit(100);
        Assert.True(bomber.aiPilot.flyHome);
        Assert.Equal(800 - 605, bomber.hull.GetHP());
    }

    [Fact]
    public void ALoadoutBesideAnEmptyEntryLoadsItsBombs()
    {
        Run.New();
        BombBay bay = new GameObject("Plane").AddComponent<BombBay>();
        bay.loadout = new Loadout[] { null, new Loadout { bombs = 3, bombType = eMissile.bombSmall } };
        // Entry 1 must be read while the null entry 0 is passed over.
        bay.LoadBombs(1);
        Assert.Equal((eMissile.bombSmall, 3), (bay.bombType, bay.bombs));
    }

    [Fact]
    public void ATorpedoWithoutAWakeEntersTheWaterAndRuns()
    {
        Run.New();
        Missile torpedo = new GameObject("Torpedo").AddComponent<Missile>();
        torpedo.torpedo = true;
        torpedo.speed = 60;
        // The torpedo is dropped from height 5 moving forward at 60, with null as the last
        // argument, which is the case the test name calls without a wake.
        torpedo.SetupTorpedo(new Vector3(0, 5, 0), Quaternion.identity, Vector3.forward * 60, eParty.friend, null);
        // 60 frames of 1/30 s make 2 s, so at 60 per second it could cover 120. Past 100 means it
        // is running, and it must sit at water level 0.
        for (int i = 0; i < 60; i++) Engine.Frame(1 / 30f);
        Assert.Equal(0, torpedo.transform.position.y);
        Assert.True(torpedo.transform.position.z > 100, "at " + torpedo.transform.position);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RocketsBehindAnEmptySlotLeaveFromTheSlotsTheyHangOn()
    {
        Run.New();
        GameObject plane = new GameObject("Plane");
        // The object stays inactive, so Unity calls no Awake on the components added to it.
        plane.SetActive(false);
        plane.AddComponent<Hull>();
        plane.AddComponent<PlaneBody>();
        RocketBay bay = plane.AddComponent<RocketBay>();
        Transform a = new GameObject("A").transform, b = new GameObject("B").transform;
        a.position = -Vector3.right;
        b.position = Vector3.right;
        // Slot 0 is empty, a is at x -1 and b at x +1, and the two rockets fill the two real
        // slots.
        bay.slots = new Transform[] { null, a, b };
        bay.rockets = 2;
        MissileManager.Get(eMissile.rocket).dummy = new GameObject("RocketDummy");
        bay.FillRockets();
        foreach (Transform slot in new[] { b, a })
        {
            // Launches go from the last filled slot back, b and then a. The missile Get hands out
            // just before each launch must be the one fired, placed at that slot.
            Missile rocket = MissileManager.Get(eMissile.rocket);
            Assert.True(bay.LaunchRocket(new Vector3(0, -100, 0)));
            Assert.Equal(slot.position, rocket.transform.position);
            Engine.Frame(0.3f);
            // 0.3 s after the launch, the slot it left holds no child.
            Assert.Equal(0, slot.childCount);
        }
    }
}
