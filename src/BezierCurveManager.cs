/*
 * Static helpers for 2D movement: a cubic Bézier point built from repeated linear interpolation, a
 * straight-line variant that passes evenly spaced control points into it, random offsets in the XY
 * plane, and a distance helper. No state is kept, so callers hold their own t and step it toward 1
 * themselves.
 */
using UnityEngine;

public class BezierCurveManager : MonoBehaviour
{
    public static Vector3 HandleStraightLineMove(Vector3 A, Vector3 D, float t)
    {
        // The inner control points sit at the quarter and three-quarter marks. For A=(0,0) and
        // D=(4,0) this gives B=(1,0) and C=(3,0), so the curve is the straight segment from A to
        // D.
        Vector3 center = (A + D) / 2;
        Vector3 B = (A + center) / 2;
        Vector3 C = (center + D) / 2;
        return HandleBezierCurveMovement(A, B, C, D, t);
    }

    public static Vector3 HandleBezierCurveMovement(Vector3 A, Vector3 B, Vector3 C, Vector3 D, float t)
    {
        // This is de Casteljau's scheme: three lerps, then two, then one. Vector3.Lerp clamps t to
        // 0..1, so t=0 yields A and t=1 yields D.
        Vector3 AB = Vector3.Lerp(A, B, t);
        Vector3 BC = Vector3.Lerp(B, C, t);
        Vector3 CD = Vector3.Lerp(C, D, t);

        Vector3 top = Vector3.Lerp(AB, BC, t);
        Vector3 bottom = Vector3.Lerp(BC, CD, t);

        return Vector3.Lerp(top, bottom, t);
    }

    public static Vector3 GetRandomVector3WithinRange(float xRange, float yRange)
    {
        return new Vector3(Random.Range(-xRange, xRange), Random.Range(-yRange, yRange), 0);
    }

    public static Vector3 GetRandomVector3WithinRadius(Vector3 origin, float radius)
    {
        Vector2 randomPos = Random.insideUnitCircle * radius;
        return origin + new Vector3(randomPos.x, randomPos.y, 0);
    }

    public static Vector3 GetRandomVector3WithinRadiusAndRange(Vector3 origin, float radius, float xRange, float yRange)
    {
        Vector2 randomPos = Random.insideUnitCircle * radius;
        Vector3 result = origin + new Vector3(randomPos.x, randomPos.y, 0);

        // Each axis is clamped on its own to ±xRange and ±yRange. For example, (5,1) with xRange 3
        // becomes (3,1). Because the two-argument Vector3 constructor is used, z becomes 0 and
        // origin.z is lost.
        if (result.x > xRange)
        {
            result = new Vector3(xRange, result.y);
        }
        else if (result.x < -xRange)
        {
            result = new Vector3(-xRange, result.y);   
        }

        if (result.y > yRange)
        {
            result = new Vector3(result.x, yRange);
        }
        else if (result.y < -yRange)
        {
            result = new Vector3(result.x, -yRange);
        }

        return result;
    }

    public static float GetAbsoluteDistanceBetweenPoints(Vector3 origin, Vector3 destination)
    {
        return Mathf.Abs(Vector3.Distance(origin, destination));    
    }
}
