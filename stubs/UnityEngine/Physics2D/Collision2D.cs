// Stand-in for the Unity engine (UnityEngine.Collision2D, RaycastHit2D): what a collision message or a physics query hands back.
using UnityEngine;

namespace UnityEngine
{
    /// <summary>Handed to OnCollision*2D: the incoming collider and its body.</summary>
    public class Collision2D
    {
        internal Collision2D(Collider2D collider)
        {
            this.collider = collider;
            rigidbody = collider != null ? collider.Body : null;
        }

        /// <summary>The incoming collider.</summary>
        public Collider2D collider { get; }
        public Rigidbody2D rigidbody { get; }
        /// <summary>The incoming body's object, or the incoming collider's when it has no body.</summary>
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    /// <summary>A query result; false when nothing was hit.</summary>
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, float distance)
        {
            this.collider = collider;
            this.distance = distance;
        }

        public Collider2D collider { get; }
        public float distance { get; }

        /// <summary>The hit body's transform, or the collider's when it has no body.</summary>
        public Transform transform
        {
            get
            {
                if (collider == null)
                {
                    return null;
                }
                Rigidbody2D body = collider.Body;
                return body != null ? body.transform : collider.transform;
            }
        }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
}
