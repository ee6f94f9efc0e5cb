// Stand-in for the Unity engine (UnityEngine.Collider2D and its shapes): axis-aligned boxes from position, offset, size and scale.
using UnityEngine;

namespace UnityEngine
{
    /// <summary>Base of the 2D shapes. Every shape is treated as an axis-aligned box.</summary>
    public abstract class Collider2D : Behaviour
    {
        #region Properties
        public bool isTrigger { get; set; }
        /// <summary>Centre offset in the object's local space.</summary>
        public Vector2 offset { get; set; }
        #endregion

        #region Shape
        /// <summary>Unscaled width and height of the shape's box.</summary>
        internal abstract Vector2 LocalSize { get; }

        /// <summary>The Rigidbody2D on this object or the nearest parent, if any.</summary>
        internal Rigidbody2D Body => GetComponentInParent<Rigidbody2D>();

        /// <summary>World box: centre from position and offset, size scaled by the absolute lossy scale.</summary>
        internal void GetBox(out Vector2 min, out Vector2 max)
        {
            Vector2 centre = transform.TransformPoint(offset);
            Vector3 scale = transform.lossyScale;
            Vector2 half = ScaledHalfSize(LocalSize, new Vector2(Mathf.Abs(scale.x), Mathf.Abs(scale.y)));
            min = centre - half;
            max = centre + half;
        }

        internal virtual Vector2 ScaledHalfSize(Vector2 size, Vector2 scale)
        {
            return new Vector2(size.x * scale.x, size.y * scale.y) * 0.5f;
        }
        #endregion
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 LocalSize => size;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
        internal override Vector2 LocalSize => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 LocalSize => new Vector2(radius * 2f, radius * 2f);

        /// <summary>A circle scales by the larger of the two axes, as in Unity.</summary>
        internal override Vector2 ScaledHalfSize(Vector2 size, Vector2 scale)
        {
            return size * (Mathf.Max(scale.x, scale.y) * 0.5f);
        }
    }
}
