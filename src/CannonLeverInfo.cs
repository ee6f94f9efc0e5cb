using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The information buffer sent over to the lever
/// </summary>
[System.Serializable]
public class CannonLeverInfo
{
    public Cannon Cannon;
    /// <summary>
    /// Parallel lists: entry i of TargetAreas, Rotations and Velocities together describe one aim
    /// state of the cannon.
    /// </summary>
    public List<GameObject> TargetAreas = new List<GameObject>();
    public List<float> Rotations = new List<float>();
    public List<Vector2> Velocities = new List<Vector2>();
}
