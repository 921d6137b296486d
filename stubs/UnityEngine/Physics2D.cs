// Stand-in for Unity's 2D physics (native Box2D in Unity), not the real thing: plain axis-aligned circles and
// boxes at their transform's position (rotation and scale ignored), overlap pairs with trigger/collision messages,
// push-out for non-kinematic bodies, ray and circle casts, and particle hits as collider overlaps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        [NonSerialized] internal int pid;
        internal virtual Vector2 Half => Vector2.zero;
        internal virtual bool IsCircle => false;
        internal Vector2 Center => transform.position;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Bounds bounds => new Bounds(new Vector3(Center.x, Center.y, transform.position.z), Half * 2f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Half => new Vector2(radius, radius);
        internal override bool IsCircle => true;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Half => size * 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        [NonSerialized] internal bool moving;
        [NonSerialized] internal Vector2 target;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        // Applied at the next physics step.
        public void MovePosition(Vector2 p)
        {
            target = p;
            moving = true;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;              // from the other collider towards the receiver
        public Collider2D collider;         // the other collider
        public Collider2D otherCollider;    // the receiver's collider
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        /// <summary>
        /// Both query flags start false here, and ResetAll sets them back to false, whereas Unity's
        /// defaults for queriesHitTriggers and queriesStartInColliders are true.
        /// </summary>
        public static bool queriesHitTriggers = false;
        public static bool queriesStartInColliders = false;

        struct Pair
        {
            public Collider2D a, b;
            public bool trigger;
        }

        static readonly bool[,] ignoredLayers = new bool[32, 32];
        static readonly HashSet<ulong> ignoredPairs = new HashSet<ulong>();
        static Dictionary<ulong, Pair> touching = new Dictionary<ulong, Pair>();
        static int nextId;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1, layer2] = ignore;
            ignoredLayers[layer2, layer1] = ignore;
        }


        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (a == null || b == null) return;
            if (ignore) ignoredPairs.Add(Key(a, b));
            else ignoredPairs.Remove(Key(a, b));
        }

        internal static void ResetAll()
        {
            Array.Clear(ignoredLayers);
            ignoredPairs.Clear();
            touching.Clear();
            queriesHitTriggers = false;
            queriesStartInColliders = false;
        }

        static int Id(Collider2D c) => c.pid != 0 ? c.pid : (c.pid = ++nextId);

        static ulong Key(Collider2D a, Collider2D b)
        {
            uint x = (uint)Id(a), y = (uint)Id(b);
            return x < y ? (ulong)x << 32 | y : (ulong)y << 32 | x;
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D rb in Engine.Live<Rigidbody2D>())
            {
                // Velocity moves a non-kinematic body at a constant rate here, with no gravity,
                // drag or mass, unlike a dynamic Unity body, which falls under Physics2D.gravity.
                if (!rb.isKinematic && (rb.velocity.x != 0f || rb.velocity.y != 0f)) rb.position += rb.velocity * dt;
                if (rb.moving)
                {
                    rb.moving = false;
                    rb.position = rb.target;
                }
            }

            List<Collider2D> cols = new List<Collider2D>();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (Collider2D c in Engine.Live<Collider2D>())
            {
                if (!c.enabled) continue;
                cols.Add(c);
                bodies.Add(c.attachedRigidbody);
            }

            List<(GameObject to, string msg, object arg)> sends = new List<(GameObject, string, object)>();
            Dictionary<ulong, Pair> now = new Dictionary<ulong, Pair>();
            // Each pair holds a body: colliders with one are tested against all others, once a pair.
            for (int i = 0; i < cols.Count; i++)
            {
                if (bodies[i] is null) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    Rigidbody2D ba = bodies[i], bb = bodies[j];
                    if (j == i || (!(bb is null) && j < i) || ReferenceEquals(ba, bb)) continue;
                    Collider2D a = cols[i], b = cols[j];
                    if (ignoredLayers[a.gameObject.layer, b.gameObject.layer]) continue;
                    ulong k = Key(a, b);
                    if (ignoredPairs.Contains(k) || !Overlap(a, b, out Vector2 n, out float depth, out Vector2 point)) continue;

                    bool entered = !touching.TryGetValue(k, out Pair old);
                    bool trigger = entered ? a.isTrigger || b.isTrigger : old.trigger;
                    now[k] = new Pair { a = a, b = b, trigger = trigger };
                    if (trigger)
                    {
                        if (entered)
                        {
                            sends.Add((a.gameObject, "OnTriggerEnter2D", b));
                            sends.Add((b.gameObject, "OnTriggerEnter2D", a));
                        }
                        sends.Add((a.gameObject, "OnTriggerStay2D", b));
                        sends.Add((b.gameObject, "OnTriggerStay2D", a));
                        continue;
                    }
                    // A kinematic body still gets OnCollisionEnter2D here against static or
                    // kinematic colliders, whereas Unity, with full kinematic contacts off as by
                    // default, reports a kinematic body's collisions only against dynamic bodies.
                    Separate(ba, bb, n, depth);
                    // Solid pairs get only OnCollisionEnter2D in this stub; OnCollisionStay2D and
                    // OnCollisionExit2D are never sent, while Unity sends them on each step of
                    // contact and on separation.
                    if (entered)
                    {
                        sends.Add((a.gameObject, "OnCollisionEnter2D", MakeCollision(a, b, point, n)));
                        sends.Add((b.gameObject, "OnCollisionEnter2D", MakeCollision(b, a, point, -n)));
                    }
                }
            }

            // Pairs apart now, or gone because a collider was disabled, destroyed or deactivated.
            foreach (KeyValuePair<ulong, Pair> kv in touching)
            {
                if (now.ContainsKey(kv.Key) || !kv.Value.trigger) continue;
                Collider2D a = kv.Value.a, b = kv.Value.b;
                sends.Add((a.gameObject, "OnTriggerExit2D", b));
                sends.Add((b.gameObject, "OnTriggerExit2D", a));
            }
            touching = now;

            // Particle hits: each other object with a collider overlapping a collider on a playing system's object.
            foreach (ParticleSystem ps in Engine.Live<ParticleSystem>())
            {
                if (!ps.isPlaying) continue;
                GameObject pgo = ps.gameObject;
                List<GameObject> hit = new List<GameObject>();
                foreach (Collider2D own in cols)
                {
                    if (!ReferenceEquals(own.gameObject, pgo)) continue;
                    foreach (Collider2D other in cols)
                    {
                        GameObject go = other.gameObject;
                        if (!ReferenceEquals(go, pgo) && !hit.Contains(go) && Overlap(own, other, out _, out _, out _)) hit.Add(go);
                    }
                }
                // The message goes only to the particle system's object, with the hit object as
                // argument, whereas Unity also sends OnParticleCollision to the object of the
                // collider that was hit.
                foreach (GameObject go in hit) sends.Add((pgo, "OnParticleCollision", go));
            }

            foreach ((GameObject to, string msg, object arg) in sends)
            {
                if (to != null && to.activeInHierarchy) Engine.Send(to, msg, arg);
            }
        }

        static Collision2D MakeCollision(Collider2D self, Collider2D other, Vector2 point, Vector2 normal)
        {
            ContactPoint2D cp = new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self };
            return new Collision2D { collider = other, otherCollider = self, contacts = new[] { cp } };
        }

        // n points from b's body towards a's; each non-kinematic body moves out and loses its velocity into the other.
        static void Separate(Rigidbody2D ba, Rigidbody2D bb, Vector2 n, float depth)
        {
            bool ma = !(ba is null) && !ba.isKinematic, mb = !(bb is null) && !bb.isKinematic;
            if (!ma && !mb) return;
            float share = ma && mb ? 0.5f : 1f;
            if (ma) Push(ba, n, depth * share);
            if (mb) Push(bb, -n, depth * share);
        }

        static void Push(Rigidbody2D rb, Vector2 n, float d)
        {
            rb.position += n * d;
            float vn = Vector2.Dot(rb.velocity, n);
            if (vn < 0f) rb.velocity -= n * vn;
        }

        // Overlap of two colliders; n is the unit normal from b towards a, depth the penetration.
        static bool Overlap(Collider2D a, Collider2D b, out Vector2 n, out float depth, out Vector2 point)
        {
            Vector2 ca = a.Center, cb = b.Center, ha = a.Half, hb = b.Half;
            if (a.IsCircle && b.IsCircle)
            {
                Vector2 d = ca - cb;
                float dist = d.magnitude;
                depth = ha.x + hb.x - dist;
                n = dist > 1e-6f ? d / dist : Vector2.up;
                point = cb + n * (hb.x - depth * 0.5f);
                return depth > 0f;
            }
            if (!a.IsCircle && !b.IsCircle)
            {
                Vector2 d = ca - cb;
                float ox = ha.x + hb.x - Math.Abs(d.x), oy = ha.y + hb.y - Math.Abs(d.y);
                if (ox < oy)
                {
                    depth = ox;
                    n = new Vector2(d.x < 0f ? -1f : 1f, 0f);
                }
                else
                {
                    depth = oy;
                    n = new Vector2(0f, d.y < 0f ? -1f : 1f);
                }
                Vector2 lo = new Vector2(Math.Max(ca.x - ha.x, cb.x - hb.x), Math.Max(ca.y - ha.y, cb.y - hb.y));
                Vector2 hi = new Vector2(Math.Min(ca.x + ha.x, cb.x + hb.x), Math.Min(ca.y + ha.y, cb.y + hb.y));
                point = (lo + hi) * 0.5f;
                return ox > 0f && oy > 0f;
            }
            if (a.IsCircle) return CircleBox(ca, ha.x, cb, hb, out n, out depth, out point);
            bool hit = CircleBox(cb, hb.x, ca, ha, out n, out depth, out point);
            n = -n;
            return hit;
        }

        // Circle (c, r) against box (bc, half h); n points from the box towards the circle, point is on the box.
        static bool CircleBox(Vector2 c, float r, Vector2 bc, Vector2 h, out Vector2 n, out float depth, out Vector2 point)
        {
            Vector2 d = c - bc;
            Vector2 q = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
            float dist = (d - q).magnitude;
            if (dist > 1e-6f)
            {
                n = (d - q) / dist;
                depth = r - dist;
            }
            else
            {
                // Centre inside the box: out through the nearest face.
                float fx = h.x - Math.Abs(d.x), fy = h.y - Math.Abs(d.y);
                if (fx < fy)
                {
                    n = new Vector2(d.x < 0f ? -1f : 1f, 0f);
                    depth = r + fx;
                    q.x = n.x * h.x;
                }
                else
                {
                    n = new Vector2(0f, d.y < 0f ? -1f : 1f);
                    depth = r + fy;
                    q.y = n.y * h.y;
                }
            }
            point = bc + q;
            return depth > 0f;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers) => Cast(origin, 0f, direction, distance, layerMask);

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers) => Cast(origin, radius, direction, distance, layerMask);

        // Nearest hit of a circle of radius r (0 for a ray) swept from o along dir.
        static RaycastHit2D Cast(Vector2 o, float r, Vector2 dir, float distance, int mask)
        {
            RaycastHit2D best = default;
            float bestT = float.PositiveInfinity;
            Vector2 d = dir.normalized;
            foreach (Collider2D c in Engine.Live<Collider2D>())
            {
                if (!c.enabled || (mask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !queriesHitTriggers)) continue;
                float t;
                Vector2 n;
                if (StartsInside(c, o, r))
                {
                    if (!queriesStartInColliders) continue;
                    t = 0f;
                    n = -d;
                }
                else if (d == Vector2.zero || !CastShape(c, o, r, d, out t, out n)) continue;
                if (t > distance || t >= bestT) continue;
                bestT = t;
                best = new RaycastHit2D { collider = c, distance = t, normal = n, point = o + d * t - n * r };
            }
            return best;
        }

        static bool StartsInside(Collider2D c, Vector2 o, float r)
        {
            Vector2 d = o - c.Center, h = c.Half;
            if (c.IsCircle) return d.magnitude < h.x + r;
            Vector2 q = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
            return (Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y) || (d - q).magnitude < r;
        }

        // Sweep against one collider (the origin outside it): entry distance t and surface normal n.
        static bool CastShape(Collider2D c, Vector2 o, float r, Vector2 d, out float t, out Vector2 n)
        {
            Vector2 cc = c.Center, h = c.Half;
            if (c.IsCircle) return RayCircle(o, d, cc, h.x + r, out t, out n);
            t = 0f;
            n = Vector2.zero;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x - cc.x : o.y - cc.y, di = i == 0 ? d.x : d.y, ei = (i == 0 ? h.x : h.y) + r;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (Math.Abs(oi) >= ei) return false;
                    continue;
                }
                float t1 = (-ei - oi) / di, t2 = (ei - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin)
                {
                    tmin = t1;
                    axis = i;
                }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0f) return false;
            Vector2 p = o + d * tmin - cc;
            // A circle entering by a corner of the grown box meets the rounded corner instead.
            if (r > 0f && Math.Abs(p.x) > h.x && Math.Abs(p.y) > h.y)
                return RayCircle(o, d, cc + new Vector2(Math.Sign(p.x) * h.x, Math.Sign(p.y) * h.y), r, out t, out n);
            t = tmin;
            n = axis == 0 ? new Vector2(d.x > 0f ? -1f : 1f, 0f) : new Vector2(0f, d.y > 0f ? -1f : 1f);
            return true;
        }

        static bool RayCircle(Vector2 o, Vector2 d, Vector2 c, float radius, out float t, out Vector2 n)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, d), disc = b * b - (m.sqrMagnitude - radius * radius);
            t = disc < 0f ? -1f : -b - (float)Math.Sqrt(disc);
            n = t < 0f ? Vector2.zero : (m + d * t) / radius;
            return t >= 0f;
        }
    }
}
