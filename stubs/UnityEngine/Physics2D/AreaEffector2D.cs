// Stand-in for the Unity engine (UnityEngine.AreaEffector2D): pushes the bodies inside its trigger colliders with its force.
using UnityEngine;

namespace UnityEngine
{
    /// <summary>
    /// Each physics step, every simulated body with a solid collider overlapping one of this object's
    /// enabled trigger colliders gets forceMagnitude along +x (force angle 0, unit mass).
    /// </summary>
    public class AreaEffector2D : Behaviour
    {
        public float forceMagnitude { get; set; }
        /// <summary>Layers of the colliders pushed (all by default).</summary>
        public int colliderMask { get; set; } = -1;
    }
}
