using UnityEngine;
using Xunit;
using static MissionGenerationTests;

/// Flying in the mission scene: the player's plane under the keys and the mouse as the start types
/// them, and the plane's limits.
public class FlyingTests
{
    /// The generator's first mission, with the mouse at the screen's centre, where mouse steering is at rest.
    internal static PlaneBody FlyFirstMission(MissionGenerator generator)
    {
        generator.SendMessage("InitFirstMission");
        Session.Execute("mouse " + Screen.width / 2 + " " + Screen.height / 2);
        MissionGenerationTests.Fly();
        return PlaneSteering.GetPlane();
    }

    [Fact]
    public void AtFullThrottleThePlaneIsFasterAndFurtherOnAndRolledAndPulledItTurnsAndClimbs()
    {
        PlaneBody plane = FlyFirstMission(Generator(Player.USA));
        float speed = plane.speed;
        Vector3 start = plane.transform.position;
        Session.Execute("key left shift down");
        Session.Frames(90);
        Session.Execute("key left shift up");
        Assert.True(plane.speed > speed + 40, "speed " + plane.speed);
        Assert.True(plane.transform.position.z - start.z > speed * 3 + 60, "at " + plane.transform.position);

        float y = plane.transform.position.y;
        Session.Execute("key d down");
        Session.Execute("key w down");
        Session.Frames(60);
        Assert.True(plane.heading > 20, "heading " + plane.heading);
        Assert.True(plane.transform.position.y > y + 30, "at " + plane.transform.position);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ThePlaneDivesAtMostSixtyDegreesAndClimbsAtItsClimbAngleThatEachEngineLevelRaisesByThree()
    {
        MissionGenerator generator = Generator(Player.USA);
        Player.GetPlayerPlane(0).AddUpgrade((int)eUpgrade.enginePower);
        Player.GetPlayerPlane(0).AddUpgrade((int)eUpgrade.enginePower);
        PlaneBody plane = FlyFirstMission(generator);
        Session.Execute("key s down");
        Session.Frames(150);
        Session.Execute("key s up");
        Assert.InRange(plane.pitch, 60f, 60.6f);
        Session.Execute("key w down");
        Session.Frames(240);
        Assert.InRange(-plane.pitch, 36f, 36.6f);
    }

    [Fact]
    public void ThePlayersPlaneIsMarkedOnTheRadarInThePlayerColour()
    {
        PlaneBody plane = FlyFirstMission(Generator(Player.USA));
        // The stand-in's marks share one material, so a mark's colour is read as it is made.
        plane.hull.AddToRadar();
        Assert.Equal(Radar.c[0], plane.GetComponentInChildren<RadarSymbol>().GetComponent<Renderer>().material.color);
    }
}
