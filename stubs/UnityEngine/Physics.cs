// Stand-in for Unity's physics: rigidbodies that integrate their motion each frame, colliders, and
// box raycasts. There is no collision detection: the driver reports contacts (StandIn.Trigger/Collide).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D { None, FreezeRotation }

    public class Rigidbody2D : Component
    {
        const float FixedStep = 0.02f;    // a force acts over one physics step, as in Unity
        Vector2 force;
        float torque;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        public RigidbodyConstraints2D constraints { get; set; }

        public void AddForce(Vector2 force) => this.force += force;
        public void AddTorque(float torque) => this.torque += torque;

        internal void Step(float dt)
        {
            // Gravity is fixed at 9.81 downward here, scaled by gravityScale. Unity takes it from
            // the settable Physics2D.gravity, whose default is that value.
            velocity += force * (FixedStep / mass) + new Vector2(0, -9.81f * gravityScale * dt);
            force = default;
            if (constraints == RigidbodyConstraints2D.FreezeRotation) angularVelocity = 0;
            else angularVelocity += torque * FixedStep / mass * Mathf.Rad2Deg;
            torque = 0;
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0) transform.Rotate(0, 0, angularVelocity * dt);
        }
    }

    public class Collider : Component { }
    public class Collider2D : Component { }

    public struct ContactPoint2D
    {
        public ContactPoint2D(Vector2 point) => this.point = point;
        public Vector2 point { get; }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider, ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint2D[] contacts { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        // Tests the ray against each active collider's box: its position, plus or minus half its scale.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            foreach (Collider c in StandIn.FindAll<Collider>())
            {
                if (!c.gameObject.activeInHierarchy) continue;
                Vector3 center = c.transform.position, half = c.transform.lossyScale * 0.5f;
                float near = 0, far = maxDistance;
                if (Slab(origin.x, d.x, center.x, Math.Abs(half.x), ref near, ref far)
                    && Slab(origin.y, d.y, center.y, Math.Abs(half.y), ref near, ref far)
                    && Slab(origin.z, d.z, center.z, Math.Abs(half.z), ref near, ref far))
                    hits.Add(new RaycastHit { collider = c });
            }
            return hits.ToArray();
        }

        static bool Slab(float o, float d, float center, float half, ref float near, ref float far)
        {
            float min = center - half, max = center + half;
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
