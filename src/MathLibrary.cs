using UnityEngine;

public static class MathLibrary
{
    /// <summary>
    /// The angle between two vectors in degrees, 0 to 180.
    /// </summary>
    public static float AngleBetweenVectors(Vector2 a, Vector2 b)
    {
        return Vector2.Angle(a, b);
    }

    /// <summary>
    /// v mirrored off a surface with the given normal: its part along the normal is reversed.
    /// </summary>
    public static Vector2 ReflectVectorAcrossNormal(Vector2 v, Vector2 normal)
    {
        Vector2 unitNormal = normal.normalized;
        return v - 2f * Vector2.Dot(v, unitNormal) * unitNormal;
    }
}
