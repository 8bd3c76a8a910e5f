using UnityEngine;

public static class MathExt
{
    /// <summary>Angle of (x, y) from the +x axis, in radians.</summary>
    public static float FastAtan2(float _y, float _x)
    {
        return Mathf.Atan2(_y, _x);
    }

    public static int RoundToInt(this float _value)
    {
        return Mathf.RoundToInt(_value);
    }
}
