// Stand-in for the Unity engine: plain physics with box colliders, rigidbodies, trigger messages
// and ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force, Acceleration, Impulse, VelocityChange
    }

    /// <summary>
    /// A box centred on the transform, sized by its lossyScale and turned with it; the world uses
    /// the box's axis-aligned bounds.
    /// </summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal Vector3 Extents
        {
            get
            {
                Vector3 half = transform.lossyScale / 2;
                Quaternion turn = transform.rotation;
                Vector3 x = turn * new Vector3(half.x, 0, 0), y = turn * new Vector3(0, half.y, 0), z = turn * new Vector3(0, 0, half.z);
                return new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
            }
        }

        /// <summary>
        /// How deep the two boxes overlap on each axis; no axis is positive when they are apart.
        /// </summary>
        internal Vector3 Overlap(Collider other)
        {
            Vector3 gap = transform.position - other.transform.position, reach = Extents + other.Extents;
            Vector3 depth = new Vector3(reach.x - Math.Abs(gap.x), reach.y - Math.Abs(gap.y), reach.z - Math.Abs(gap.z));
            return depth.x > 0 && depth.y > 0 && depth.z > 0 ? depth : Vector3.zero;
        }
    }

    public class BoxCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        internal Vector3 acceleration;

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: acceleration += force / mass; break;
                case ForceMode.Acceleration: acceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class LayerMask
    {
        /// <summary>
        /// A name missing from Host.Layers gives 1 &lt;&lt; -1, the sign bit, and Sum counts a
        /// repeated name twice; Unity's GetMask skips unknown names and ORs the bits.
        /// </summary>
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << Array.IndexOf(Host.Layers, n));
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static float bounceThreshold = 2;
        internal static readonly List<(Collider, Collider)> touching = new List<(Collider, Collider)>();

        /// <summary>
        /// The nearest collider on a layer in layerMask that the ray meets within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (Collider collider in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float near = 0, far = hitInfo.distance;
                Vector3 centre = collider.transform.position, extents = collider.Extents;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float a = (centre[i] - extents[i] - ray.origin[i]) / ray.direction[i];
                    float b = (centre[i] + extents[i] - ray.origin[i]) / ray.direction[i];
                    if (float.IsNaN(a) || float.IsNaN(b))
                    {
                        a = b = Math.Abs(ray.origin[i] - centre[i]) <= extents[i] ? near : float.NegativeInfinity;
                    }
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                // A ray that starts inside a box hits it at distance 0 here; Unity's Raycast does
                // not report colliders that contain the origin.
                if (near <= far && near < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = collider, distance = near };
                }
            }
            return hitInfo.collider != null;
        }

        private static List<Collider> Colliders() =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        /// <summary>
        /// Moves the bodies, stops them at static colliders, then sends the trigger messages.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            List<Collider> colliders = Colliders();
            // Only colliders without a Rigidbody stop bodies, so two bodies pass through each
            // other and no collision messages are sent, unlike Unity, which collides them.
            List<Collider> statics = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            foreach (Rigidbody body in Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).Where(b => !b.isKinematic).ToList())
            {
                body.velocity += (body.acceleration + (body.useGravity ? gravity : Vector3.zero)) * deltaTime;
                body.velocity *= Mathf.Clamp01(1 - body.drag * deltaTime);
                body.acceleration = Vector3.zero;
                body.transform.position += body.velocity * deltaTime;
                Collider box = body.GetComponent<Collider>();
                foreach (Collider wall in statics.Where(w => box != null && box.enabled && !box.isTrigger))
                {
                    Vector3 depth = box.Overlap(wall);
                    if (depth == Vector3.zero)
                    {
                        continue;
                    }
                    int axis = depth.x < depth.y && depth.x < depth.z ? 0 : depth.y < depth.z ? 1 : 2;
                    float side = Math.Sign(box.transform.position[axis] - wall.transform.position[axis]);
                    Vector3 push = Vector3.zero, velocity = body.velocity;
                    push[axis] = side * depth[axis];
                    body.transform.position += push;
                    if (velocity[axis] * side < 0)
                    {
                        velocity[axis] = 0;
                        body.velocity = velocity;
                    }
                }
            }

            List<(Collider, Collider)> now = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.Overlap(b) != Vector3.zero)
                    {
                        Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                        if ((bodyA != null || bodyB != null) && bodyA != bodyB)
                        {
                            now.Add((a, b));
                        }
                    }
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                if (!touching.Contains((a, b)))
                {
                    Tell(a, b, "OnTriggerEnter");
                }
                Tell(a, b, "OnTriggerStay");
            }
            foreach ((Collider a, Collider b) in touching.Except(now).ToList())
            {
                Tell(a, b, "OnTriggerExit");
            }
            touching.Clear();
            touching.AddRange(now);
        }

        /// <summary>
        /// Each side hears of the other on its own object and on its Rigidbody's object.
        /// </summary>
        private static void Tell(Collider a, Collider b, string message)
        {
            foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
            {
                if (self == null || other == null)
                {
                    continue;
                }
                Host.Send(self.gameObject, message, other);
                Rigidbody body = self.attachedRigidbody;
                if (body != null && body.gameObject != self.gameObject)
                {
                    Host.Send(body.gameObject, message, other);
                }
            }
        }
    }
}
