// Stand-in for the TrajectoryPredictor Asset Store component: computes a projectile arc's points; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Samples the arc a body launched with a velocity would fly under gravity and drag.</summary>
public class TrajectoryPredictor : MonoBehaviour
{
    private const float TimeStep = 0.02f;
    private const int MaxPoints = 150;

    #region Line
    public Color lineStartColor = Color.white;
    public Color lineEndColor = Color.white;
    /// <summary>0 hides the line.</summary>
    public float lineWidth = 0.5f;
    #endregion

    /// <summary>The points of the last predicted arc, from the start position on.</summary>
    public List<Vector3> predictionPoints { get; } = new List<Vector3>();

    /// <summary>Steps the arc like the physics does: velocity from gravity, linear drag, then position.</summary>
    public void Predict2D(Vector3 startPos, Vector2 velocity, Vector2 gravity, float linearDrag = 0f)
    {
        predictionPoints.Clear();
        Vector3 position = startPos;
        predictionPoints.Add(position);
        for (int i = 1; i < MaxPoints; i++)
        {
            velocity += gravity * TimeStep;
            velocity *= 1f / (1f + linearDrag * TimeStep);
            position += new Vector3(velocity.x, velocity.y, 0f) * TimeStep;
            predictionPoints.Add(position);
        }
    }
}
