// Part of the stand-in of the Unity 4 engine: colliders, Rigidbody, WheelCollider, Physics.Raycast and the trigger/collision messages (boxes, nothing simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // World-space axis-aligned box.
    internal struct Box
    {
        public Vector3 min, max;
        public static Box Around(Transform t, Vector3 localCenter, Vector3 localSize)
        {
            Vector3 h = localSize * 0.5f;
            var b = new Box { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
            for (int i = 0; i < 8; i++)
            {
                var p = t.TransformPoint(new Vector3(
                    localCenter.x + ((i & 1) == 0 ? -h.x : h.x),
                    localCenter.y + ((i & 2) == 0 ? -h.y : h.y),
                    localCenter.z + ((i & 4) == 0 ? -h.z : h.z)));
                b.min = Vector3.Min(b.min, p);
                b.max = Vector3.Max(b.max, p);
            }
            return b;
        }
        public bool Overlaps(Box o)
        {
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        }
        static float C(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        // Slab test; a ray starting inside the box does not hit it (as Unity's).
        public bool Ray(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0f;
            t = 0f; normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float oi = C(o, i), di = C(d, i), mn = C(min, i), mx = C(max, i);
                if (Math.Abs(di) < 1e-12f)
                {
                    if (oi < mn || oi > mx) return false;
                    continue;
                }
                float t1 = (mn - oi) / di, t2 = (mx - oi) / di;
                float s = -1f;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < 0f) return false;
            t = tmin;
            normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            return true;
        }
    }

    public class Collider : Component
    {
        internal bool enabledFlag = true;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isTrigger;

        internal virtual Box WorldBox() { var p = transform.position; return new Box { min = p, max = p }; }
        internal virtual bool HasShape { get { return true; } }

        public Bounds bounds
        {
            get { var b = WorldBox(); return new Bounds((b.min + b.max) * 0.5f, b.max - b.min); }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parentRef)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Box WorldBox() { return Box.Around(transform, center, size); }
    }

    public class WheelCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float suspensionDistance = 0.1f;
        public JointSpring suspensionSpring;
        public float mass = 1f;
        /// <summary>
        /// Has a public setter here and only returns what was last set, unlike Unity, where rpm is
        /// read-only and comes from the physics simulation.
        /// </summary>
        public float rpm { get; set; }
        // Touching: something solid within the wheel's radius and suspension travel below its centre.
        public bool isGrounded { get { RaycastHit h; return Physics.Raycast(transform.TransformPoint(center), -transform.up, out h, radius + suspensionDistance) && !h.collider.isTrigger; } }
        internal override Box WorldBox() { return Box.Around(transform, center, Vector3.one * (radius * 2f)); }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
    }

    /// <summary>
    /// Only point, distance and collider are filled; the face normal that Box.Ray finds is dropped
    /// in Cast, while Unity's RaycastHit also carries normal, rigidbody and transform.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        static float Inf { get { return float.PositiveInfinity; } }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Inf, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Inf, DefaultRaycastLayers); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var all = Cast(origin, direction, distance, layerMask, true);
            if (all.Count == 0) return false;
            hitInfo = all[0];
            return true;
        }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float distance, int layerMask, bool nearestOnly)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-20f) return hits;
            Vector3 d = direction.normalized;
            foreach (Collider c in Host.ActiveComponents(typeof(Collider)))
            {
                if (!c.enabledFlag || !c.HasShape) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t; Vector3 n;
                if (!c.WorldBox().Ray(origin, d, out t, out n) || t > distance) continue;
                var h = new RaycastHit { point = origin + d * t, distance = t, collider = c };
                if (nearestOnly)
                {
                    if (hits.Count == 0) hits.Add(h);
                    else if (t < hits[0].distance) hits[0] = h;
                }
                else hits.Add(h);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignoredLayers.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
        }

        // ---- per-frame contact messages ----
        sealed class Contact { public Collider a, b; public bool trigger; }
        static Dictionary<long, Contact> previous = new Dictionary<long, Contact>();
        static readonly HashSet<long> ignoredPairs = new HashSet<long>();
        static readonly HashSet<int> ignoredLayers = new HashSet<int>();

        static long Key(Collider a, Collider b)
        {
            long x = Math.Min(a.instanceId, b.instanceId), y = Math.Max(a.instanceId, b.instanceId);
            return (x << 32) | y;
        }

        internal static void ResetState()
        {
            previous = new Dictionary<long, Contact>();
            ignoredPairs.Clear();
            ignoredLayers.Clear();
        }

        static bool Live(Collider c) { return Object.Alive(c) && c.enabledFlag && c.gameObject.activeInHierarchy; }

        // Overlapping boxes of enabled colliders on active objects, where at least one has a Rigidbody
        // (its own or a parent's, as Unity requires), raise trigger messages (either is a trigger) or
        // collision messages, sent to every MonoBehaviour of both objects, enabled or not.
        internal static void Step()
        {
            var cols = new List<Collider>();
            foreach (Collider c in Host.ActiveComponents(typeof(Collider)))
                if (c.enabledFlag && c.HasShape) cols.Add(c);
            int n = cols.Count;
            var boxes = new Box[n];
            var bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++) { boxes[i] = cols[i].WorldBox(); bodies[i] = cols[i].attachedRigidbody; }
            var current = new Dictionary<long, Contact>();
            for (int i = 0; i < n; i++)
            {
                if (bodies[i] == null) continue;
                for (int j = 0; j < n; j++)
                {
                    if (j == i || (bodies[j] != null && j < i)) continue;
                    if (bodies[i] != null && (object)bodies[i] == (object)bodies[j]) continue;
                    if ((object)cols[i].gameObject == (object)cols[j].gameObject) continue;
                    if (!boxes[i].Overlaps(boxes[j])) continue;
                    long k = Key(cols[i], cols[j]);
                    if (ignoredPairs.Contains(k)) continue;
                    // isKinematic is never consulted, so a pair whose only bodies are kinematic,
                    // or a kinematic body against a static collider, still gets OnCollision
                    // messages, which Unity sends only when at least one body is non-kinematic;
                    // trigger pairs need just one Rigidbody of any kind, as in Unity.
                    bool trig = cols[i].isTrigger || cols[j].isTrigger;
                    if (!trig && GetIgnoreLayerCollision(cols[i].gameObject.layer, cols[j].gameObject.layer)) continue;
                    current[k] = new Contact { a = cols[i], b = cols[j], trigger = trig };
                }
            }
            var prev = previous;
            previous = current;
            foreach (var kv in current)
            {
                Contact was;
                bool stay = prev.TryGetValue(kv.Key, out was) && was.trigger == kv.Value.trigger;
                Send(kv.Value, stay ? "Stay" : "Enter");
            }
            foreach (var kv in prev)
            {
                if (current.ContainsKey(kv.Key)) continue;
                if (Live(kv.Value.a) && Live(kv.Value.b)) Send(kv.Value, "Exit");
            }
        }

        static void Send(Contact c, string phase)
        {
            if (c.trigger)
            {
                Deliver(c.a, "OnTrigger" + phase, c.b);
                Deliver(c.b, "OnTrigger" + phase, c.a);
            }
            else
            {
                Vector3 relative = Velocity(c.a) - Velocity(c.b);
                Deliver(c.a, "OnCollision" + phase, new Collision { collider = c.b, relativeVelocity = relative });
                Deliver(c.b, "OnCollision" + phase, new Collision { collider = c.a, relativeVelocity = -relative });
            }
        }

        static Vector3 Velocity(Collider c) { var rb = c.attachedRigidbody; return rb != null ? rb.velocity : Vector3.zero; }

        static void Deliver(Collider to, string message, object arg)
        {
            if (!Object.Alive(to)) return;
            var go = to.gameObject;
            SendTo(go, message, arg);
            var rb = to.attachedRigidbody;
            if (rb != null && (object)rb.gameObject != (object)go) SendTo(rb.gameObject, message, arg);
        }

        static void SendTo(GameObject go, string message, object arg)
        {
            if (!Object.Alive(go)) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Host.Call(c, message, arg);
        }
    }
}
