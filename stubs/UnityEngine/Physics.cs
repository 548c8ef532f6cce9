// Stand-in for the Unity engine's 2D physics (Rigidbody2D, colliders, Collision2D, Physics2D): a
// Dynamic, simulated body falls under gravity and moves with its velocity; contacts come from the
// host (Engine.Contact), there is no collision detection.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, mass = 1;
        public float gravityScale = 1;
        public bool simulated = true;
        public RigidbodyType2D bodyType;

        /// <summary>A force applied over one physics step of 0.02 s.</summary>
        public void AddForce(Vector2 force) { velocity += force * (0.02f / mass); }
        public void AddTorque(float torque) { angularVelocity += torque * 0.02f / mass; }

        internal void Step(float dt)
        {
            if (!simulated || bodyType != RigidbodyType2D.Dynamic) return;
            velocity.y -= 9.81f * gravityScale * dt;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class HingeJoint2D : Behaviour
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        /// <summary>The receiving object's own collider, as in Unity.</summary>
        public Collider2D otherCollider;
        public ContactPoint2D[] contacts;

        internal Collision2D(GameObject other, Collider2D own, Vector2 point)
        {
            gameObject = other;
            otherCollider = own;
            contacts = new[] { new ContactPoint2D { point = point } };
        }
    }

    public static class Physics2D
    {
        /// <summary>Enabled colliders of active objects whose centre lies within the radius.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Engine.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider2D>())
                .Where(c => c.enabled && Vector2.Distance(c.transform.position, point) <= radius)
                .ToArray();
        }
    }
}
