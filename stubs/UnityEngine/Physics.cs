// Stand-in for the Unity engine's 3-D physics (UnityEngine.Physics, Collider, BoxCollider, SphereCollider,
// Rigidbody, Joint, FixedJoint, Collision, RaycastHit, LayerMask), plain and axis-aligned: colliders are
// world boxes (a sphere is tested as a sphere by ray and overlap queries, as its box when bodies move).
// Each fixed step, every body that is not kinematic (none sleeps) gets gravity and forces, moves axis by axis
// and stops on the collider in its way (bodies joined by a FixedJoint move as one); contacts give
// OnCollisionEnter, then OnCollisionStay while they last (nothing here has OnCollisionExit). Rotation is not
// simulated. A ray starting inside a collider ignores it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotation = 112
    }

    public class Collider : Component
    {
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    var rb = t.go.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal virtual Bounds WorldBounds() => new Bounds(transform.position, Vector3.zero);
        internal bool Live => !destroyed && go.activeInHierarchy;

        // Distance along the ray to where it enters this collider (origin inside: no hit).
        internal virtual bool RayHit(Ray ray, out float distance)
        {
            Bounds b = WorldBounds();
            distance = 0;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < 0) return false;
            distance = tmin;
            return true;
        }

        internal virtual bool OverlapsSphere(Vector3 center, float radius) =>
            (WorldBounds().ClosestPoint(center) - center).sqrMagnitude <= radius * radius;
    }

    public class BoxCollider : Collider
    {
        Vector3 boxSize = Vector3.one;
        public Vector3 size { get => boxSize; set => boxSize = value; }

        // The world box around the (possibly rotated) collider box.
        internal override Bounds WorldBounds()
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 h = Vector3.Scale(boxSize * 0.5f, t.lossyScale);
            Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
            var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(t.position, ext * 2f);
        }
    }

    public class SphereCollider : Collider
    {
        float sphereRadius = 0.5f;
        public float radius { get => sphereRadius; set => sphereRadius = value; }

        internal Vector3 WorldCenter => transform.position;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return sphereRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal override Bounds WorldBounds() => new Bounds(WorldCenter, Vector3.one * (2 * WorldRadius));

        internal override bool RayHit(Ray ray, out float distance)
        {
            distance = 0;
            Vector3 c = WorldCenter, oc = ray.origin - c;
            float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - r * r;
            if (cc <= 0) return false;
            float disc = b * b - cc;
            if (disc < 0) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0) return false;
            distance = t;
            return true;
        }

        internal override bool OverlapsSphere(Vector3 center, float radius)
        {
            float r = WorldRadius + radius;
            return (WorldCenter - center).sqrMagnitude <= r * r;
        }
    }

    public class Rigidbody : Component
    {
        [NonSerialized] Vector3 vel;
        [NonSerialized] internal Vector3 force;
        [NonSerialized] internal Physics.Body body;

        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 velocity { get => vel; set => vel = value; }

        // A force, applied over the next physics step, per unit of mass (a mass of 1).
        public void AddForce(Vector3 f) => force += f;

        // A push away from the explosion, falling off linearly to nothing at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0 && dist > explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
            AddForce((dist > 1e-5f ? d / dist : Vector3.up) * (explosionForce * falloff));
        }

        public void WakeUp() { }   // no body sleeps here

        internal bool Frozen(int axis) => (constraints & (RigidbodyConstraints)((int)RigidbodyConstraints.FreezePositionX << axis)) != 0;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }

    public class FixedJoint : Joint { }

    // What a script's OnCollisionEnter/Stay/Exit receives: the other side of the contact.
    public class Collision
    {
        internal Collider collider;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        internal Collider collider;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody rb = collider.attachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }
    }

    // A bit per layer (GameObject.layer).
    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);   // all but "Ignore Raycast"
        const float Skin = 1e-4f, ContactOffset = 0.01f;

        /// <summary>
        /// Gravity here is fixed at Unity's default value and is private, whereas in Unity
        /// Physics.gravity is a public setting that scripts can read and change.
        /// </summary>
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        // ---- queries ----
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        // Every collider on the ray, nearest first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits.ToArray();
            var ray = new Ray(origin, direction);
            foreach (Collider c in Engine.colliders)
            {
                if (!c.Live || (layerMask & (1 << c.go.layer)) == 0) continue;
                if (c.RayHit(ray, out float d) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
            }
            // Unity's RaycastAll returns its hits in no guaranteed order, so game code that relies
            // on this sorting would behave differently in Unity.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Engine.colliders.Where(c => c.Live && (layerMask & (1 << c.go.layer)) != 0 && c.OverlapsSphere(position, radius)).ToArray();

        // ---- simulation ----
        // Per-step state of a body (kept on its Rigidbody to spare allocations).
        internal sealed class Body
        {
            internal Rigidbody rb;
            internal readonly List<int> cols = new List<int>();
            internal readonly List<Body> members = new List<Body>();   // on a group's root
            internal Body root;                                        // joined bodies share one root
            internal int step;
            internal Body Root => root == this ? this : (root = root.Root);
        }

        // A world box: min x, y, z then max x, y, z.
        internal struct Box
        {
            internal float x0, y0, z0, x1, y1, z1;
            internal float Min(int a) => a == 0 ? x0 : a == 1 ? y0 : z0;
            internal float Max(int a) => a == 0 ? x1 : a == 1 ? y1 : z1;
        }

        static readonly Dictionary<(Collider, Collider), int> contacts = new Dictionary<(Collider, Collider), int>();   // -> last step
        static readonly List<(Collider, Collider)> ended = new List<(Collider, Collider)>();
        static readonly List<Collider> live = new List<Collider>();
        static readonly List<Body> bodies = new List<Body>(), groups = new List<Body>();
        static Box[] box = new Box[64];
        static Body[] own = new Body[64];
        static int step;

        static Box BoxOf(Collider c)
        {
            Bounds b = c.WorldBounds();
            Vector3 lo = b.min, hi = b.max;
            return new Box { x0 = lo.x, y0 = lo.y, z0 = lo.z, x1 = hi.x, y1 = hi.y, z1 = hi.z };
        }

        static Body BodyOf(Rigidbody rb)
        {
            Body b = rb.body ?? (rb.body = new Body { rb = rb });
            if (b.step != step)
            {
                b.step = step;
                b.cols.Clear();
                b.members.Clear();
                b.root = b;
                bodies.Add(b);
            }
            return b;
        }

        internal static void Simulate(float dt)
        {
            step++;
            live.Clear();
            bodies.Clear();
            foreach (Collider c in Engine.colliders) if (c.Live) live.Add(c);
            int n = live.Count;
            if (box.Length < n) { box = new Box[n * 2]; own = new Body[n * 2]; }
            for (int i = 0; i < n; i++)
            {
                box[i] = BoxOf(live[i]);
                Rigidbody rb = live[i].attachedRigidbody;
                own[i] = rb == null ? null : BodyOf(rb);
                own[i]?.cols.Add(i);
            }
            foreach (Rigidbody rb in Engine.bodies)
                if (!rb.destroyed && rb.go.activeInHierarchy) BodyOf(rb);

            // Forces and gravity.
            foreach (Body b in bodies)
            {
                Rigidbody rb = b.rb;
                if (rb.isKinematic) { rb.force = Vector3.zero; continue; }
                Vector3 v = rb.velocity + rb.force * dt;
                if (rb.useGravity) v += gravity * dt;
                rb.force = Vector3.zero;
                for (int a = 0; a < 3; a++) if (rb.Frozen(a)) v[a] = 0;
                rb.velocity = v;
            }

            // Fixed joints make groups that move as one.
            foreach (Body b in bodies)
                foreach (Component j in b.rb.go.components)
                    if (j is FixedJoint fj && fj.connectedBody != null && fj.connectedBody.body != null && fj.connectedBody.body.step == step
                        && fj.connectedBody.body.Root != b.Root)
                        b.Root.root = fj.connectedBody.body.Root;
            groups.Clear();
            foreach (Body b in bodies)
            {
                Body r = b.Root;
                if (r.members.Count == 0) groups.Add(r);
                r.members.Add(b);
            }
            // The group furthest along gravity (the lowest) moves first, so a column settles in one step.
            groups.Sort((p, q) => Lowest(q).CompareTo(Lowest(p)));

            foreach (Body g in groups) Move(g, dt);
            Contacts();
        }

        static float Lowest(Body g)
        {
            float m = float.NegativeInfinity;
            foreach (Body b in g.members) m = Math.Max(m, Vector3.Dot(b.rb.transform.position, gravity));
            return m;
        }

        static void Move(Body g, float dt)
        {
            List<Body> members = g.members;
            if (members.Exists(b => b.rb.isKinematic)) return;
            Vector3 v = Vector3.zero;
            foreach (Body b in members) v += b.rb.velocity;
            v /= members.Count;
            for (int k = 0; k < 3; k++)
            {
                int axis = k == 0 ? 1 : k == 1 ? 0 : 2;
                if (members.Exists(b => b.rb.Frozen(axis))) { v[axis] = 0; continue; }
                float d = v[axis] * dt;
                if (d == 0) continue;
                float allowed = d;
                foreach (Body b in members)
                    foreach (int c in b.cols)
                        for (int o = 0; o < live.Count; o++)
                            if (own[o] == null || own[o].Root != g)
                                allowed = Clamp(ref box[c], ref box[o], axis, allowed);
                if (Math.Abs(allowed) < 1e-5f) allowed = 0;
                if (allowed != 0)
                    foreach (Body b in members)
                    {
                        Vector3 p = b.rb.transform.position;
                        p[axis] += allowed;
                        b.rb.transform.position = p;
                        foreach (int c in b.cols) box[c] = BoxOf(live[c]);
                    }
                if (Math.Abs(allowed) < Math.Abs(d) - 1e-5f) v[axis] = 0;   // stopped (not just following a body ahead)
            }
            foreach (Body b in members) b.rb.velocity = v;
        }

        // How far box a may move along axis (by at most d) before it meets box o.
        static float Clamp(ref Box a, ref Box o, int axis, float d)
        {
            if (axis != 0 && (a.x0 >= o.x1 - Skin || a.x1 <= o.x0 + Skin)) return d;
            if (axis != 1 && (a.y0 >= o.y1 - Skin || a.y1 <= o.y0 + Skin)) return d;
            if (axis != 2 && (a.z0 >= o.z1 - Skin || a.z1 <= o.z0 + Skin)) return d;
            float amin = a.Min(axis), amax = a.Max(axis), omin = o.Min(axis), omax = o.Max(axis);
            if (d < 0)
            {
                if (omax <= amin + Skin) return Math.Max(d, Math.Min(0, omax - amin));
                if (omin < amax && omin + omax < amin + amax) return 0;
            }
            else
            {
                if (omin >= amax - Skin) return Math.Min(d, Math.Max(0, omin - amax));
                if (omax > amin && omin + omax > amin + amax) return 0;
            }
            return d;
        }

        static bool Touching(ref Box a, ref Box b)
        {
            int apart = 0;
            float gap = Math.Max(a.x0 - b.x1, b.x0 - a.x1);
            if (gap > ContactOffset) return false;
            if (gap > -Skin) apart++;
            gap = Math.Max(a.y0 - b.y1, b.y0 - a.y1);
            if (gap > ContactOffset) return false;
            if (gap > -Skin) apart++;
            gap = Math.Max(a.z0 - b.z1, b.z0 - a.z1);
            if (gap > ContactOffset) return false;
            if (gap > -Skin) apart++;
            return apart <= 1;
        }

        // Enter/Stay for every pair that touches, one side at least a body that is not kinematic.
        static void Contacts()
        {
            int n = live.Count;
            for (int i = 0; i < n; i++)
            {
                Body ba = own[i];
                for (int k = i + 1; k < n; k++)
                {
                    Body bb = own[k];
                    if (ba != null && bb != null && ba.Root == bb.Root) continue;   // joined bodies don't collide
                    if (!(ba != null && !ba.rb.isKinematic || bb != null && !bb.rb.isKinematic)) continue;
                    if (!Touching(ref box[i], ref box[k])) continue;
                    Collider a = live[i], b = live[k];
                    var key = a.InstanceId < b.InstanceId ? (a, b) : (b, a);
                    bool known = contacts.ContainsKey(key);
                    contacts[key] = step;
                    Deliver(key.Item1, key.Item2, known ? "OnCollisionStay" : "OnCollisionEnter");
                }
            }
            ended.Clear();
            foreach (KeyValuePair<(Collider, Collider), int> kv in contacts)
                if (kv.Value != step) ended.Add(kv.Key);
            foreach ((Collider, Collider) key in ended) contacts.Remove(key);
        }

        static void Deliver(Collider a, Collider b, string message)
        {
            Send(a, message, () => new Collision { collider = b });
            Send(b, message, () => new Collision { collider = a });
        }

        // To the collider's object, and to its rigidbody's object when that is another one.
        static void Send(Collider to, string message, Func<object> arg)
        {
            Rigidbody rb = to.attachedRigidbody;
            Send(to.go, message, arg);
            if (rb != null && rb.go != to.go) Send(rb.go, message, arg);
        }

        static void Send(GameObject go, string message, Func<object> arg)
        {
            if (!go.activeInHierarchy) return;
            object[] args = null;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Messages.Has(mb.GetType(), message))
                    Messages.Send(mb, message, args ?? (args = new[] { arg() }));
        }

        internal static void Reset() => contacts.Clear();
    }
}
