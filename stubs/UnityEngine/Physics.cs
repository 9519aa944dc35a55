// Stand-in for Unity (UnityEngine): 2D physics in its plainest form. Boxes are axis-aligned and
// unscaled; dynamic bodies fall and move; a falling body lands on the top of a solid box
// (one-way platforms); triggers report each entry once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
        public float angularVelocity;
        /// <summary>
        /// Torque goes straight into angularVelocity, with no inertia or time step; Unity's
        /// AddTorque changes angular velocity according to the body's rotational inertia.
        /// </summary>
        public void AddTorque(float torque) { angularVelocity += torque; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Size { get { return Vector2.zero; } }

        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D b = t.GetComponent<Rigidbody2D>();
                    if (b != null) return b;
                }
                return null;
            }
        }

        internal Vector2 Min { get { return (Vector2)transform.position + offset - Size / 2; } }
        internal Vector2 Max { get { return (Vector2)transform.position + offset + Size / 2; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size { get { return size; } }
    }

    public class Collision2D
    {
        public Transform transform { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Floor" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<string> touching = new HashSet<string>();

        // The first collider on a layer in the mask that the segment crosses.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            // Gives the first crossing collider in object order, not the one nearest to start as
            // Unity does, and the hit carries no point, distance or normal.
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Crosses(start, end, c.Min, c.Max)) return new RaycastHit2D { collider = c };
            }
            return new RaycastHit2D();
        }

        static bool Crosses(Vector2 a, Vector2 b, Vector2 min, Vector2 max)
        {
            float t0 = 0, t1 = 1;
            float[] from = { a.x, a.y }, d = { b.x - a.x, b.y - a.y }, lo = { min.x, min.y }, hi = { max.x, max.y };
            for (int i = 0; i < 2; i++)
            {
                if (d[i] == 0)
                {
                    if (from[i] < lo[i] || from[i] > hi[i]) return false;
                    continue;
                }
                float u = (lo[i] - from[i]) / d[i], v = (hi[i] - from[i]) / d[i];
                t0 = Math.Max(t0, Math.Min(u, v));
                t1 = Math.Min(t1, Math.Max(u, v));
            }
            return t0 <= t1;
        }

        static List<Collider2D> Colliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                foreach (Collider2D c in go.GetComponents<Collider2D>()) if (c.enabled) list.Add(c);
            }
            return list;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y;
        }

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Colliders();
            HashSet<string> now = new HashSet<string>();
            List<KeyValuePair<Collider2D, Collider2D>> enters = new List<KeyValuePair<Collider2D, Collider2D>>();
            foreach (Collider2D c in colliders)
            {
                Rigidbody2D body = c.Body;
                if (body == null || body.isKinematic || body.transform != c.transform) continue;
                body.velocity += gravity * body.gravityScale * dt;
                Vector3 p = body.transform.position;
                Vector3 next = p + (Vector3)(body.velocity * dt);
                body.transform.Rotate(0, 0, body.angularVelocity * dt);
                if (!c.isTrigger && body.velocity.y <= 0)
                {
                    float bottom = c.Min.y, moved = bottom + body.velocity.y * dt;
                    foreach (Collider2D floor in colliders)
                    {
                        if (floor.isTrigger || floor.Body == body) continue;
                        float top = floor.Max.y, half = c.Size.x / 2;
                        bool across = next.x + c.offset.x + half > floor.Min.x && next.x + c.offset.x - half < floor.Max.x;
                        if (!across || bottom < top - 0.001f || moved > top) continue;
                        next.y += top - moved;
                        body.velocity = new Vector2(body.velocity.x, 0);
                        if (Touch(now, "c", c, floor)) enters.Add(new KeyValuePair<Collider2D, Collider2D>(c, floor));
                        break;
                    }
                }
                body.transform.position = next;
            }
            foreach (KeyValuePair<Collider2D, Collider2D> e in enters)
            {
                Engine.SendMessage(e.Key.gameObject, "OnCollisionEnter2D", new Collision2D { transform = e.Value.transform });
                Engine.SendMessage(e.Value.gameObject, "OnCollisionEnter2D", new Collision2D { transform = e.Key.transform });
            }
            enters.Clear();
            foreach (Collider2D a in colliders)
            {
                Rigidbody2D body = a.Body;
                if (body == null) continue;
                foreach (Collider2D b in colliders)
                {
                    if (b == a || (!a.isTrigger && !b.isTrigger) || b.Body == body || !Overlap(a, b)) continue;
                    bool first = b.Body == null || a.GetHashCode() < b.GetHashCode();
                    if (Touch(now, "t", first ? a : b, first ? b : a)) enters.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                }
            }
            touching = now;
            foreach (KeyValuePair<Collider2D, Collider2D> e in enters)
            {
                if (e.Key == null || e.Value == null) continue;
                Engine.SendMessage(e.Key.gameObject, "OnTriggerEnter2D", e.Value);
                Engine.SendMessage(e.Value.gameObject, "OnTriggerEnter2D", e.Key);
            }
        }

        // Records a touching pair; true when it was not touching in the last step.
        static bool Touch(HashSet<string> now, string kind, Collider2D a, Collider2D b)
        {
            string key = kind + a.GetHashCode() + "/" + b.GetHashCode();
            return now.Add(key) && !touching.Contains(key);
        }
    }
}
