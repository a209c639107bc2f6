// Stand-in for UnityEngine.Physics2D and RaycastHit2D: rigidbody stepping, trigger messages and ray casts
// against axis-aligned collider boxes (no Box2D here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics2D
    {
        // Unity's -9.81 m/s^2 at its default 100 pixels per unit: this world is measured in pixels.
        public static Vector2 gravity = new Vector2(0, -981f);

        // Layer collision matrix (Unity's project setting): bit j of ignored[i] means layers i and j never touch.
        static readonly int[] ignored = new int[32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored[layer1] |= 1 << layer2; ignored[layer2] |= 1 << layer1; }
            else { ignored[layer1] &= ~(1 << layer2); ignored[layer2] &= ~(1 << layer1); }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return (ignored[layer1] & (1 << layer2)) != 0;
        }

        // ---- ray casts ----

        /// <summary>All colliders on masked layers that the ray meets within distance, nearest first.
        /// A ray starting inside a box hits it at distance 0 (Unity's queriesStartInColliders).</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            float len = direction.magnitude;
            if (len == 0) return hits.ToArray();
            Vector2 dir = direction / len;
            if (distance < 0) distance = float.PositiveInfinity;
            colliders.RemoveAll(c => c == null);
            foreach (Collider2D c in colliders)
            {
                if (ReferenceEquals(c.gameObject, null) || (layerMask & (1 << c.gameObject.layer)) == 0 || !Live(c)) continue;
                c.GetWorldBox(out Vector2 min, out Vector2 max);
                if (RayBox(origin, dir, min, max, out float t) && t <= distance)
                    hits.Add(new RaycastHit2D { collider = c, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Slab test; t is the entry distance along the unit direction, 0 when the origin is inside.
        static bool RayBox(Vector2 o, Vector2 d, Vector2 min, Vector2 max, out float t)
        {
            float tmin = 0, tmax = float.PositiveInfinity;
            t = 0;
            if (!Slab(o.x, d.x, min.x, max.x, ref tmin, ref tmax)) return false;
            if (!Slab(o.y, d.y, min.y, max.y, ref tmin, ref tmax)) return false;
            t = tmin;
            return true;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax)
        {
            if (d == 0) return o >= lo && o <= hi;
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
            tmin = Math.Max(tmin, t1);
            tmax = Math.Min(tmax, t2);
            return tmin <= tmax;
        }

        // All colliders ever made, in creation order; destroyed ones are dropped as found.
        static readonly List<Collider2D> colliders = new List<Collider2D>();

        internal static void Register(Collider2D c) { colliders.Add(c); }

        // Enabled colliders of active objects.
        static bool Live(Collider2D c) { return c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy; }

        static List<Collider2D> LiveColliders()
        {
            colliders.RemoveAll(c => c == null);
            return colliders.FindAll(Live);
        }

        // ---- the frame step ----

        sealed class Pair { public Collider2D a, b; public int seen; }

        // Pairs overlapping at the last step, keyed by the two instance ids.
        static readonly Dictionary<long, Pair> pairs = new Dictionary<long, Pair>();
        static int step;

        internal static void ResetState()
        {
            pairs.Clear();
            step = 0;
        }

        /// <summary>Called by the host once per frame: moves rigidbodies, then sends trigger
        /// Enter/Stay/Exit. Lenient: a trigger on either side is enough, no rigidbody needed.</summary>
        internal static void Simulate(float dt)
        {
            step++;
            foreach (Rigidbody2D rb in Object.FindObjectsOfType(typeof(Rigidbody2D)).Cast<Rigidbody2D>().ToList())
                rb.Step(dt);

            List<Collider2D> cols = LiveColliders();
            int n = cols.Count;
            var mins = new Vector2[n];
            var maxs = new Vector2[n];
            for (int i = 0; i < n; i++) cols[i].GetWorldBox(out mins[i], out maxs[i]);

            var enter = new List<Pair>();
            var stay = new List<Pair>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (maxs[i].x <= mins[j].x || maxs[j].x <= mins[i].x || maxs[i].y <= mins[j].y || maxs[j].y <= mins[i].y) continue;
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    if (OneBody(a, b)) continue;
                    long key = Key(a, b);
                    if (pairs.TryGetValue(key, out Pair p)) stay.Add(p);
                    else { p = new Pair { a = a, b = b }; pairs.Add(key, p); enter.Add(p); }
                    p.seen = step;
                }
            }
            // Pairs not seen now: apart, or a side destroyed, deactivated or disabled.
            var exit = pairs.Values.Where(p => p.seen != step).ToList();
            foreach (Pair p in exit) pairs.Remove(Key(p.a, p.b));

            foreach (Pair p in enter) Send(p, "OnTriggerEnter2D");
            foreach (Pair p in stay) Send(p, "OnTriggerStay2D");
            foreach (Pair p in exit) Send(p, "OnTriggerExit2D");
        }

        static long Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            if (x > y) { int s = x; x = y; y = s; }
            return ((long)x << 32) | (uint)y;
        }

        // A parent's and child's colliders act as one body (a compound collider in Unity),
        // as do colliders sharing a Rigidbody2D.
        static bool OneBody(Collider2D a, Collider2D b)
        {
            Transform ta = a.transform, tb = b.transform;
            if (ta.IsChildOf(tb) || tb.IsChildOf(ta)) return true;
            Rigidbody2D ra = a.attachedRigidbody;
            return ra != null && ra == b.attachedRigidbody;
        }

        static void Send(Pair p, string message)
        {
            SendTo(p.a, p.b, message);
            SendTo(p.b, p.a, message);
        }

        // To the collider's object and, when the collider sits on a child, to its rigidbody's object;
        // inactive or destroyed objects get nothing.
        static void SendTo(Collider2D self, Collider2D other, string message)
        {
            if (ReferenceEquals(self.gameObject, null) || !self.gameObject.activeInHierarchy) return;
            GameObject go = self.gameObject;
            go.SendMessage(message, other);
            if (self == null || !go.activeInHierarchy) return;
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(message, other);
        }
    }
}
