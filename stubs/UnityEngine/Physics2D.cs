// A plain stand-in for the Unity engine: 2D physics of boxes without rotation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force * ((mode == ForceMode2D.Impulse ? 1 : Time.deltaTime) / mass);
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        internal Vector2 half;

        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector2 Min => (Vector2)transform.position - half;
        internal Vector2 Max => (Vector2)transform.position + half;

        internal bool Overlaps(Collider2D o) => Min.x < o.Max.x && o.Min.x < Max.x && Min.y < o.Max.y && o.Min.y < Max.y;

        internal float Distance(Vector2 p) => Vector2.Distance(p, new Vector2(Math.Clamp(p.x, Min.x, Max.x), Math.Clamp(p.y, Min.y, Max.y)));

        /// <summary>Where along the ray the box starts, or NaN where the ray misses it.</summary>
        internal float Cast(Vector2 origin, Vector2 direction, float distance)
        {
            float from = 0, to = distance;
            foreach ((float o, float d, float min, float max) in new[] { (origin.x, direction.x, Min.x, Max.x), (origin.y, direction.y, Min.y, Max.y) })
            {
                float a = (min - o) / d, b = (max - o) / d;
                from = d == 0 ? (o < min || o > max ? float.NaN : from) : Math.Max(from, Math.Min(a, b));
                to = d == 0 ? to : Math.Min(to, Math.Max(a, b));
            }
            return from <= to ? from : float.NaN;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size
        {
            get => half * 2;
            set => half = value * 0.5f;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>Unity's default friction, slowing a body that rests on a collider.</summary>
        const float Friction = 0.4f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Engine.Live<Collider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Distance(point) <= radius);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => new RaycastHit2D
        {
            collider = Engine.Live<Collider2D>().Select(c => (c, at: c.Cast(origin, direction, distance)))
                .Where(hit => !float.IsNaN(hit.at)).OrderBy(hit => hit.at).FirstOrDefault().c
        };

        /// <summary>Gravity, motion and landing on bodiless colliders, then the trigger messages.</summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            List<Collider2D> colliders = Engine.Live<Collider2D>();
            Dictionary<Collider2D, Rigidbody2D> bodyOf = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                body.velocity += gravity * (body.gravityScale * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
                foreach (Collider2D c in colliders.Where(c => !c.isTrigger && bodyOf[c] == body))
                {
                    // Only bodiless solid colliders stop a body, and only when it comes down onto
                    // their top. Unity also blocks sideways contact and contact between two
                    // bodies.
                    foreach (Collider2D ground in colliders.Where(g => !g.isTrigger && bodyOf[g] == null && c.Overlaps(g)))
                    {
                        if (body.velocity.y <= 0 && c.Min.y - body.velocity.y * dt >= ground.Max.y - 0.001f)
                        {
                            body.transform.position += new Vector3(0, ground.Max.y - c.Min.y, 0);
                            float slowed = Math.Max(Math.Abs(body.velocity.x) - Friction * -gravity.y * dt, 0);
                            body.velocity = new Vector2(Math.Sign(body.velocity.x) * slowed, 0);
                        }
                    }
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && bodyOf[a] != bodyOf[b] && a.Overlaps(b))
                    {
                        // No OnTriggerExit2D is ever sent when an overlap ends, unlike Unity,
                        // which sends it.
                        string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                        now.Add((a, b));
                        a.gameObject.Message(message, b);
                        b.gameObject.Message(message, a);
                    }
                }
            }
            touching = now;
        }
    }
}
