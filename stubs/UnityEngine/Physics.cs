// Stand-in for the Unity engine (UnityEngine): rigid bodies, box/sphere colliders, raycasts, trigger and collision
// messages. Plain physics: forces and gravity integrated each fixed step, overlap tests with a push-apart/impulse response.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }
    public enum PhysicMaterialCombine { Average = 0, Minimum = 2, Multiply = 1, Maximum = 3 }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness = 0f;
        public PhysicMaterialCombine frictionCombine = PhysicMaterialCombine.Average, bounceCombine = PhysicMaterialCombine.Average;
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public override string ToString() { return "Origin: " + origin + ", Dir: " + direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider;
    }

    public class Collision
    {
        public Vector3 impulse, relativeVelocity;
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public class Rigidbody : Component
    {
        public float mass = 1f, drag = 0f, angularDrag = 0.05f, maxAngularVelocity = 7f;
        public bool useGravity = true, isKinematic = false;
        public Vector3 velocity, angularVelocity, centerOfMass;
        public CollisionDetectionMode collisionDetectionMode = CollisionDetectionMode.Discrete;
        // Pending per step: force/accel/impulse/velocity change (linear and angular), MovePosition/MoveRotation.
        [NonSerialized] Vector3 _f, _a, _i, _dv, _t, _ta, _ti, _dw, _movePos;
        [NonSerialized] Quaternion _moveRot;
        [NonSerialized] bool _hasPos, _hasRot;
        [NonSerialized] internal Vector3 _min, _max; [NonSerialized] internal bool _hasExt;

        public Rigidbody() { Physics.bodies.Add(this); }

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            switch (mode) { case ForceMode.Force: _f += f; break; case ForceMode.Acceleration: _a += f; break; case ForceMode.Impulse: _i += f; break; default: _dv += f; break; }
        }
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
        {
            switch (mode) { case ForceMode.Force: _t += t; break; case ForceMode.Acceleration: _ta += t; break; case ForceMode.Impulse: _ti += t; break; default: _dw += t; break; }
        }
        public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * t, mode); }
        public void MovePosition(Vector3 p) { _movePos = p; _hasPos = true; }
        public void MoveRotation(Quaternion q) { _moveRot = q; _hasRot = true; }
        public void WakeUp() { }

        // Inverse inertia applied to a world vector: inertia of a solid box around this body's colliders.
        Vector3 InvInertia(Quaternion q, Vector3 w)
        {
            Vector3 d = _hasExt ? _max - _min : Vector3.one;
            float m = Mathf.Max(mass, 1e-7f) / 12f, dx = d.x * d.x, dy = d.y * d.y, dz = d.z * d.z;
            Vector3 l = Quaternion.Inverse(q) * w;
            l = new Vector3(l.x / Mathf.Max(m * (dy + dz), 1e-7f), l.y / Mathf.Max(m * (dx + dz), 1e-7f), l.z / Mathf.Max(m * (dx + dy), 1e-7f));
            return q * l;
        }

        internal void Step(float dt)
        {
            Transform t = transform;
            if (_hasPos) t.position = _movePos;
            if (_hasRot) t.rotation = _moveRot;
            if (!isKinematic)
            {
                float im = 1f / Mathf.Max(mass, 1e-7f);
                velocity += ((useGravity ? Physics.gravity : Vector3.zero) + _f * im + _a) * dt + _i * im + _dv;
                velocity *= Mathf.Max(0f, 1f - drag * dt);
                Quaternion q = t.rotation;
                angularVelocity += (InvInertia(q, _t) + _ta) * dt + InvInertia(q, _ti) + _dw;
                angularVelocity *= Mathf.Max(0f, 1f - angularDrag * dt);
                if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
                Vector3 com = t.position + q * centerOfMass + velocity * dt;
                float ang = angularVelocity.magnitude * dt;
                if (ang > 0f) q = Quaternion.Normalize(Quaternion.AngleAxis(ang * Mathf.Rad2Deg, angularVelocity) * q);
                if (ang > 0f) t.rotation = q;
                t.position = com - q * centerOfMass;
            }
            _f = _a = _i = _dv = _t = _ta = _ti = _dw = Vector3.zero;
            _hasPos = _hasRot = false;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger = false;
        public PhysicMaterial material;
        [NonSerialized] internal Rigidbody _rb;
        [NonSerialized] internal Shape _s;

        public Collider() { Physics.colliders.Add(this); }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal virtual Shape WorldShape() { return new Shape { c = transform.position, r = 0f, sphere = true }; }

        // Scaled, rotated half axis of a local offset from the local centre.
        internal Vector3 Axis(Vector3 center, Vector3 c, Vector3 localOffset) { return transform.TransformPoint(center + localOffset) - c; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        internal override Shape WorldShape()
        {
            Vector3 c = transform.TransformPoint(center);
            Shape s = new Shape { c = c };
            Vector3 h = size * 0.5f;
            s.u = new Vector3[3];
            s.e = new float[3];
            for (int i = 0; i < 3; i++)
            {
                Vector3 o = Vector3.zero; o[i] = 1f;
                Vector3 a = Axis(center, c, o);
                float len = a.magnitude;
                s.u[i] = len > 1e-9f ? a / len : (transform.rotation * o);
                s.e[i] = Math.Abs(h[i]) * len;
            }
            return s;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Shape WorldShape()
        {
            Vector3 c = transform.TransformPoint(center);
            float k = Math.Max(Axis(center, c, Vector3.right).magnitude, Math.Max(Axis(center, c, Vector3.up).magnitude, Axis(center, c, Vector3.forward).magnitude));
            return new Shape { c = c, r = Math.Abs(radius) * k, sphere = true };
        }
    }

    // A world-space sphere (c, r) or oriented box (c, unit axes u, half extents e).
    internal struct Shape
    {
        public bool sphere;
        public Vector3 c;
        public float r;
        public Vector3[] u;
        public float[] e;
        public float BoundRadius { get { return sphere ? r : (float)Math.Sqrt(e[0] * e[0] + e[1] * e[1] + e[2] * e[2]); } }
        public Vector3 Closest(Vector3 p)
        {
            if (sphere) { Vector3 d = p - c; return d.magnitude <= r ? p : c + d.normalized * r; }
            Vector3 q = c, v = p - c;
            for (int i = 0; i < 3; i++) q += u[i] * Mathf.Clamp(Vector3.Dot(v, u[i]), -e[i], e[i]);
            return q;
        }
        public float Project(Vector3 axis) { return sphere ? r : e[0] * Math.Abs(Vector3.Dot(u[0], axis)) + e[1] * Math.Abs(Vector3.Dot(u[1], axis)) + e[2] * Math.Abs(Vector3.Dot(u[2], axis)); }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;
        const float ContactOffset = 0.01f;
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());

        class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) p, (Collider, Collider) q)
            {
                return (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)) || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
            }
            public int GetHashCode((Collider, Collider) p) { return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2); }
        }

        static bool Live(Component c) { return c != null && c.gameObject != null && !c.gameObject.isAsset && c.gameObject.activeInHierarchy; }
        static bool Live(Collider c) { return Live((Component)c) && c.enabled; }
        static bool Dynamic(Rigidbody rb) { return !ReferenceEquals(rb, null) && !rb.isKinematic; }
        static float InvMass(Rigidbody rb) { return Dynamic(rb) ? 1f / Mathf.Max(rb.mass, 1e-7f) : 0f; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            bool found = false;
            colliders.RemoveAll(c => c == null);
            foreach (Collider c in colliders.ToArray())
            {
                if (!Live(c) || (c.isTrigger && !queriesHitTriggers) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t; Vector3 n;
                if (RayShape(c.WorldShape(), origin, d, out t, out n) && t <= maxDistance && (!found || t < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t };
                }
            }
            return found;
        }

        // Ray against a shape; a ray starting inside the shape does not hit it (as in Unity).
        static bool RayShape(Shape s, Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            t = 0f; n = Vector3.zero;
            if (s.sphere)
            {
                Vector3 m = o - s.c;
                float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - s.r * s.r;
                if (cc <= 0f || b > 0f) return false;
                float disc = b * b - cc;
                if (disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                n = (o + d * t - s.c).normalized;
                return true;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0f;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float lo = Vector3.Dot(o - s.c, s.u[i]), ld = Vector3.Dot(d, s.u[i]);
                if (Math.Abs(lo) > s.e[i]) inside = false;
                if (Math.Abs(ld) < 1e-9f) { if (Math.Abs(lo) > s.e[i]) return false; continue; }
                float t1 = (-s.e[i] - lo) / ld, t2 = (s.e[i] - lo) / ld;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = ld > 0 ? -1f : 1f; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (inside || axis < 0 || tmin < 0f) return false;
            t = tmin; n = s.u[axis] * sign;
            return true;
        }

        // Signed separation of two shapes (negative = overlap), normal from a to b and a contact point.
        static float Separation(Shape a, Shape b, out Vector3 n, out Vector3 p)
        {
            float sep;
            if (a.sphere && b.sphere)
            {
                Vector3 d = b.c - a.c; float len = d.magnitude;
                n = len > 1e-6f ? d / len : Vector3.up;
                sep = len - a.r - b.r;
            }
            else if (a.sphere || b.sphere)
            {
                Shape s = a.sphere ? a : b, box = a.sphere ? b : a;
                Vector3 q = box.Closest(s.c), d = s.c - q; float len = d.magnitude;
                if (len > 1e-6f) { n = d / len; sep = len - s.r; }
                else
                {
                    int best = 0; float bestPen = float.MaxValue, sg = 1f;
                    for (int i = 0; i < 3; i++)
                    {
                        float l = Vector3.Dot(s.c - box.c, box.u[i]), pen = box.e[i] - Math.Abs(l);
                        if (pen < bestPen) { bestPen = pen; best = i; sg = l >= 0 ? 1f : -1f; }
                    }
                    n = box.u[best] * sg; sep = -(bestPen + s.r);
                }
                if (a.sphere) n = -n;
            }
            else
            {
                sep = float.NegativeInfinity; n = Vector3.up;
                Vector3 d = b.c - a.c;
                for (int k = 0; k < 15; k++)
                {
                    Vector3 ax = k < 3 ? a.u[k] : k < 6 ? b.u[k - 3] : Vector3.Cross(a.u[(k - 6) / 3], b.u[(k - 6) % 3]);
                    float len = ax.magnitude;
                    if (len < 1e-4f) continue;
                    ax /= len;
                    float s = Math.Abs(Vector3.Dot(d, ax)) - a.Project(ax) - b.Project(ax);
                    if (s > sep + (k < 6 ? 0f : 1e-3f)) { sep = s; n = Vector3.Dot(d, ax) >= 0 ? ax : -ax; }
                }
            }
            Shape small = a.BoundRadius <= b.BoundRadius ? a : b, big = a.BoundRadius <= b.BoundRadius ? b : a;
            Vector3 pg = big.Closest(small.c);
            p = (pg + small.Closest(pg)) * 0.5f;
            return sep;
        }

        static float Combine(float x, float y, PhysicMaterialCombine m)
        {
            switch (m) { case PhysicMaterialCombine.Minimum: return Math.Min(x, y); case PhysicMaterialCombine.Maximum: return Math.Max(x, y); case PhysicMaterialCombine.Multiply: return x * y; default: return (x + y) * 0.5f; }
        }
        static PhysicMaterialCombine Mode(PhysicMaterialCombine x, PhysicMaterialCombine y)
        {
            int r(PhysicMaterialCombine m) { return m == PhysicMaterialCombine.Average ? 0 : m == PhysicMaterialCombine.Minimum ? 1 : m == PhysicMaterialCombine.Multiply ? 2 : 3; }
            return r(x) >= r(y) ? x : y;
        }

        public static void Simulate(float step)
        {
            if (step <= 0f) return;
            colliders.RemoveAll(c => c == null);
            bodies.RemoveAll(b => b == null);
            List<Collider> act = new List<Collider>();
            foreach (Collider c in colliders) if (Live(c)) act.Add(c);
            List<Rigidbody> live = new List<Rigidbody>();
            foreach (Rigidbody rb in bodies) if (Live(rb)) { live.Add(rb); rb._hasExt = false; }

            // Body extents (for inertia) from its solid colliders, in the body's frame.
            foreach (Collider c in act)
            {
                c._rb = c.attachedRigidbody;
                if (c._rb == null || c.isTrigger) continue;
                Shape s = c.WorldShape();
                Transform bt = c._rb.transform;
                Quaternion inv = Quaternion.Inverse(bt.rotation);
                Vector3 lc = inv * (s.c - bt.position), ext = Vector3.zero;
                for (int k = 0; k < 3; k++)
                {
                    Vector3 bk = Vector3.zero; bk[k] = 1f;
                    ext[k] = s.Project(bt.rotation * bk);
                }
                Rigidbody b = c._rb;
                if (!b._hasExt) { b._min = lc - ext; b._max = lc + ext; b._hasExt = true; }
                else { b._min = Vector3.Min(b._min, lc - ext); b._max = Vector3.Max(b._max, lc + ext); }
            }

            foreach (Rigidbody rb in live) rb.Step(step);
            foreach (Collider c in act) c._s = c.WorldShape();

            var now = new HashSet<(Collider, Collider)>(new PairComparer());
            var events = new List<(Collider, object)>();
            for (int i = 0; i < act.Count; i++)
            {
                Collider a = act[i];
                for (int j = i + 1; j < act.Count; j++)
                {
                    Collider b = act[j];
                    Rigidbody ra = a._rb, rbb = b._rb;
                    if (ReferenceEquals(ra, rbb)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !Dynamic(ra) && !Dynamic(rbb)) continue;
                    if ((a._s.c - b._s.c).magnitude > a._s.BoundRadius + b._s.BoundRadius + ContactOffset) continue;
                    Vector3 n, p;
                    float sep = Separation(a._s, b._s, out n, out p);
                    if (sep > (trigger ? 0f : ContactOffset)) continue;
                    now.Add((a, b));
                    bool isNew = !touching.Contains((a, b));
                    if (trigger)
                    {
                        if (isNew) { events.Add((a, b)); events.Add((b, a)); }
                        continue;
                    }
                    float ia = InvMass(ra), ib = InvMass(rbb), sum = ia + ib;
                    if (sep < 0f)
                    {
                        if (ia > 0f) ra.transform.position -= n * (-sep * ia / sum);
                        if (ib > 0f) rbb.transform.position += n * (-sep * ib / sum);
                    }
                    Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rbb != null ? rbb.velocity : Vector3.zero;
                    Vector3 rel = vb - va, imp = Vector3.zero;
                    float vn = Vector3.Dot(rel, n);
                    if (vn < 0f)
                    {
                        PhysicMaterial ma = a.material, mb = b.material;
                        float e = Combine(ma != null ? ma.bounciness : 0f, mb != null ? mb.bounciness : 0f, Mode(ma != null ? ma.bounceCombine : 0, mb != null ? mb.bounceCombine : 0));
                        float mu = Combine(ma != null ? ma.dynamicFriction : 0.6f, mb != null ? mb.dynamicFriction : 0.6f, Mode(ma != null ? ma.frictionCombine : 0, mb != null ? mb.frictionCombine : 0));
                        float jn = -(1f + e) * vn / sum;
                        Vector3 vt = rel - n * vn;
                        float jt = Math.Min(vt.magnitude / sum, mu * jn);
                        imp = n * jn - vt.normalized * jt;
                        if (ia > 0f) ra.velocity -= imp * ia;
                        if (ib > 0f) rbb.velocity += imp * ib;
                    }
                    // As PhysX, penetration is also recovered with a separating velocity, so a body resting on another keeps a small one.
                    if (sep < 0f)
                    {
                        float vs = Math.Min(-sep / step * 0.2f, 10f);
                        if (ia > 0f) ra.velocity -= n * (vs * ia / sum);
                        if (ib > 0f) rbb.velocity += n * (vs * ib / sum);
                    }
                    if (isNew)
                    {
                        events.Add((a, new Collision { collider = b, impulse = -imp, relativeVelocity = rel,
                            contacts = new[] { new ContactPoint { point = p, normal = -n, thisCollider = a } } }));
                        events.Add((b, new Collision { collider = a, impulse = imp, relativeVelocity = -rel,
                            contacts = new[] { new ContactPoint { point = p, normal = n, thisCollider = b } } }));
                    }
                }
            }
            touching = now;

            // Messages go to the collider's object and to its rigidbody's object when that is another one.
            foreach (var ev in events)
            {
                Collider self = ev.Item1;
                string msg = ev.Item2 is Collision ? "OnCollisionEnter" : "OnTriggerEnter";
                GameObject own = Live(self) ? self.gameObject : null;
                if (own != null) own.SendMessage(msg, ev.Item2, SendMessageOptions.DontRequireReceiver);
                Rigidbody rb = self._rb;
                if (rb != null && Live(rb) && !ReferenceEquals(rb.gameObject, own)) rb.gameObject.SendMessage(msg, ev.Item2, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
