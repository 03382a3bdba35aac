/*
 * Creates world objects directly on new GameObjects after Run.New and checks them without a
 * mission loaded.
 */
using UnityEngine;
using Xunit;

/// The mission world's roads and ship routes, made as the mission's objects make them.
public class WorldTests
{
    [Fact]
    public void TheMapTogglesTheRoadsAlsoBeforeAnyRoadIsThere()
    {
        Run.New();
        // Passes as long as toggling the roads on the map throws nothing while no road exists.
        RoadManager.MapOnOff();
    }

    [Fact]
    public void AShipKeepsItsSideOfTheRouteOnAStraightSectionToo()
    {
        Run.New();
        TrackBoat route = new GameObject("route").AddComponent<TrackBoat>();
        route.ourShip = true;
        // Five nodes make the first sections run straight along x; an offset of -100 on z puts
        // node 1 at (500, 0, -100), to within three decimal places, on the ship's side of the
        // straight.
        Vector3[] nodes = { new Vector3(0, 0, 0), new Vector3(500, 0, 0), new Vector3(1000, 0, 0), new Vector3(1000, 0, 1000), new Vector3(0, 0, 1000) };
        route.point = System.Array.ConvertAll(nodes, v => { Transform t = new GameObject("node").transform; t.position = v; return t; });
        ShipFormation formation = new GameObject("formation").AddComponent<ShipFormation>();
        formation.pos = new Transform[0];
        formation.Init(eParty.friend);

        Vector3 straight = formation.GetOffsetedTrackNodesPos(new Vector3(0, 0, -100))[1];
        Assert.Equal(500, straight.x, 3);
        Assert.Equal(-100, straight.z, 3);
    }
}
