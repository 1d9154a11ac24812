/*
 * Static helpers for wrapping an angle into a range, remapping a clamped value from one range to
 * another, linear interpolation of floats, vectors and quaternions, and random floats in a range.
 */
using System;
using UnityEngine;

public class MathUtil
{
    /// <summary>
    /// Shifts by whole turns until the angle fits: 400 with a range of -180 to 180 becomes 40.
    /// </summary>
    public static float ClampAngle(float angle, float angleMin, float angleMax)
    {
        while (angle > angleMax)
            angle -= 360.0f;
        while (angle < angleMin)
            angle += 360;
        return angle;
    }
    
    /// <summary>
    /// Clamps ratio into the first range whichever way round its ends are given, then maps it
    /// linearly onto the second: 0.5 from 0..1 onto 10..20 gives 15.
    /// </summary>
    public static float ClampScale(float ratio, float starta, float enda, float startb, float endb)
    {
        if (starta < enda)
        {
            ratio = Mathf.Clamp(ratio, starta, enda);
        }
        else
        {
            ratio = Mathf.Clamp(ratio, enda, starta);
        }
        ratio = (ratio - starta) / (enda - starta);
        return startb + ratio * (endb - startb);
    }
    
    public static float LerpX(float a, float b, float ratio)
    {
        return a + (b - a) * ratio;
    }
    
    /// <summary>
    /// Interpolates each component on its own and does not renormalise the result.
    /// </summary>
    public static Quaternion LerpX(Quaternion aa, Quaternion bb, float ratio)
    {
        Quaternion quaternion = new Quaternion();
        quaternion.x = aa.x + (bb.x - aa.x) * ratio;
        quaternion.y = aa.y + (bb.y - aa.y) * ratio;
        quaternion.z = aa.z + (bb.z - aa.z) * ratio;
        quaternion.w = aa.w + (bb.w - aa.w) * ratio;
        return quaternion;
    }
    
    public static Vector3 LerpX(Vector3 aa, Vector3 bb, float ratio)
    {
        Vector3 v = new Vector3();
        v.x = aa.x + (bb.x - aa.x) * ratio;
        v.y = aa.y + (bb.y - aa.y) * ratio;
        v.z = aa.z + (bb.z - aa.z) * ratio;
        return v;
    }

    /// <summary>
    /// Scales Random.value, which lies in 0..1, onto min..max.
    /// </summary>
    public static float RandomRange(float min, float max)
    {
        return min + UnityEngine.Random.value * (max - min);
    }
}
