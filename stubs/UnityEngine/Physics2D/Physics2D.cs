// Stand-in for the Unity engine (UnityEngine.Physics2D): steps bodies, resolves solid boxes, raises trigger/collision messages, answers ray and circle casts.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace UnityEngine
{
    /// <summary>
    /// Plain 2D physics on axis-aligned boxes, run on EngineLoop.PhysicsStep: effector forces, body
    /// integration, push-out of dynamic bodies from solid colliders, then Enter/Stay/Exit messages.
    /// </summary>
    public static class Physics2D
    {
        #region Fields
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>Boxes closer than this count as touching, so a body resting on a floor stays in contact.</summary>
        private const float ContactOffset = 0.01f;

        /// <summary>Unity's default material friction, applied to bodies resting on a floor.</summary>
        private const float Friction = 0.4f;

        private static readonly HashSet<(Collider2D, Collider2D)> _ignored = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
        /// <summary>Pairs in contact after the last step, with true for a trigger contact.</summary>
        private static Dictionary<(Collider2D, Collider2D), bool> _contacts = new Dictionary<(Collider2D, Collider2D), bool>(new PairComparer());
        #endregion

        static Physics2D()
        {
            // Steps start only once code first uses a member of Physics2D, which runs this static
            // constructor and hooks Step into EngineLoop.PhysicsStep; until then bodies neither
            // fall nor collide, unlike Unity, which simulates from the first fixed update.
            EngineLoop.PhysicsStep += Step;
        }

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        #region Collisions
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
            {
                _ignored.Add((collider1, collider2));
                _ignored.Add((collider2, collider1));
            }
            else
            {
                _ignored.Remove((collider1, collider2));
                _ignored.Remove((collider2, collider1));
            }
        }
        #endregion

        #region Queries
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = Cast(origin, 0f, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, 0f, direction, distance, layerMask);
        }

        /// <summary>Sweeps a circle (as its bounding square) along the direction.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = Cast(origin, radius, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        /// <summary>Every collider on the mask whose box, grown by the radius, the ray meets; nearest first.</summary>
        private static RaycastHit2D[] Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 grow = new Vector2(radius, radius);
            foreach (Shape shape in Snapshot())
            {
                if ((layerMask & (1 << shape.Collider.gameObject.layer)) != 0
                    && RayBox(origin, dir, shape.Min - grow, shape.Max + grow, out float t) && t <= distance)
                {
                    hits.Add(new RaycastHit2D(shape.Collider, t));
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>Slab test; a ray starting inside the box hits it at distance 0.</summary>
        private static bool RayBox(Vector2 origin, Vector2 dir, Vector2 min, Vector2 max, out float t)
        {
            float enter = 0f;
            float exit = float.PositiveInfinity;
            bool hit = Slab(origin.x, dir.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, dir.y, min.y, max.y, ref enter, ref exit);
            t = enter;
            return hit && enter <= exit;
        }

        /// <summary>Narrows the ray's [enter, exit] span to one axis of the box.</summary>
        private static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (Mathf.Abs(dir) < 1e-8f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / dir;
            float t2 = (max - origin) / dir;
            enter = Mathf.Max(enter, Mathf.Min(t1, t2));
            exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            return true;
        }
        #endregion

        #region Step
        /// <summary>A live collider with its body and world box, taken once per use.</summary>
        private sealed class Shape
        {
            public Collider2D Collider;
            public Rigidbody2D Body;
            public Vector2 Min;
            public Vector2 Max;

            public bool Overlaps(Shape other, float margin)
            {
                return Min.x <= other.Max.x + margin && other.Min.x <= Max.x + margin && Min.y <= other.Max.y + margin && other.Min.y <= Max.y + margin;
            }
        }

        /// <summary>Enabled colliders on active objects whose body, if any, is simulated.</summary>
        private static List<Shape> Snapshot()
        {
            List<Shape> shapes = new List<Shape>();
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                Rigidbody2D body = collider.Body;
                if (collider.enabled && (body == null || body.simulated))
                {
                    Shape shape = new Shape { Collider = collider, Body = body };
                    collider.GetBox(out shape.Min, out shape.Max);
                    shapes.Add(shape);
                }
            }
            return shapes;
        }

        private static void Step(float dt)
        {
            _ignored.RemoveWhere(pair => pair.Item1 == null || pair.Item2 == null);
            ApplyEffectors(Snapshot());
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.simulated)
                {
                    body.Integrate(dt);
                }
            }
            List<Shape> shapes = Snapshot();
            ResolveSolids(shapes);
            RaiseMessages(shapes);
        }

        private static void ApplyEffectors(List<Shape> shapes)
        {
            foreach (AreaEffector2D effector in Object.FindObjectsOfType<AreaEffector2D>())
            {
                if (!effector.enabled)
                {
                    continue;
                }
                HashSet<Rigidbody2D> pushed = new HashSet<Rigidbody2D>();
                foreach (Shape zone in shapes)
                {
                    if (!ReferenceEquals(zone.Collider.gameObject, effector.gameObject) || !zone.Collider.isTrigger)
                    {
                        continue;
                    }
                    foreach (Shape other in shapes)
                    {
                        if (other.Body != null && !other.Collider.isTrigger && (effector.colliderMask & (1 << other.Collider.gameObject.layer)) != 0
                            && !ReferenceEquals(other.Collider.gameObject, effector.gameObject) && !_ignored.Contains((zone.Collider, other.Collider))
                            && zone.Overlaps(other, 0f) && pushed.Add(other.Body))
                        {
                            other.Body.AddStepForce(new Vector2(effector.forceMagnitude, 0f));
                        }
                    }
                }
            }
        }

        /// <summary>Pushes each body's solid colliders out of other solid colliders along the shallower axis.</summary>
        private static void ResolveSolids(List<Shape> shapes)
        {
            foreach (Shape shape in shapes)
            {
                Rigidbody2D body = shape.Body;
                if (body == null || shape.Collider.isTrigger)
                {
                    continue;
                }
                foreach (Shape other in shapes)
                {
                    if (other.Collider.isTrigger || ReferenceEquals(other.Body, body) || _ignored.Contains((shape.Collider, other.Collider)))
                    {
                        continue;
                    }
                    float depthX = Mathf.Min(shape.Max.x - other.Min.x, other.Max.x - shape.Min.x);
                    float depthY = Mathf.Min(shape.Max.y - other.Min.y, other.Max.y - shape.Min.y);
                    if (depthX <= 0f || depthY <= 0f)
                    {
                        continue;
                    }
                    Vector2 v = body.velocity;
                    Vector2 push = Vector2.zero;
                    if (depthX < depthY)
                    {
                        push.x = shape.Min.x + shape.Max.x < other.Min.x + other.Max.x ? -depthX : depthX;
                        v.x = v.x * push.x < 0f ? 0f : v.x;
                    }
                    else
                    {
                        push.y = shape.Min.y + shape.Max.y < other.Min.y + other.Max.y ? -depthY : depthY;
                        if (push.y > 0f && v.y < 0f)
                        {
                            // Friction on a floor takes at most 0.4 x the stopped fall speed off the sliding speed.
                            v.x = Math.Sign(v.x) * Mathf.Max(0f, Mathf.Abs(v.x) + Friction * v.y);
                        }
                        v.y = v.y * push.y < 0f ? 0f : v.y;
                    }
                    // When two bodies overlap, the one whose collider comes first in the list
                    // takes the whole push-out. Its boxes are then shifted, so the other body no
                    // longer sees the overlap. In Unity, both dynamic bodies move apart.
                    body.transform.position += (Vector3)push;
                    body.velocity = v;
                    foreach (Shape moved in shapes)
                    {
                        if (ReferenceEquals(moved.Body, body))
                        {
                            moved.Min += push;
                            moved.Max += push;
                        }
                    }
                }
            }
        }

        /// <summary>Finds this step's contacts and sends Enter (new), Stay (kept) and Exit (gone) to both sides.</summary>
        private static void RaiseMessages(List<Shape> shapes)
        {
            Dictionary<(Collider2D, Collider2D), bool> current = new Dictionary<(Collider2D, Collider2D), bool>(new PairComparer());
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i];
                    Shape b = shapes[j];
                    if ((a.Body == null && b.Body == null) || ReferenceEquals(a.Body, b.Body) || !a.Overlaps(b, ContactOffset)
                        || _ignored.Contains((a.Collider, b.Collider)))
                    {
                        continue;
                    }
                    bool ordered = a.Collider.GetInstanceID() < b.Collider.GetInstanceID();
                    current[ordered ? (a.Collider, b.Collider) : (b.Collider, a.Collider)] = a.Collider.isTrigger || b.Collider.isTrigger;
                }
            }

            List<(Collider2D, Collider2D, bool, string)> messages = new List<(Collider2D, Collider2D, bool, string)>();
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> old in _contacts)
            {
                if (!current.TryGetValue(old.Key, out bool trigger) || trigger != old.Value)
                {
                    messages.Add((old.Key.Item1, old.Key.Item2, old.Value, "Exit"));
                }
            }
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in current)
            {
                bool known = _contacts.TryGetValue(pair.Key, out bool trigger) && trigger == pair.Value;
                messages.Add((pair.Key.Item1, pair.Key.Item2, pair.Value, known ? "Stay" : "Enter"));
            }
            _contacts = current;

            foreach ((Collider2D a, Collider2D b, bool trigger, string phase) in messages)
            {
                Send(a, b, trigger, phase);
                Send(b, a, trigger, phase);
            }
        }

        /// <summary>Sends the message to the receiver's object and, if different, its body's object, when still alive and active.</summary>
        private static void Send(Collider2D receiver, Collider2D other, bool trigger, string phase)
        {
            if (receiver == null || !receiver.gameObject.activeInHierarchy)
            {
                return;
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            object argument = trigger ? other : new Collision2D(other);
            GameObject target = receiver.gameObject;
            target.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = receiver.Body;
            if (body != null && !ReferenceEquals(body.gameObject, target))
            {
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>Pairs compare by reference, so destroyed colliders (equal to null) stay distinct keys.</summary>
        private sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y)
            {
                return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            }

            public int GetHashCode((Collider2D, Collider2D) pair)
            {
                return HashCode.Combine(RuntimeHelpers.GetHashCode(pair.Item1), RuntimeHelpers.GetHashCode(pair.Item2));
            }
        }
        #endregion
    }
}
