using UnityEngine;

/// <summary>
/// Flat cubic Bezier chain on XZ: segment i runs from pos[i] to pos[i+1] with handles along dir
/// scaled by par[i].y.
/// </summary>
public class SplineCurve : MonoBehaviour
{
    // *** Spline ***

    // So we define our spline with 2D vector points,
    // so we have the ray for each control point, projected to XZ plane

    public Vector3[] pos;   // Node position
    public Vector3[] dir;   // Node direction

    // X - number of smaller (auxiliary) segments that compile a bigger segment  
    // Y - distance to control point (depth, roundness of the pass)

    public Vector2[] par;   // (X, Y)

    // Build segment index table
    // *****************************
    
    public int SegmentsNum()
    {
        return pos.Length - 1;
    }
    

    /// <summary>
    /// Sums sector counts of every segment; the last par entry is a copy and is excluded.
    /// </summary>
    public int SectorsNum()
    {
        int n = 0;
        int i;
        for (i = 0; i < par.Length - 1; i++)
            n += (int) par[i].x;

        return n;
    }
    

    public int Sectors(int i)
    {
        return (int) par[i].x;
    }


    public void CalculateSpline(Transform[] point)
    {
        // Init Coordinate Matrix

        pos = new Vector3[point.Length];
        dir = new Vector3[point.Length];
        par = new Vector2[point.Length];

        // Location of the Points

        int i = 0;
        for (i = 0; i < point.Length; i++)
        {
            pos[i] = point[i].position;
            pos[i].y = 0;  // We want to treat spline as a flat
        }

        // Direction of control points

        for (i = 0; i < point.Length; i++)
            dir[i] = GetForwardControlPointDir(i);

        // Build Parameter Table

        for (i = 0; i < point.Length - 1; i++)
        {
            float l = (pos[i] - pos[i+1]).magnitude;

            // Number of substeps (detail)
            float maxPointEvery = 57 + l / 23;
            
            // Depth of the pass
            float yo = l / 3;

            par[i] = new Vector2(l / maxPointEvery, yo);
        }

        // par has one entry per point, so the last one repeats the last segment's values.
        par[i] = par[i-1];  // copy last line (since we have a point more)
    }


    public void MakeBridge(int i)
    {
        // A straight handle pair along the chord makes the bridged segment a straight line between
        // its end points.
        Vector3 d = (pos[i+1] - pos[i]).normalized;
        dir[i] = d;
        dir[i+1] = d;
    }

    // ******************************************************
    // ***             Bezier Curve functions             ***
    // ******************************************************    

    // This function is the Cubic Bezier Curve function
    // t = [0..1]

    static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;

        return oneMinusT * oneMinusT * oneMinusT * p0 +
               3f * oneMinusT * oneMinusT * t * p1 +
               3f * oneMinusT * t * t * p2 +
               t * t * t * p3;
    }

    // First derivative
    // ****************

    static Vector3 GetFirstDerivative(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        t = Mathf.Clamp01(t);

        float oneMinusT = 1f - t;
        
        return
            3f * oneMinusT * oneMinusT * (p1 - p0) +
            6f * oneMinusT * t * (p2 - p1) +
            3f * t * t * (p3 - p2);
    }

    // *********************************************************
    // *********************************************************
    
    Vector3 GetForwardControlPointDir(int i)
    {
        i = Mathf.Clamp(i, 0, pos.Length - 1);

        if (i == 0)
            return (pos[1] - pos[0]).normalized;
        if (i == pos.Length - 1)
            return (pos[i] - pos[i-1]).normalized;

        Vector3 p = (pos[i+1] - pos[i]).normalized;
        Vector3 m = (pos[i-1] - pos[i]).normalized;

        p = Rotate90L(p);
        m = Rotate90R(m);

        // Bisecting the rotated in and out directions gives a node direction that turns evenly
        // between both neighbours.
        Vector3 normal = (p + m).normalized;  // The bisecant
        normal = Rotate90R(normal);

        return normal;
    }


    public Vector3 Rotate90R(Vector3 v)
    {
        float tx = v.x;
        v.x = v.z;
        v.z = -tx;

        return v;
    }

    public 
        Vector3 Rotate90L(Vector3 v)
    {
        float tx = v.x;
        v.x = -v.z;
        v.z = tx;

        return v;
    }


    // *********************************************************
    // *** Bezier Curve "spline" helper functions ***
    // *********************************************************

    // Return a coordinate from a given point [i..i+1] and its parameter [0..1]

    public Vector3 GetPoint(int i, float t)
    {
        return GetPoint (
            pos[i], 
            pos[i] + dir[i] * par[i].y, 
            pos[i+1] - dir[i+1] * par[i].y,
            pos[i+1], t);
    }


    // Velocity is tangent to the curve

    public Vector3 GetVelocity(int i, float t)
    {
        return GetFirstDerivative (
            pos[i], 
            pos[i] + dir[i] * par[i].y, 
            pos[i+1] - dir[i+1] * par[i].y,
            pos[i+1], t);
    }

    public Vector3 GetDirection(int i, float t)
    {
        return GetVelocity(i, t).normalized;
    }


    public Vector3 GetRight(int i, float t)
    {
        return Rotate90R(GetVelocity(i, t).normalized);
    }
}
