// Stand-in for the game engine's physics: every collider is the axis-aligned box of its object's
// position and localScale. Rays, sphere casts and overlaps meet those boxes; bodies fall and move by
// their velocity each step, and a body whose box starts to overlap another collider sends
// OnCollisionEnter to both objects. No collision response beyond that.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        internal bool live => enabled && !destroyed && gameObject.activeInHierarchy;

        internal Vector3 min(float grow) => transform.position - half(grow);
        internal Vector3 max(float grow) => transform.position + half(grow);

        /// <summary>
        /// Half extents come from localScale alone, ignoring rotation, parent scale and the
        /// collider's own size and centre, so every collider is an axis-aligned box here; Unity
        /// uses the collider's real shape in world space.
        /// </summary>
        Vector3 half(float grow)
        {
            Vector3 s = transform.localScale * 0.5f;
            return new Vector3(Math.Abs(s.x) + grow, Math.Abs(s.y) + grow, Math.Abs(s.z) + grow);
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public struct LayerMask
    {
        int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;

        /// <summary>
        /// Velocity changes at once here in both modes; Unity stores the force and changes velocity
        /// only at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;

        /// <summary>power * (1 - d / radius) along the line from the explosion, lowered by upwardsModifier, to the body.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier, ForceMode mode = ForceMode.Force)
        {
            float d = (transform.position - explosionPosition).magnitude;
            if (d <= explosionRadius)
            {
                Vector3 away = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
                AddForce(away * explosionForce * (1 - d / explosionRadius), mode);
            }
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders(int layerMask) => Engine.scene.ToList()
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.live && (layerMask & (1 << c.gameObject.layer)) != 0);

        /// <summary>
        /// The default mask ~0 takes every layer here; Unity's default leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0) =>
            SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask);

        /// <summary>The nearest box, grown by radius, that the ray enters within maxDistance; a ray from inside a box does not meet it.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 lo = c.min(radius), hi = c.max(radius);
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-9f)
                    {
                        if (origin[i] < lo[i] || origin[i] > hi[i])
                        {
                            exit = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float t0 = (lo[i] - origin[i]) / dir[i], t1 = (hi[i] - origin[i]) / dir[i];
                    if (Math.Min(t0, t1) > enter)
                    {
                        enter = Math.Min(t0, t1);
                        axis = i;
                    }
                    exit = Math.Min(exit, Math.Max(t0, t1));
                }
                if (axis < 0 || enter < 0 || enter > exit || enter > maxDistance || (hitInfo.collider != null && enter >= hitInfo.distance))
                {
                    continue;
                }
                var normal = new Vector3(axis == 0 ? -Math.Sign(dir.x) : 0, axis == 1 ? -Math.Sign(dir.y) : 0, axis == 2 ? -Math.Sign(dir.z) : 0);
                hitInfo = new RaycastHit { point = origin + dir * enter - normal * radius, normal = normal, distance = enter, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Colliders(~0).Where(c =>
        {
            Vector3 lo = c.min(0), hi = c.max(0);
            var nearest = new Vector3(Math.Clamp(position.x, lo.x, hi.x), Math.Clamp(position.y, lo.y, hi.y), Math.Clamp(position.z, lo.z, hi.z));
            return (nearest - position).sqrMagnitude <= radius * radius;
        }).ToArray();

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 alo = a.min(0), ahi = a.max(0), blo = b.min(0), bhi = b.max(0);
            return alo.x < bhi.x && blo.x < ahi.x && alo.y < bhi.y && blo.y < ahi.y && alo.z < bhi.z && blo.z < ahi.z;
        }

        /// <summary>Moves the free bodies, then tells both objects of each new overlap of a body's collider.</summary>
        internal static void Step()
        {
            List<Rigidbody> bodies = Engine.scene.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Rigidbody>()).ToList();
            foreach (Rigidbody rb in bodies.Where(b => !b.isKinematic))
            {
                if (rb.useGravity)
                {
                    // Gravity is a fixed 9.81 downward here; Unity takes it from the settable
                    // Physics.gravity.
                    rb.velocity += Vector3.up * -9.81f * Time.fixedDeltaTime;
                }
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
            List<Collider> all = Colliders(~0).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in bodies.SelectMany(b => b.gameObject.components.OfType<Collider>()).Where(c => c.live))
            {
                foreach (Collider b in all.Where(b => b.gameObject != a.gameObject && Overlap(a, b)))
                {
                    now.Add((a, b));
                    if (!contacts.Contains((a, b)) && !contacts.Contains((b, a)) && !now.Contains((b, a)))
                    {
                        Tell(a.gameObject, b);
                        Tell(b.gameObject, a);
                    }
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Tell(GameObject g, Collider other)
        {
            var collision = new Collision { gameObject = other.gameObject, collider = other };
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(m => m.running).ToList())
            {
                m.Send("OnCollisionEnter", collision);
            }
        }
    }
}
