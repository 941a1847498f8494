// Stand-in for the Unity engine's physics: every collider is a box (a sphere is the box round it),
// a Rigidbody moves by its velocity, forces, drag and constraints, a WheelCollider turns torque
// into a force on its Rigidbody, and overlapping boxes send trigger and collision messages.
// Own code, written from what src calls (see DESIGN.md).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each Step lets every live WheelCollider push its Rigidbody, then integrates each active
    /// body, then pairs overlapping boxes and sends Enter or Stay against the previous step's pairs
    /// and Exit for pairs that ended. The live collider list, each collider's body and each world
    /// box are cached, and rebuilt when Transform.s_structure or the transform's ChainVersion
    /// changes. Unlike Unity's ForceMode, this one has no VelocityChange member.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse }
    [Flags]
    public enum RigidbodyConstraints
    {
        /// <summary>
        /// Unlike Unity's enum, this one has no None, FreezePosition or FreezeAll member, so those
        /// combinations must be written out.
        /// </summary>
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezeRotation = 112
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        /// <summary>Host: names a layer of the project's layer table.</summary>
        public static void SetLayer(string name, int index) { s_layers[name] = index; }
        public static int NameToLayer(string name) { int i; return s_layers.TryGetValue(name, out i) ? i : -1; }
    }


    public class Collider : Component, ICopyOwned
    {
        bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; Transform.s_structure++; } }
        public bool isTrigger;
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        Rigidbody m_body;
        int m_bodyVersion = -1, m_boundsVersion = -1;
        Bounds m_bounds;
        public Rigidbody attachedRigidbody
        {
            get
            {
                if (m_bodyVersion != Transform.s_structure) { m_body = GetComponentInParent<Rigidbody>(); m_bodyVersion = Transform.s_structure; }
                return m_body;
            }
        }
        /// <summary>The world box round the collider.</summary>
        public Bounds bounds
        {
            get
            {
                int version = transform.ChainVersion;
                if (m_boundsVersion != version) { m_bounds = WorldBox(); m_boundsVersion = version; }
                return m_bounds;
            }
        }
        void ICopyOwned.CopyOwned() { m_boundsVersion = m_bodyVersion = -1; }

        Bounds WorldBox()
        {
            {
                Vector3 c = transform.TransformPoint(LocalCenter);
                Vector3 half = Vector3.Scale(transform.lossyScale, LocalSize) * 0.5f;
                Quaternion r = transform.rotation;
                Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
                Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(c, ext * 2);
            }
        }
        internal bool Live { get { return enabled && !m_destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    /// <summary>
    /// Unlike Unity's SphereCollider, this one has no center or radius, so its box is always the
    /// unit box around the transform's position, scaled by lossyScale.
    /// </summary>
    public class SphereCollider : Collider { }


    /// <summary>Turns motorTorque and brakeTorque into a force on its Rigidbody; reports rpm from the speed.</summary>
    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, suspensionDistance = 0.3f;
        public float motorTorque, brakeTorque;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return new Vector3(0.1f, radius * 2, radius * 2); } }
        public float rpm
        {
            get
            {
                Rigidbody rb = attachedRigidbody;
                if (rb == null) return 0;
                return Vector3.Dot(rb.velocity, transform.forward) / (2 * (float)Math.PI * radius) * 60;
            }
        }

        internal void Drive(float dt)
        {
            Rigidbody rb = attachedRigidbody;
            if (rb == null || rb.isKinematic) return;
            Vector3 fwd = transform.forward;
            rb.AddForce(fwd * (motorTorque / Math.Max(radius, 0.01f)));
            float along = Vector3.Dot(rb.velocity, fwd);
            if (brakeTorque > 0 && Math.Abs(along) > 1e-3f)
            {
                float dv = Math.Min(Math.Abs(along), brakeTorque / Math.Max(radius, 0.01f) / Math.Max(rb.mass, 1e-3f) * dt);
                rb.velocity -= fwd * (Math.Sign(along) * dv);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        Vector3 m_force, m_torque;
        public bool freezeRotation
        {
            // This property is write-only here, while Unity's freezeRotation can also be read.
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        /// <summary>
        /// Unity's Rigidbody.position can also be set; here it is read-only and just returns
        /// transform.position.
        /// </summary>
        public Vector3 position { get { return transform.position; } }
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: m_force += f; break;
                case ForceMode.Acceleration: m_force += f * mass; break;
                case ForceMode.Impulse: velocity += f / Math.Max(mass, 1e-3f); break;
                default: velocity += f; break;
            }
        }
        public void AddRelativeForce(Vector3 f, ForceMode mode) { AddForce(transform.TransformDirection(f), mode); }
        public void AddTorque(Vector3 t) { m_torque += t; }

        internal void Integrate(float dt)
        {
            if (isKinematic) { m_force = m_torque = Vector3.zero; return; }
            Vector3 acc = m_force / Math.Max(mass, 1e-3f);
            // Unity stops a body through its contacts. Here a grounded body simply skips gravity
            // and has its downward velocity cut to zero.
            bool grounded = useGravity && Physics.Grounded(this);
            if (useGravity && !grounded) acc += Physics.gravity;
            velocity = (velocity + acc * dt) * Math.Max(0, 1 - drag * dt);
            // Torque is divided by mass here and added straight to angularVelocity, where Unity
            // uses the body's inertia tensor.
            angularVelocity = (angularVelocity + m_torque / Math.Max(mass, 1e-3f) * dt) * Math.Max(0, 1 - angularDrag * dt);
            m_force = m_torque = Vector3.zero;
            if (grounded && velocity.y < 0) velocity.y = 0;
            Vector3 v = velocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            transform.position += v * dt;
            Vector3 w = angularVelocity;
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            if (w.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
        }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Unlike Unity's RaycastHit, this one has no normal or rigidbody, and only these members
        /// are filled.
        /// </summary>
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

        /// <summary>Every collider and body in the scene, kept as they are added and destroyed.</summary>
        internal static readonly List<Component> s_components = new List<Component>();

        static List<Collider> s_live = new List<Collider>();
        static int s_liveVersion = -1;

        /// <summary>The live colliders, worked out again only when objects come, go, or turn on or off.</summary>
        static List<Collider> Colliders()
        {
            if (s_liveVersion == Transform.s_structure) return s_live;
            s_live = new List<Collider>();
            foreach (Component c in s_components)
            {
                Collider col = c as Collider;
                if (col != null && col.Live) s_live.Add(col);
            }
            s_liveVersion = Transform.s_structure;
            return s_live;
        }

        internal static bool Grounded(Rigidbody rb)
        {
            float bottom = float.MaxValue;
            foreach (Collider c in Colliders())
                if (!c.isTrigger && !(c is WheelCollider) && c.attachedRigidbody == rb) bottom = Math.Min(bottom, c.bounds.min.y);
            if (bottom == float.MaxValue) return false;
            Vector3 p = rb.transform.position;
            foreach (Collider c in Colliders())
            {
                if (c.isTrigger || c.attachedRigidbody == rb || c is WheelCollider) continue;
                Bounds b = c.bounds;
                if (p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z && bottom <= b.max.y + 0.05f && bottom >= b.max.y - 0.5f) return true;
            }
            return false;
        }

        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = s_components.OfType<Rigidbody>().Where(b => !b.m_destroyed && b.gameObject.activeInHierarchy).ToList();
            foreach (WheelCollider w in Colliders().OfType<WheelCollider>()) w.Drive(dt);
            foreach (Rigidbody rb in bodies) rb.Integrate(dt);
            // Boxes sorted along z, the road's length, so each is paired only with those it reaches.
            List<Collider> all = Colliders().Where(c => !(c is WheelCollider)).OrderBy(c => c.bounds.min.z).ToList();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count && all[j].bounds.min.z <= all[i].bounds.max.z; j++)
                {
                    // A pair is kept in one order whatever the sort gives, so it stays the same pair.
                    Collider a = all[i].m_id < all[j].m_id ? all[i] : all[j], b = a == all[i] ? all[j] : all[i];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    // Solid contacts need a body that physics moves; triggers need any body.
                    if (!a.isTrigger && !b.isTrigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    if (s_ignored.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer))) continue;
                    if (!Overlap(a.bounds, b.bounds)) continue;
                    now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            // Unlike Unity, solid boxes that overlap only get messages. They are never pushed
            // apart and never have their velocities changed.
            foreach (var pair in now) Send(pair.Key, pair.Value, s_touching.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in s_touching.Where(p => !now.Contains(p)).ToList())
                if (!Object.IsNull(pair.Key) && !Object.IsNull(pair.Value)) Send(pair.Key, pair.Value, "Exit");
            s_touching = now;
        }

        static void Send(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Notify(a, "OnTrigger" + phase, b);
                Notify(b, "OnTrigger" + phase, a);
                return;
            }
            Vector3 rel = (a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero) - (b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero);
            Vector3 point = (a.bounds.center + b.bounds.center) * 0.5f;
            Notify(a, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = rel, contacts = new[] { new ContactPoint { point = point, normal = (a.bounds.center - b.bounds.center).normalized, thisCollider = a } } });
            Notify(b, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = -rel, contacts = new[] { new ContactPoint { point = point, normal = (b.bounds.center - a.bounds.center).normalized, thisCollider = b } } });
        }

        static void Notify(Collider c, string message, object arg)
        {
            if (Object.IsNull(c) || !c.gameObject.activeInHierarchy) return;
            c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
        }

        /// <summary>A ray that starts inside a box or on its faces does not hit it, as in Unity.</summary>
        static bool RayBox(Ray ray, Bounds b, out float t)
        {
            float tmin = 0, tmax = float.MaxValue; t = 0;
            Vector3 start = ray.origin, min = b.min, max = b.max;
            const float face = 1e-4f;
            if (start.x > min.x - face && start.x < max.x + face && start.y > min.y - face && start.y < max.y + face && start.z > min.z - face && start.z < max.z + face) return false;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tmin) tmin = t1;
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }

        static bool InMask(Collider c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        static List<RaycastHit> Hits(Ray ray, float max, int mask, float radius)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                if (!InMask(c, mask)) continue;
                Bounds b = c.bounds;
                if (radius > 0) b.size += Vector3.one * radius * 2;
                float t;
                if (RayBox(ray, b, out t) && t <= max)
                    hits.Add(new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t });
            }
            return hits;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float max) { return Raycast(ray, out hit, max, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float max, int mask)
        {
            List<RaycastHit> hits = Hits(ray, max, mask, 0);
            hit = default(RaycastHit);
            foreach (RaycastHit h in hits) if (hit.collider == null || h.distance < hit.distance) hit = h;
            return hits.Count > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float max) { return Raycast(new Ray(origin, direction), out hit, max); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float max, int mask) { return Raycast(new Ray(origin, direction), out hit, max, mask); }
        public static RaycastHit[] RaycastAll(Ray ray, float max) { return RaycastAll(ray, max, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float max, int mask) { return Hits(ray, max, mask, 0).ToArray(); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float max) { return RaycastAll(new Ray(origin, direction), max); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float max, int mask) { return RaycastAll(new Ray(origin, direction), max, mask); }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float max) { return Hits(ray, max, DefaultRaycastLayers, radius).ToArray(); }
        public static Collider[] OverlapSphere(Vector3 p, float radius) { return OverlapSphere(p, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 p, float radius, int mask)
        {
            return Colliders().Where(c => InMask(c, mask)).Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 q = new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
                return (q - p).sqrMagnitude <= radius * radius;
            }).ToArray();
        }
        static readonly HashSet<int> s_ignored = new HashSet<int>();
        static int LayerPair(int a, int b) { return Math.Min(a, b) * 32 + Math.Max(a, b); }
        /// <summary>The layer collision matrix: pairs of layers whose colliders do not meet.</summary>
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore) s_ignored.Add(LayerPair(a, b)); else s_ignored.Remove(LayerPair(a, b));
        }
    }
}
