// Stand-in for the Unity engine (UnityEngine): rigid bodies, box/sphere colliders, raycasts, trigger and collision
// messages. Plain physics: forces and gravity integrated each fixed step, overlap tests with a push-apart/impulse response.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    /// <summary>
    /// Only friction is modelled in this stub: it has no bounciness or friction and bounce combine
    /// settings, which Unity's PhysicMaterial has.
    /// </summary>
    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f, staticFriction = 0.6f;

        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public override string ToString() { return "Origin: " + origin + ", Dir: " + direction; }
    }

    /// <summary>
    /// Only point, normal and distance are filled in this stub, whereas Unity's RaycastHit also
    /// gives the collider, rigidbody and transform that were hit.
    /// </summary>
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
        /// <summary>
        /// centerOfMass starts at zero and is never computed here, whereas Unity derives it from
        /// the attached colliders unless it is set.
        /// </summary>
        public Vector3 velocity, angularVelocity, centerOfMass;
        /// <summary>
        /// This value is stored but never read in this stub, so every body gets the same discrete
        /// overlap test each step, whereas Unity uses the mode to choose continuous collision
        /// detection.
        /// </summary>
        public CollisionDetectionMode collisionDetectionMode = CollisionDetectionMode.Discrete;
        // Pending for the next step: what AddForce/AddTorque gave, by mode, and MovePosition/MoveRotation.
        [NonSerialized] Vector3 _force, _acceleration, _impulse, _velocityChange;
        [NonSerialized] Vector3 _torque, _angularAcceleration, _angularImpulse, _angularVelocityChange;
        [NonSerialized] Vector3 _movePosition;
        [NonSerialized] Quaternion _moveRotation;
        [NonSerialized] bool _hasMovePosition, _hasMoveRotation;
        // The box around the body's solid colliders, in the body's frame (Physics.Simulate sets it each step).
        [NonSerialized] internal Vector3 _boundsMin, _boundsMax;
        [NonSerialized] internal bool _hasBounds;

        public Rigidbody() { Physics.bodies.Add(this); }

        public Quaternion rotation { get { return transform.rotation; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    _force += force;
                    break;
                case ForceMode.Acceleration:
                    _acceleration += force;
                    break;
                case ForceMode.Impulse:
                    _impulse += force;
                    break;
                default:
                    _velocityChange += force;
                    break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    _torque += torque;
                    break;
                case ForceMode.Acceleration:
                    _angularAcceleration += torque;
                    break;
                case ForceMode.Impulse:
                    _angularImpulse += torque;
                    break;
                default:
                    _angularVelocityChange += torque;
                    break;
            }
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * torque, mode); }

        public void MovePosition(Vector3 position)
        {
            _movePosition = position;
            _hasMovePosition = true;
        }

        public void MoveRotation(Quaternion rotation)
        {
            _moveRotation = rotation;
            _hasMoveRotation = true;
        }

        /// <summary>
        /// Bodies never sleep in this stub, so this does nothing, whereas in Unity it wakes a
        /// sleeping body.
        /// </summary>
        public void WakeUp() { }

        // Inverse inertia applied to a world vector: inertia of a solid box around this body's colliders.
        Vector3 InverseInertia(Quaternion orientation, Vector3 value)
        {
            // Unity computes the inertia tensor from the real collider shapes, but here every body
            // counts as one box, and as a unit cube when it has no solid collider.
            Vector3 size = _hasBounds ? _boundsMax - _boundsMin : Vector3.one;
            float massTwelfth = Mathf.Max(mass, 1e-7f) / 12f;
            float squareX = size.x * size.x;
            float squareY = size.y * size.y;
            float squareZ = size.z * size.z;
            Vector3 local = Quaternion.Inverse(orientation) * value;
            local = new Vector3(
                local.x / Mathf.Max(massTwelfth * (squareY + squareZ), 1e-7f),
                local.y / Mathf.Max(massTwelfth * (squareX + squareZ), 1e-7f),
                local.z / Mathf.Max(massTwelfth * (squareX + squareY), 1e-7f));
            return orientation * local;
        }

        internal void Step(float dt)
        {
            Transform t = transform;
            if (_hasMovePosition)
                t.position = _movePosition;
            if (_hasMoveRotation)
                t.rotation = _moveRotation;
            if (!isKinematic)
            {
                float inverseMass = 1f / Mathf.Max(mass, 1e-7f);
                Vector3 gravity = useGravity ? Physics.gravity : Vector3.zero;
                velocity += (gravity + _force * inverseMass + _acceleration) * dt + _impulse * inverseMass + _velocityChange;
                velocity *= Mathf.Max(0f, 1f - drag * dt);
                Quaternion orientation = t.rotation;
                angularVelocity += (InverseInertia(orientation, _torque) + _angularAcceleration) * dt + InverseInertia(orientation, _angularImpulse) + _angularVelocityChange;
                angularVelocity *= Mathf.Max(0f, 1f - angularDrag * dt);
                if (angularVelocity.magnitude > maxAngularVelocity)
                    angularVelocity = angularVelocity.normalized * maxAngularVelocity;
                Vector3 movedCenterOfMass = t.position + orientation * centerOfMass + velocity * dt;
                float angle = angularVelocity.magnitude * dt;
                if (angle > 0f)
                {
                    orientation = Quaternion.Normalize(Quaternion.AngleAxis(angle * Mathf.Rad2Deg, angularVelocity) * orientation);
                    t.rotation = orientation;
                }
                t.position = movedCenterOfMass - orientation * centerOfMass;
            }
            _force = _acceleration = _impulse = _velocityChange = Vector3.zero;
            _torque = _angularAcceleration = _angularImpulse = _angularVelocityChange = Vector3.zero;
            _hasMovePosition = _hasMoveRotation = false;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger = false;
        public PhysicMaterial material;
        // Set by Physics.Simulate each step: the attached body and the world shape after the bodies moved.
        [NonSerialized] internal Rigidbody _body;
        [NonSerialized] internal Shape _shape;

        public Collider() { Physics.colliders.Add(this); }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        internal virtual Shape WorldShape() { return new Shape { center = transform.position, radius = 0f, isSphere = true }; }

        // Scaled, rotated half axis of a local offset from the local centre.
        internal Vector3 Axis(Vector3 center, Vector3 worldCenter, Vector3 localOffset) { return transform.TransformPoint(center + localOffset) - worldCenter; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;

        internal override Shape WorldShape()
        {
            Vector3 worldCenter = transform.TransformPoint(center);
            Shape shape = new Shape { center = worldCenter };
            Vector3 halfSize = size * 0.5f;
            shape.axes = new Vector3[3];
            shape.extents = new float[3];
            for (int i = 0; i < 3; i++)
            {
                Vector3 offset = Vector3.zero;
                offset[i] = 1f;
                Vector3 axis = Axis(center, worldCenter, offset);
                float length = axis.magnitude;
                shape.axes[i] = length > 1e-9f ? axis / length : (transform.rotation * offset);
                shape.extents[i] = Math.Abs(halfSize[i]) * length;
            }
            return shape;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Shape WorldShape()
        {
            Vector3 worldCenter = transform.TransformPoint(center);
            float scaleX = Axis(center, worldCenter, Vector3.right).magnitude;
            float scaleY = Axis(center, worldCenter, Vector3.up).magnitude;
            float scaleZ = Axis(center, worldCenter, Vector3.forward).magnitude;
            float scale = Math.Max(scaleX, Math.Max(scaleY, scaleZ));
            return new Shape { center = worldCenter, radius = Math.Abs(radius) * scale, isSphere = true };
        }
    }

    // A world-space sphere (center, radius) or oriented box (center, unit axes, half extents).
    internal struct Shape
    {
        public bool isSphere;
        public Vector3 center;
        public float radius;
        public Vector3[] axes;
        public float[] extents;

        public float BoundRadius { get { return isSphere ? radius : (float)Math.Sqrt(extents[0] * extents[0] + extents[1] * extents[1] + extents[2] * extents[2]); } }

        public Vector3 Closest(Vector3 point)
        {
            Vector3 fromCenter = point - center;
            if (isSphere)
                return fromCenter.magnitude <= radius ? point : center + fromCenter.normalized * radius;
            Vector3 closest = center;
            for (int i = 0; i < 3; i++)
                closest += axes[i] * Mathf.Clamp(Vector3.Dot(fromCenter, axes[i]), -extents[i], extents[i]);
            return closest;
        }

        // Half the length of the shape's projection on a unit axis.
        public float Project(Vector3 axis)
        {
            if (isSphere)
                return radius;
            return extents[0] * Math.Abs(Vector3.Dot(axes[0], axis)) + extents[1] * Math.Abs(Vector3.Dot(axes[1], axis)) + extents[2] * Math.Abs(Vector3.Dot(axes[2], axis));
        }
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
            public bool Equals((Collider, Collider) pair, (Collider, Collider) other)
            {
                return (ReferenceEquals(pair.Item1, other.Item1) && ReferenceEquals(pair.Item2, other.Item2)) || (ReferenceEquals(pair.Item1, other.Item2) && ReferenceEquals(pair.Item2, other.Item1));
            }

            public int GetHashCode((Collider, Collider) pair) { return RuntimeHelpers.GetHashCode(pair.Item1) ^ RuntimeHelpers.GetHashCode(pair.Item2); }
        }

        static bool Live(Component component) { return component != null && component.gameObject != null && !component.gameObject.isAsset && component.gameObject.activeInHierarchy; }
        static bool Live(Collider collider) { return Live((Component)collider) && collider.enabled; }
        static bool Dynamic(Rigidbody body) { return !ReferenceEquals(body, null) && !body.isKinematic; }
        static float InverseMass(Rigidbody body) { return Dynamic(body) ? 1f / Mathf.Max(body.mass, 1e-7f) : 0f; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 unitDirection = direction.normalized;
            if (unitDirection == Vector3.zero)
                return false;
            bool found = false;
            colliders.RemoveAll(c => c == null);
            foreach (Collider collider in colliders.ToArray())
            {
                if (!Live(collider) || (collider.isTrigger && !queriesHitTriggers) || (layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                float distance;
                Vector3 normal;
                if (RayShape(collider.WorldShape(), origin, unitDirection, out distance, out normal) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + unitDirection * distance, normal = normal, distance = distance };
                }
            }
            return found;
        }

        // Ray against a shape; a ray starting inside the shape does not hit it (as in Unity).
        static bool RayShape(Shape shape, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if (shape.isSphere)
            {
                Vector3 fromCenter = origin - shape.center;
                float along = Vector3.Dot(fromCenter, direction);
                float outside = fromCenter.sqrMagnitude - shape.radius * shape.radius;
                if (outside <= 0f || along > 0f)
                    return false;
                float discriminant = along * along - outside;
                if (discriminant < 0f)
                    return false;
                distance = -along - (float)Math.Sqrt(discriminant);
                normal = (origin + direction * distance - shape.center).normalized;
                return true;
            }
            // Slabs: the ray enters the box where it has entered all three and leaves where it leaves one.
            float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
            int enterAxis = -1;
            float enterSign = 0f;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float localOrigin = Vector3.Dot(origin - shape.center, shape.axes[i]);
                float localDirection = Vector3.Dot(direction, shape.axes[i]);
                if (Math.Abs(localOrigin) > shape.extents[i])
                    inside = false;
                if (Math.Abs(localDirection) < 1e-9f)
                {
                    if (Math.Abs(localOrigin) > shape.extents[i])
                        return false;
                    continue;
                }
                float near = (-shape.extents[i] - localOrigin) / localDirection;
                float far = (shape.extents[i] - localOrigin) / localDirection;
                if (near > far)
                {
                    float swap = near;
                    near = far;
                    far = swap;
                }
                if (near > enter)
                {
                    enter = near;
                    enterAxis = i;
                    enterSign = localDirection > 0 ? -1f : 1f;
                }
                if (far < leave)
                    leave = far;
                if (enter > leave)
                    return false;
            }
            if (inside || enterAxis < 0 || enter < 0f)
                return false;
            distance = enter;
            normal = shape.axes[enterAxis] * enterSign;
            return true;
        }

        // Signed separation of two shapes (negative = overlap), normal from a to b and a contact point.
        static float Separation(Shape a, Shape b, out Vector3 normal, out Vector3 point)
        {
            float separation;
            if (a.isSphere && b.isSphere)
            {
                Vector3 between = b.center - a.center;
                float length = between.magnitude;
                normal = length > 1e-6f ? between / length : Vector3.up;
                separation = length - a.radius - b.radius;
            }
            else if (a.isSphere || b.isSphere)
            {
                Shape sphere = a.isSphere ? a : b;
                Shape box = a.isSphere ? b : a;
                Vector3 onBox = box.Closest(sphere.center);
                Vector3 fromBox = sphere.center - onBox;
                float length = fromBox.magnitude;
                if (length > 1e-6f)
                {
                    normal = fromBox / length;
                    separation = length - sphere.radius;
                }
                else
                {
                    // The sphere's centre is inside the box: out through the nearest face.
                    int nearestAxis = 0;
                    float nearestDepth = float.MaxValue, nearestSign = 1f;
                    for (int i = 0; i < 3; i++)
                    {
                        float offset = Vector3.Dot(sphere.center - box.center, box.axes[i]);
                        float depth = box.extents[i] - Math.Abs(offset);
                        if (depth < nearestDepth)
                        {
                            nearestDepth = depth;
                            nearestAxis = i;
                            nearestSign = offset >= 0 ? 1f : -1f;
                        }
                    }
                    normal = box.axes[nearestAxis] * nearestSign;
                    separation = -(nearestDepth + sphere.radius);
                }
                if (a.isSphere)
                    normal = -normal;
            }
            else
            {
                // Separating axes: the 3 + 3 face axes of the boxes and the 9 cross products of those.
                separation = float.NegativeInfinity;
                normal = Vector3.up;
                Vector3 between = b.center - a.center;
                for (int k = 0; k < 15; k++)
                {
                    Vector3 axis = k < 3 ? a.axes[k] : k < 6 ? b.axes[k - 3] : Vector3.Cross(a.axes[(k - 6) / 3], b.axes[(k - 6) % 3]);
                    float length = axis.magnitude;
                    if (length < 1e-4f)
                        continue;
                    axis /= length;
                    float gap = Math.Abs(Vector3.Dot(between, axis)) - a.Project(axis) - b.Project(axis);
                    if (gap > separation + (k < 6 ? 0f : 1e-3f))
                    {
                        separation = gap;
                        normal = Vector3.Dot(between, axis) >= 0 ? axis : -axis;
                    }
                }
            }
            Shape small = a.BoundRadius <= b.BoundRadius ? a : b;
            Shape big = a.BoundRadius <= b.BoundRadius ? b : a;
            Vector3 onBig = big.Closest(small.center);
            point = (onBig + small.Closest(onBig)) * 0.5f;
            return separation;
        }

        public static void Simulate(float step)
        {
            if (step <= 0f)
                return;
            colliders.RemoveAll(c => c == null);
            bodies.RemoveAll(b => b == null);
            List<Collider> active = new List<Collider>();
            foreach (Collider collider in colliders)
                if (Live(collider))
                    active.Add(collider);
            List<Rigidbody> live = new List<Rigidbody>();
            foreach (Rigidbody body in bodies)
            {
                if (Live(body))
                {
                    live.Add(body);
                    body._hasBounds = false;
                }
            }

            // Body extents (for inertia) from its solid colliders, in the body's frame.
            foreach (Collider collider in active)
            {
                collider._body = collider.attachedRigidbody;
                if (collider._body == null || collider.isTrigger)
                    continue;
                Shape shape = collider.WorldShape();
                Transform bodyTransform = collider._body.transform;
                Quaternion toBody = Quaternion.Inverse(bodyTransform.rotation);
                Vector3 localCenter = toBody * (shape.center - bodyTransform.position);
                Vector3 extent = Vector3.zero;
                for (int k = 0; k < 3; k++)
                {
                    Vector3 bodyAxis = Vector3.zero;
                    bodyAxis[k] = 1f;
                    extent[k] = shape.Project(bodyTransform.rotation * bodyAxis);
                }
                Rigidbody body = collider._body;
                if (!body._hasBounds)
                {
                    body._boundsMin = localCenter - extent;
                    body._boundsMax = localCenter + extent;
                    body._hasBounds = true;
                }
                else
                {
                    body._boundsMin = Vector3.Min(body._boundsMin, localCenter - extent);
                    body._boundsMax = Vector3.Max(body._boundsMax, localCenter + extent);
                }
            }

            foreach (Rigidbody body in live)
                body.Step(step);
            foreach (Collider collider in active)
                collider._shape = collider.WorldShape();

            var now = new HashSet<(Collider, Collider)>(new PairComparer());
            var events = new List<(Collider, object)>();
            // Pairs are never filtered by layer here, whereas Unity also skips pairs whose layers
            // are set to ignore each other in the collision matrix.
            for (int i = 0; i < active.Count; i++)
            {
                Collider a = active[i];
                for (int j = i + 1; j < active.Count; j++)
                {
                    Collider b = active[j];
                    Rigidbody bodyA = a._body, bodyB = b._body;
                    if (ReferenceEquals(bodyA, bodyB))
                        continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !Dynamic(bodyA) && !Dynamic(bodyB))
                        continue;
                    if ((a._shape.center - b._shape.center).magnitude > a._shape.BoundRadius + b._shape.BoundRadius + ContactOffset)
                        continue;
                    Vector3 normal, point;
                    float separation = Separation(a._shape, b._shape, out normal, out point);
                    if (separation > (trigger ? 0f : ContactOffset))
                        continue;
                    now.Add((a, b));
                    // Only enter messages come from this stub, whereas Unity also sends
                    // OnCollisionStay/Exit and OnTriggerStay/Exit while a pair keeps touching and
                    // when it separates.
                    bool isNew = !touching.Contains((a, b));
                    if (trigger)
                    {
                        if (isNew)
                        {
                            events.Add((a, b));
                            events.Add((b, a));
                        }
                        continue;
                    }
                    float inverseMassA = InverseMass(bodyA), inverseMassB = InverseMass(bodyB), inverseMassSum = inverseMassA + inverseMassB;
                    if (separation < 0f)
                    {
                        if (inverseMassA > 0f)
                            bodyA.transform.position -= normal * (-separation * inverseMassA / inverseMassSum);
                        if (inverseMassB > 0f)
                            bodyB.transform.position += normal * (-separation * inverseMassB / inverseMassSum);
                    }
                    Vector3 velocityA = bodyA != null ? bodyA.velocity : Vector3.zero;
                    Vector3 velocityB = bodyB != null ? bodyB.velocity : Vector3.zero;
                    Vector3 relativeVelocity = velocityB - velocityA, impulse = Vector3.zero;
                    float normalSpeed = Vector3.Dot(relativeVelocity, normal);
                    if (normalSpeed < 0f)
                    {
                        // No bounce; the friction is the average of the two materials' dynamic friction.
                        float frictionA = a.material != null ? a.material.dynamicFriction : 0.6f;
                        float frictionB = b.material != null ? b.material.dynamicFriction : 0.6f;
                        float friction = (frictionA + frictionB) * 0.5f;
                        // Contact impulses change only linear velocity, and staticFriction is
                        // never read, whereas in Unity an off-centre contact also spins the bodies
                        // and static friction holds resting bodies in place.
                        float normalImpulse = -normalSpeed / inverseMassSum;
                        Vector3 tangentVelocity = relativeVelocity - normal * normalSpeed;
                        float frictionImpulse = Math.Min(tangentVelocity.magnitude / inverseMassSum, friction * normalImpulse);
                        impulse = normal * normalImpulse - tangentVelocity.normalized * frictionImpulse;
                        if (inverseMassA > 0f)
                            bodyA.velocity -= impulse * inverseMassA;
                        if (inverseMassB > 0f)
                            bodyB.velocity += impulse * inverseMassB;
                    }
                    // As PhysX, penetration is also recovered with a separating velocity, so a body resting on another keeps a small one.
                    if (separation < 0f)
                    {
                        float separatingSpeed = Math.Min(-separation / step * 0.2f, 10f);
                        if (inverseMassA > 0f)
                            bodyA.velocity -= normal * (separatingSpeed * inverseMassA / inverseMassSum);
                        if (inverseMassB > 0f)
                            bodyB.velocity += normal * (separatingSpeed * inverseMassB / inverseMassSum);
                    }
                    if (isNew)
                    {
                        // Each pair reports a single contact point here, whereas Unity can report
                        // several contacts per collision.
                        events.Add((a, new Collision { collider = b, impulse = -impulse, relativeVelocity = relativeVelocity,
                            contacts = new[] { new ContactPoint { point = point, normal = -normal, thisCollider = a } } }));
                        events.Add((b, new Collision { collider = a, impulse = impulse, relativeVelocity = -relativeVelocity,
                            contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = b } } }));
                    }
                }
            }
            touching = now;

            // Messages go to the collider's object and to its rigidbody's object when that is another one.
            foreach (var (self, info) in events)
            {
                string message = info is Collision ? "OnCollisionEnter" : "OnTriggerEnter";
                GameObject own = Live(self) ? self.gameObject : null;
                if (own != null)
                    own.SendMessage(message, info, SendMessageOptions.DontRequireReceiver);
                Rigidbody body = self._body;
                if (body != null && Live(body) && !ReferenceEquals(body.gameObject, own))
                    body.gameObject.SendMessage(message, info, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
