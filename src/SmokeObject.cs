/*
 * Positions and scales a smoke object through its cached transform, mirroring it horizontally by
 * negating the x scale when flip is true.
 */
using UnityEngine;

public class SmokeObject : Common_Cached
{
    private SmokeType smokeType;

    public enum SmokeType
    {
        DustBack
    }

    public void setTargetSmoke(Vector3 smokePos, Vector3 smokeScale, bool flip, SmokeType type)
    {
        if (flip)
        {
            smokeScale.x *= -1.0f;
        }

        cachedTransform.localPosition = smokePos;
        cachedTransform.localScale = smokeScale;
    }
}
