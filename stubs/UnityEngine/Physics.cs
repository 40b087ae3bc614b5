// Stand-in for Unity's physics, plain: each fixed step a non-kinematic Rigidbody integrates its
// forces, drag, gravity and constraints over a flat ground at y = 0, and collider bounds (axis
// aligned, world space) that begin, stay or stop overlapping send OnTrigger*/OnCollision* to both
// sides; objects on the UI layer take no part. No contact resolution and no physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 centerOfMass;
        internal Vector3 force;

        public void AddForce(Vector3 f) { force += f; }

        internal void Integrate(float dt)
        {
            if (isKinematic) { force = Vector3.zero; return; }
            Vector3 acc = force / mass + (useGravity ? Physics.gravity : Vector3.zero);
            velocity += acc * dt;
            velocity *= Mathf.Clamp01(1 - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            Vector3 p = transform.position + velocity * dt;
            if (p.y < 0) { p.y = 0; if (velocity.y < 0) velocity.y = 0; }
            transform.position = p;
            force = Vector3.zero;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.gameObject.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        protected Bounds Box(Vector3 center, Vector3 size)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 h = Vector3.Scale(size * 0.5f, transform.lossyScale);
            Quaternion r = transform.rotation;
            Vector3 ext = Vector3.zero;
            foreach (Vector3 axis in new[] { new Vector3(h.x, 0, 0), new Vector3(0, h.y, 0), new Vector3(0, 0, h.z) })
            {
                Vector3 a = r * axis;
                ext += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
            }
            return new Bounds(c, ext * 2);
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return Box(center, size); } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float d = radius * 2 * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d));
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        /// <summary>Objects on the UI layer are drawn on the screen and take no part in physics.</summary>
        internal static readonly int UILayer = LayerMask.NameToLayer("UI");
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        internal static void Forget(Collider c) { touching.RemoveWhere(p => p.Item1 == (object)c || p.Item2 == (object)c); }

        static IEnumerable<Collider> Live()
        {
            return Host.AllObjects().Where(g => g.activeInHierarchy && g.layer != UILayer).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody r in Host.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
                if (!r.destroyed) r.Integrate(dt);

            // Each collider's body and bounds are worked out once a step, not once a pair.
            var all = Live().Select(c => new { collider = c, body = c.attachedRigidbody, bounds = c.bounds }).ToList();
            var now = new HashSet<Tuple<Collider, Collider>>();
            foreach (var a in all)
            {
                if (a.body == null) continue;
                foreach (var b in all)
                {
                    if (a == b || b.body == a.body) continue;
                    if (b.body != null && a.collider.GetInstanceID() > b.collider.GetInstanceID()) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add(Tuple.Create(a.collider, b.collider));
                }
            }
            foreach (var p in now.ToList())
                Send(p, touching.Contains(p) ? "Stay" : "Enter");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
                if (!p.Item1.destroyed && !p.Item2.destroyed) Send(p, "Exit");
            touching = now;
        }

        static void Send(Tuple<Collider, Collider> p, string phase)
        {
            Collider a = p.Item1, b = p.Item2;
            if (a.destroyed || b.destroyed) return;
            if (a.isTrigger || b.isTrigger)
            {
                Deliver(a, "OnTrigger" + phase, b);
                Deliver(b, "OnTrigger" + phase, a);
                return;
            }
            Bounds ab = a.bounds, bb = b.bounds;
            Vector3 point = (ab.center + bb.center) * 0.5f;
            Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero;
            Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
            Deliver(a, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = point } } });
            Deliver(b, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = point } } });
        }

        static void Deliver(Collider c, string message, object arg)
        {
            c.gameObject.SendMessage(message, arg);
            Rigidbody r = c.attachedRigidbody;
            if (r != null && r.gameObject != c.gameObject && !c.destroyed) r.gameObject.SendMessage(message, arg);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            if (d.y < 0 && origin.y >= 0)
            {
                float t = origin.y / -d.y;
                if (t <= best) { best = t; found = true; hit = new RaycastHit { point = origin + d * t }; }
            }
            foreach (Collider c in Live())
            {
                if (c.isTrigger) continue;
                float t;
                if (RayBox(origin, d, c.bounds, out t) && t <= best)
                {
                    best = t; found = true;
                    hit = new RaycastHit { collider = c, point = origin + d * t };
                }
            }
            return found;
        }

        static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t)
        {
            float tmin = 0, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < b.min[i] || o[i] > b.max[i]) { t = 0; return false; } continue; }
                float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { t = 0; return false; }
            }
            t = tmin;
            return true;
        }
    }
}
