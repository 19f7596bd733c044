// Stand-in for the Unity engine: 2D box colliders, ray and circle casts, and contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// A collider without its own shape gives a zero-size box at its object's position in this
        /// stub, while Unity's Collider2D.bounds always covers the collider's shape in world space.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal bool Usable => enabled && !destroyed && go.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        /// <summary>The box placed by the object's position, rotation and scale.</summary>
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var r = transform.rotation;
                var ex = r * new Vector3(size.x * s.x / 2, 0);
                var ey = r * new Vector3(0, size.y * s.y / 2);
                var c = transform.position + r * new Vector3(offset.x * s.x, offset.y * s.y);
                return new Bounds(c, new Vector3(Math.Abs(ex.x) + Math.Abs(ey.x), Math.Abs(ex.y) + Math.Abs(ey.y)) * 2);
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<Type, bool> receives = new Dictionary<Type, bool>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            CircleCast(origin, 0, direction, distance, layerMask);

        /// <summary>Sweeps a circle (a point for radius 0) and gives the nearest collider in the mask
        /// that it touches; one that holds the origin is hit at once.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var d = direction.normalized;
            var best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (var c in Engine.colliders)
            {
                if (!c.Usable || (layerMask & (1 << c.go.layer)) == 0) continue;
                var b = c.bounds;
                float t0 = 0, t1 = distance;
                if (!Slab(origin.x, d.x, b.min.x - radius, b.max.x + radius, ref t0, ref t1)) continue;
                if (!Slab(origin.y, d.y, b.min.y - radius, b.max.y + radius, ref t0, ref t1)) continue;
                if (t0 >= bestT) continue;
                bestT = t0;
                var at = origin + d * t0;
                best = new RaycastHit2D
                {
                    collider = c, distance = t0,
                    point = new Vector2(Mathf.Clamp(at.x, b.min.x, b.max.x), Mathf.Clamp(at.y, b.min.y, b.max.y)),
                };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            if (a > b) (a, b) = (b, a);
            t0 = Math.Max(t0, a);
            t1 = Math.Min(t1, b);
            return t0 <= t1;
        }

        static bool Receives(GameObject g) => g.components.OfType<MonoBehaviour>().Any(b =>
        {
            var t = b.GetType();
            if (!receives.TryGetValue(t, out var r))
                receives[t] = r = Engine.Find(t, "OnTriggerEnter2D") != null || Engine.Find(t, "OnCollisionEnter2D") != null;
            return r;
        });

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        /// <summary>When two colliders start to overlap, OnTriggerEnter2D (either one a trigger) or else
        /// OnCollisionEnter2D goes to the behaviours of both objects, once per overlap.</summary>
        internal static void Contacts()
        {
            // Only enter messages are sent here, when a pair first overlaps, and neither object
            // needs a Rigidbody2D; Unity also sends Stay and Exit messages and sends none unless
            // at least one of the pair has a Rigidbody2D.
            var all = Engine.colliders.Where(c => c.Usable).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in all.Where(c => Receives(c.go)).ToList())
                foreach (var b in all)
                {
                    if (b.go == a.go || !Overlap(a.bounds, b.bounds)) continue;
                    var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    if (!now.Add(key) || contacts.Contains(key)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendMessage(a.go, "OnTriggerEnter2D", b);
                        Engine.SendMessage(b.go, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Engine.SendMessage(a.go, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Engine.SendMessage(b.go, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            contacts = now;
        }
    }
}
