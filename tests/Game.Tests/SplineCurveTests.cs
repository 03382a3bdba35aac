/*
 * Builds a road spline from three point transforms and checks its segment count, its end points
 * and what MakeBridge does to one segment. The assembly attribute turns off parallel runs across
 * the whole test assembly.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SplineCurveTests
{
    static Transform Point(float x, float y, float z)
    {
        var t = new GameObject("p").transform;
        t.position = new Vector3(x, y, z);
        return t;
    }

    [Fact]
    public void RoadSplineRunsFlatThroughItsPointsAndABridgeIsStraight()
    {
        Run.New();
        SplineCurve spline = new GameObject("road").AddComponent<SplineCurve>();
        spline.CalculateSpline(new[] { Point(0, 5, 0), Point(300, 0, 0), Point(300, 0, 300) });

        Assert.Equal(2, spline.SegmentsNum());
        // The first point's height of 5 comes out as 0; the middle of segment 1 is off the
        // straight line until MakeBridge(1) puts it at (300, 0, 150).
        Assert.Equal(new Vector3(0, 0, 0), spline.GetPoint(0, 0f));
        Assert.Equal(new Vector3(300, 0, 300), spline.GetPoint(1, 1f));
        Assert.NotEqual(new Vector3(300, 0, 150), spline.GetPoint(1, 0.5f));

        spline.MakeBridge(1);
        Assert.Equal(new Vector3(300, 0, 150), spline.GetPoint(1, 0.5f));
    }
}
