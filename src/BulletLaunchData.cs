/*
 * Immutable pair of a bullet's launch velocity and a time value.
 */
using UnityEngine;

public struct BulletLaunchData
{
    public readonly Vector2 InitialVelocity;
    public readonly float Time;

    public BulletLaunchData(Vector2 initialVelocity, float time)
    {
        InitialVelocity = initialVelocity;
        Time = time;
    }
}
