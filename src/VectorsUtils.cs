/*
 * Vector helpers for path following: segment projection and distance, signed angles between a
 * forward and a target direction around an up axis, and in-place axis rotations.
 */
using UnityEngine;

public static class VectorsUtils
{
    public static float DistancePointLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
    {
        return Vector3.Magnitude(ProjectPointLine(point, lineStart, lineEnd) - point);
    }

    /// <summary>
    /// Clamps the projection to the segment. For start (0,0,0) and end (10,0,0), point (4,3,0)
    /// gives (4,0,0) at distance 3, and point (-2,1,0) clamps to the start. A segment shorter than
    /// 1e-6 returns about lineStart.
    /// </summary>
    public static Vector3 ProjectPointLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
    {
        Vector3 rhs = point - lineStart;
        Vector3 line = lineEnd - lineStart;
        float magnitude = line.magnitude;
        Vector3 lhs = line;
        if (magnitude > 1E-06f)
        {
            lhs = lhs / magnitude;
        }
        float distanceAlong = Mathf.Clamp(Vector3.Dot(lhs, rhs), 0f, magnitude);
        return (lineStart + lhs * distanceAlong);
    }

    public static Vector3 MiddlePositionBeetwenTwoPoint(float dist, Vector3 lineStart, Vector3 lineEnd)
    {
        float distBeetwen = Vector3.Distance(lineStart, lineEnd);
        // Lerp clamps t to 0..1, so a dist beyond the segment length returns lineEnd; dist 5
        // between points 10 apart gives the midpoint.
        return Vector3.Lerp(lineStart, lineEnd, dist / distBeetwen);
    }


    public static Vector3 ProjectPointLineDirOffset(Vector3 point, Vector3 lineStart, Vector3 lineEnd, float dirOffset)
    {
        Vector3 dirPointOffset = (lineEnd - lineStart).normalized;
        
        // The point is pushed dirOffset units along the segment before projecting, so on the
        // x-axis segment above, point (4,3,0) with offset 2 lands at (6,0,0), still clamped to the
        // ends.
        Vector3 rhs = point + dirPointOffset * dirOffset - lineStart;
        
        
        Vector3 line = lineEnd - lineStart;
        float magnitude = line.magnitude;
        Vector3 lhs = line;
        if (magnitude > 1E-06f)
        {
            lhs = lhs / magnitude;
        }
        float distanceAlong = Mathf.Clamp(Vector3.Dot(lhs, rhs), 0f, magnitude);
        return (lineStart + lhs * distanceAlong);
    }

    // Vel360 - способ получения динамического регулирования тяги/торможения, который работает на 360 углах
    public static float Vel360(Vector3 fwd, Vector3 targetDir, Vector3 up, float val)
    {
        // A zero or negative side gives a positive share of val and the right side a negative one;
        // val 10 with the target 90 degrees right gives -5.
        float dir = AngleDir(fwd, targetDir, up);
        float value;
        if (dir <= 0)
        {
            value = (val) * (Vector3.Angle(fwd, targetDir) / 180);
        }
        else
        {
            value = (val) * (-Vector3.Angle(fwd, targetDir) / 180);
        }

        return value;
    }

    public static float Angle360(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        float dir = AngleDir(fwd, targetDir, up);
        float value;
        if (dir <= 0)
        {
            value = Vector3.Angle(fwd, targetDir);
        }
        else
        {
            // Right-side targets wrap past 180: 90 degrees right gives 270 and 90 degrees left
            // gives 90.
            value = (360 - Vector3.Angle(fwd, targetDir));
        }

        return value;
    }

    public static float Angle180(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        float dir = AngleDir(fwd, targetDir, up);
        float value;
        if (dir <= 0)
        {
            value = Vector3.Angle(fwd, targetDir);
        }
        else
        {
            value = (Vector3.Angle(fwd, targetDir) * -1);
        }

        return value;
    }

    // AngleDir - в какую сторону повернуть
    public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        // Takes the sign of (fwd x targetDir) dot up. With fwd +z, target +x and up +y, the cross
        // product is +y, so the result is 1; parallel or opposite directions give 0.
        Vector3 right = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(right, up);

        if (dir > 0f)
        {
            return 1f; //right
        }
        else if (dir < 0f)
        {
            return -1f; //left
        }
        else
        {
            return 0f; //Forward
        }
    }

    /// <summary>
    /// Angles are in radians. The ref extension rotates the caller's vector in place, and the old
    /// components are copied first because each new one needs both old values.
    /// </summary>
    public static void RotateX(this ref Vector3 v, float angle)
    {
        float sinus = Mathf.Sin(angle);
        float cosinus = Mathf.Cos(angle);

        float ty = v.y;
        float tz = v.z;
        v.y = (cosinus * ty) - (sinus * tz);
        v.z = (cosinus * tz) + (sinus * ty);
    }

    public static void RotateY(this ref Vector3 v, float angle)
    {
        float sinus = Mathf.Sin(angle);
        float cosinus = Mathf.Cos(angle);

        float tx = v.x;
        float tz = v.z;
        v.x = (cosinus * tx) + (sinus * tz);
        // For example, (1,0,0) rotated by pi/2 becomes (0,0,-1).
        v.z = (cosinus * tz) - (sinus * tx);
    }

    public static void RotateZ(this ref Vector3 v, float angle)
    {
        float sinus = Mathf.Sin(angle);
        float cosinus = Mathf.Cos(angle);

        float tx = v.x;
        float ty = v.y;
        v.x = (cosinus * tx) - (sinus * ty);
        v.y = (cosinus * ty) + (sinus * tx);
    }
}
