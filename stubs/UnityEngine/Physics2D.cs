// Stand-in for the Unity engine: 2D physics (bodies that move by gravity and their velocities; colliders, joints and
// effectors as plain value holders; contacts raised only when the host reports one; queries on the colliders' bounds).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }
    public enum RigidbodySleepMode2D { StartAwake = 1, StartAsleep = 2 }
    public enum CapsuleDirection2D { }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public RigidbodyType2D bodyType;
        public bool simulated = true;
        public bool freezeRotation;
        public RigidbodyConstraints2D constraints;
        public CollisionDetectionMode2D collisionDetectionMode;
        public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
        public Vector2 centerOfMass;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0f, 0f, value);
        }

        public void MovePosition(Vector2 position) => this.position = position;
        public void MoveRotation(float angle) => rotation = angle;

        // Forces change the velocity (Force over one fixed step); Physics2D.Simulate moves the body by it.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            angularVelocity += torque / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        public void WakeUp() { }

        // One step of dt: a dynamic body is pulled by gravity and slowed by its drags; a body that is not static moves
        // by its velocities, save along what its constraints freeze.
        internal void Step(float dt)
        {
            if (bodyType == RigidbodyType2D.Static || !simulated) return;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity = (velocity + Physics2D.gravity * gravityScale * dt) * (1f / (1f + dt * drag));
                angularVelocity *= 1f / (1f + dt * angularDrag);
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0f;
            if (freezeRotation || (constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0f;
            if (velocity != Vector2.zero) position += velocity * dt;
            if (angularVelocity != 0f) rotation += angularVelocity * dt;
        }
    }

    public class PhysicsMaterial2D : Object { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        // The axis-aligned box around the shape (in local units at offset) as the transform places it.
        public virtual Bounds bounds => LocalBox(Vector2.zero);

        protected Bounds LocalBox(Vector2 halfSize)
        {
            var t = transform;
            var b = new Bounds(t.TransformPoint(offset), Vector3.zero);
            b.Encapsulate(t.TransformPoint(offset + new Vector2(-halfSize.x, -halfSize.y)));
            b.Encapsulate(t.TransformPoint(offset + new Vector2(halfSize.x, -halfSize.y)));
            b.Encapsulate(t.TransformPoint(offset + new Vector2(-halfSize.x, halfSize.y)));
            b.Encapsulate(t.TransformPoint(offset + new Vector2(halfSize.x, halfSize.y)));
            return b;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds => LocalBox(size * 0.5f);
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public CapsuleDirection2D direction;
        public override Bounds bounds => LocalBox(size * 0.5f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public override Bounds bounds => LocalBox(new Vector2(radius, radius));
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        public override Bounds bounds
        {
            get
            {
                if (points.Length == 0) return base.bounds;
                var t = transform;
                var b = new Bounds(t.TransformPoint(points[0] + offset), Vector3.zero);
                foreach (var p in points) b.Encapsulate(t.TransformPoint(p + offset));
                return b;
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    // Delivered to OnCollision*2D; the host or a test builds one with the public constructor.
    public class Collision2D
    {
        public Collider2D collider { get; }
        public Vector2 relativeVelocity { get; }
        public ContactPoint2D[] contacts { get; }

        public Collision2D(Collider2D collider, Vector2 relativeVelocity, params ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts ?? new ContactPoint2D[0];
        }

        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    [Serializable]
    public struct JointMotor2D
    {
        public float maxMotorTorque;
    }

    [Serializable]
    public struct JointAngleLimits2D
    {
        public float min;
        public float max;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
        public Vector2 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public JointMotor2D motor;
        public JointAngleLimits2D limits;
    }

    public class Effector2D : Behaviour
    {
        public int colliderMask = -1;
    }

    public class PointEffector2D : Effector2D
    {
        public float forceMagnitude;
        public float forceVariation;
    }

    public class BuoyancyEffector2D : Effector2D { }

    // Queries test the bounds of enabled colliders on active objects. Stand-in-only host API: Contact(a, b, end), the
    // contact between two colliders as the engine reports one (no shapes are swept, so contacts come from the host).
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        // Each fixed step (Engine.RunFrame), after FixedUpdate: the bodies on active objects move.
        internal static void Simulate(float dt)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(dt);
        }

        // The contact of the enabled colliders of a and b starts (or ends), each pair both ways: OnTriggerEnter2D (Exit)
        // where either is a trigger, else OnCollisionEnter2D (Exit) with the relative velocity of their bodies and
        // points on each next to the other. A moving a is first placed at b, where its flight would meet it. Null when
        // the contact was made, else what stopped it.
        public static string Contact(GameObject a, GameObject b, bool end = false)
        {
            Collider2D[] collidersA = Enabled(a), collidersB = Enabled(b);
            if (collidersA.Length == 0 || collidersB.Length == 0) return "No enabled 2D collider on " + (collidersA.Length == 0 ? a.name : b.name);
            Rigidbody2D bodyA = collidersA[0].attachedRigidbody, bodyB = collidersB[0].attachedRigidbody;
            if (!end && bodyA != null && bodyA.velocity != Vector2.zero)
                bodyA.transform.position += collidersB[0].bounds.ClosestPoint(collidersA[0].bounds.center) - collidersA[0].bounds.center;
            Vector2 velocity = (bodyB != null ? bodyB.velocity : Vector2.zero) - (bodyA != null ? bodyA.velocity : Vector2.zero);
            // Triggers first: a trigger around a solid shape is met before the shape.
            foreach (bool triggers in new[] { true, false })
                foreach (var ca in collidersA)
                    foreach (var cb in collidersB)
                    {
                        if ((ca.isTrigger || cb.isTrigger) != triggers || !ca.isActiveAndEnabled || !cb.isActiveAndEnabled) continue;
                        if (triggers)
                        {
                            Send(ca, end ? "OnTriggerExit2D" : "OnTriggerEnter2D", cb);
                            Send(cb, end ? "OnTriggerExit2D" : "OnTriggerEnter2D", ca);
                            continue;
                        }
                        var points = new[]
                        {
                            new ContactPoint2D { point = cb.bounds.ClosestPoint(ca.bounds.center) },
                            new ContactPoint2D { point = ca.bounds.ClosestPoint(cb.bounds.center) },
                        };
                        Send(ca, end ? "OnCollisionExit2D" : "OnCollisionEnter2D", new Collision2D(cb, velocity, points));
                        Send(cb, end ? "OnCollisionExit2D" : "OnCollisionEnter2D", new Collision2D(ca, -velocity, points));
                    }
            return null;
        }

        static Collider2D[] Enabled(GameObject go) => Array.FindAll(go.GetComponents<Collider2D>(), c => c.isActiveAndEnabled);

        // To the collider's object and, if another, to its body's object.
        static void Send(Collider2D to, string message, object value)
        {
            to.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            var body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) body.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }

        // No shapes are swept, so there is no collision to ignore.
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true) { }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }

        internal static bool Overlaps(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -5)
        {
            var list = new List<Collider2D>();
            foreach (var c in Colliders(layerMask))
                if (((Vector2)c.bounds.ClosestPoint(point) - point).sqrMagnitude <= radius * radius) list.Add(c);
            return list.ToArray();
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -5)
        {
            var box = new Bounds(point, size);
            var list = new List<Collider2D>();
            foreach (var c in Colliders(layerMask))
                if (Overlaps(c.bounds, box)) list.Add(c);
            return list.ToArray();
        }

        public static Collider2D[] OverlapCapsuleAll(Vector2 point, Vector2 size, CapsuleDirection2D direction, float angle, int layerMask = -5) =>
            OverlapBoxAll(point, size, angle, layerMask);

        // Hits along the segment, nearest first.
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = -5)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = end - start;
            float len = d.magnitude;
            foreach (var c in Colliders(layerMask))
            {
                var b = c.bounds;
                b.Expand(new Vector3(0f, 0f, float.MaxValue));
                float dist;
                if (len <= 0f)
                {
                    if (!b.Contains(start)) continue;
                    dist = 0f;
                }
                else if (!b.IntersectRay(new Ray(start, d), out dist) || dist > len) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = dist });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }
}
