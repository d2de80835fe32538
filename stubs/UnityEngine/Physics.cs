// Stand-in for the game engine (Unity), which cannot be had here: bodies, box colliders and their contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 linearVelocity;
        public Vector3 angularVelocity;

        public void MovePosition(Vector3 position) => transform.position = position;

        // The mass is 1, so an impulse adds itself to the velocity.
        public void AddForce(Vector3 force, ForceMode mode) => linearVelocity += force;
    }

    /// <summary>
    /// A box of the given size around its transform's position, scaled with it.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool isTrigger;
        public bool enabled = true;

        public Bounds bounds
        {
            get
            {
                Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
                return new Bounds { min = transform.position - half, max = transform.position + half };
            }
        }
    }

    public struct Bounds
    {
        public Vector3 min, max;
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public ContactPoint[] contacts { get; }

        internal Collision(GameObject other, Vector3 normal)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { normal = normal } };
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Engine.Active<Collider>().Where(c => c.enabled).ToList();

        /// <summary>
        /// Sweeps the box from center along direction and reports the first collider that it meets.
        /// </summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (Collider collider in Colliders())
            {
                // The box meets the collider where its centre enters the collider grown by the box's half size.
                Bounds bounds = collider.bounds;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float from = center[axis], step = direction[axis];
                    float low = bounds.min[axis] - halfExtents[axis], high = bounds.max[axis] + halfExtents[axis];
                    if (step == 0)
                    {
                        if (from <= low || from >= high) exit = float.NegativeInfinity;
                        continue;
                    }
                    enter = Math.Max(enter, Math.Min((low - from) / step, (high - from) / step));
                    exit = Math.Min(exit, Math.Max((low - from) / step, (high - from) / step));
                }
                // A collider that the box starts in is not met.
                if (enter >= 0 && enter < exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform is not null;
        }

        /// <summary>
        /// Moves the bodies, keeps them out of walls and tells both sides of each pair that has begun to overlap.
        /// </summary>
        internal static void Simulate()
        {
            foreach (Rigidbody body in Engine.Active<Rigidbody>().Where(b => !b.isKinematic).ToList())
                body.transform.position += body.linearVelocity * Time.deltaTime;
            List<Collider> colliders = Colliders();
            List<Rigidbody> bodies = colliders.Select(c => c.GetComponent<Rigidbody>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = bodies[i], bodyB = bodies[j];
                    if (bodyA is null && bodyB is null || !Overlap(a.bounds, b.bounds, out Vector3 normal, out float depth)) continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && bodyB is null && !bodyA.isKinematic) a.transform.position += normal * depth;
                    if (!trigger && bodyA is null && !bodyB.isKinematic) b.transform.position -= normal * depth;
                    if (overlapping.Contains((a, b))) continue;
                    if (trigger)
                    {
                        Send(a, "OnTriggerEnter", b);
                        Send(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Send(a, "OnCollisionEnter", new Collision(b.gameObject, normal));
                        Send(b, "OnCollisionEnter", new Collision(a.gameObject, normal * -1));
                    }
                }
            overlapping = now;
        }

        // Disabled behaviours are told too.
        static void Send(Collider to, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, message, argument);
        }

        // The normal points from b towards a along the axis of least overlap; touching is not overlapping.
        static bool Overlap(Bounds a, Bounds b, out Vector3 normal, out float depth)
        {
            normal = Vector3.zero;
            depth = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float below = a.max[axis] - b.min[axis], above = b.max[axis] - a.min[axis];
                if (below <= 0 || above <= 0) return false;
                if (Math.Min(below, above) >= depth) continue;
                depth = Math.Min(below, above);
                normal = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0) * (below < above ? -1 : 1);
            }
            return true;
        }
    }
}
