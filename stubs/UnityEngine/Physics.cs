// Stand-in for Unity's physics, plainly: Rigidbody integrates velocity (forces, drag, FreezePosition) with no gravity
// and no solver; Box (axis-aligned) and Sphere colliders are tested for overlap each step and give trigger and
// collision-enter messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8 }

    public class Rigidbody : Component
    {
        public float mass = 1, drag;
        public Vector3 velocity, angularVelocity, centerOfMass;
        public RigidbodyConstraints constraints;
        [SerializeField] bool kinematic;
        [SerializeField] Vector3 inertia; // zero: computed from the colliders
        Vector3 dv;                       // velocity change from forces, applied at the next step

        // Turning kinematic stops the body.
        public bool isKinematic { get => kinematic; set { kinematic = value; if (value) velocity = angularVelocity = Vector3.zero; } }

        public Vector3 inertiaTensor
        {
            get
            {
                if (inertia != Vector3.zero) return inertia;
                Collider c = GetComponentInChildren<Collider>(true);
                if (c is SphereCollider s) return Vector3.one * (0.4f * mass * s.Radius * s.Radius);
                Vector3 h = c is BoxCollider b ? b.Half : Vector3.one * 0.5f;
                return new Vector3(h.y * h.y + h.z * h.z, h.x * h.x + h.z * h.z, h.x * h.x + h.y * h.y) * (mass / 3);
            }
            set => inertia = value;
        }
        public void ResetInertiaTensor() => inertia = Vector3.zero;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (kinematic) return;
            float dt = Time.fixedDeltaTime;
            dv += mode switch { ForceMode.Force => force * (dt / mass), ForceMode.Acceleration => force * dt, ForceMode.Impulse => force / mass, _ => force };
        }

        internal void Step(float dt)
        {
            if (kinematic) { dv = Vector3.zero; return; }
            velocity = (velocity + dv) / (1 + drag * dt);
            dv = Vector3.zero;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            transform.position += velocity * dt;
        }
    }

    // Unity's Collider is a Component with enabled; Behaviour gives the same.
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;
        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() is Rigidbody r) return r; return null; }
        }
        internal Vector3 C => transform.position + Vector3.Scale(center, transform.lossyScale);
        internal abstract Vector3 Closest(Vector3 p); // the point of the shape nearest to p
        internal bool Holds(Vector3 p) => (Closest(p) - p).sqrMagnitude < 1e-8f;
        internal static bool Overlap(Collider a, Collider b) => a.Holds(b.Closest(a.C)) || b.Holds(a.Closest(b.C));
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.lossyScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2; } }
        internal override Vector3 Closest(Vector3 p) => Clamp(p, C, Half);
        // The point of the axis-aligned box (centre c, half extents h) nearest to p.
        internal static Vector3 Clamp(Vector3 p, Vector3 c, Vector3 h) =>
            new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal float Radius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - C;
            return d.magnitude <= Radius ? p : C + d.normalized * Radius;
        }
    }

    public struct ContactPoint { public Vector3 point; }

    public class Collision
    {
        public GameObject gameObject; // the other's Rigidbody object, or its collider's
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> touching = new Dictionary<(int, int), (Collider, Collider, bool)>();
        static (int, int) Key(Collider a, Collider b) => a.id < b.id ? (a.id, b.id) : (b.id, a.id);

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
        }

        internal static void Reset() { ignored.Clear(); touching.Clear(); }

        // The enabled colliders (triggers too) of active objects on layerMask that meet the axis-aligned box.
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            Vector3 clamp(Vector3 p) => BoxCollider.Clamp(p, center, halfExtents);
            return Engine.comps.OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy && (layerMask & 1 << c.gameObject.layer) != 0
                && (c.Holds(clamp(c.C)) || clamp(c.Closest(center)) == c.Closest(center))).ToArray();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody r in Engine.comps.OfType<Rigidbody>().ToArray()) if (r.gameObject.activeInHierarchy) r.Step(dt);
            Collider[] cs = Engine.comps.OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
            Rigidbody[] rb = cs.Select(c => c.attachedRigidbody).ToArray();
            var now = new Dictionary<(int, int), (Collider, Collider, bool)>();
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                {
                    // Unity: a pair needs a Rigidbody (triggers) or a non-kinematic one (collisions); one body's colliders don't meet.
                    if (rb[i] == null && rb[j] == null || ReferenceEquals(rb[i], rb[j]) || ignored.Contains(Key(cs[i], cs[j]))) continue;
                    bool trigger = cs[i].isTrigger || cs[j].isTrigger;
                    if (!trigger && !(rb[i] != null && !rb[i].isKinematic || rb[j] != null && !rb[j].isKinematic)) continue;
                    if (Collider.Overlap(cs[i], cs[j])) now[Key(cs[i], cs[j])] = (cs[i], cs[j], trigger);
                }
            var before = touching;
            touching = now;
            foreach (var p in before) if (p.Value.trigger && !now.ContainsKey(p.Key)) Send(p.Value.a, p.Value.b, "OnTriggerExit");
            foreach (var p in now)
            {
                var (a, b, trigger) = p.Value;
                if (trigger) Send(a, b, before.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter");
                else if (!before.ContainsKey(p.Key))
                {
                    var point = new ContactPoint { point = (a.Closest(b.C) + b.Closest(a.C)) / 2 };
                    Send(a, b, "OnCollisionEnter", Hit(b, point), Hit(a, point));
                }
            }
        }

        static Collision Hit(Collider c, ContactPoint point)
        {
            Rigidbody r = c.attachedRigidbody;
            return new Collision { gameObject = r != null ? r.gameObject : c.gameObject, contacts = new[] { point } };
        }

        // To each collider's object and its Rigidbody's object, with the other collider (or the collision with it).
        static void Send(Collider a, Collider b, string message, object toA = null, object toB = null)
        {
            foreach (var (c, arg) in new[] { (a, toA ?? b), (b, toB ?? a) })
            {
                Engine.Message(c.gameObject, message, new[] { arg });
                Rigidbody r = c.attachedRigidbody;
                if (r != null && r.gameObject != c.gameObject) Engine.Message(r.gameObject, message, new[] { arg });
            }
        }
    }
}
