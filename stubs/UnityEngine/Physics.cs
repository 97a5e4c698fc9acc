// Stand-in for Unity's physics (Unity is not on these machines): bodies that move by their
// velocity each physics step, sphere colliders, and overlap and ray queries on layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }

        /// <summary>The body's mass is 1.</summary>
        public void AddForce(Vector3 force, ForceMode mode) =>
            linearVelocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;

        private void PhysicsStep() => position += linearVelocity * Time.fixedDeltaTime;
    }

    /// <summary>A sphere around the object's position plus center.</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal Vector3 Center => transform.position + center;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int layerMask) =>
            Engine.Live().Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
                .SelectMany(g => g._components.OfType<Collider>()).Where(c => c.enabled);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => Vector3.Distance(c.Center, position) <= radius + c.radius).ToArray();

        /// <summary>The nearest collider on the layers that the ray enters within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 toCenter = c.Center - origin;
                float along = Vector3.Dot(toCenter, d);
                float miss = toCenter.sqrMagnitude - along * along;
                if (miss > c.radius * c.radius) continue;
                float distance = Math.Max(0f, along - MathF.Sqrt(c.radius * c.radius - miss));
                if (distance <= maxDistance && (hitInfo.collider == null || distance < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = distance };
            }
            return hitInfo.collider != null;
        }
    }
}
