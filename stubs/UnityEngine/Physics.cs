// Stand-in for the Unity engine (UnityEngine): colliders, ray casts against sphere and box colliders
// in 3D and box colliders in 2D, and plain rigidbodies (forces are recorded, not simulated).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>
        /// Only this object's own Rigidbody is found here, unlike Unity, which also looks up the
        /// parent chain for one.
        /// </summary>
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

        /// <summary>The distance along a unit ray to where it enters the collider; a ray starting inside finds nothing.</summary>
        internal virtual bool Cast(Vector3 origin, Vector3 dir, out float distance)
        {
            distance = 0f;
            return false;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override bool Cast(Vector3 origin, Vector3 dir, out float distance)
        {
            distance = 0f;
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 c = transform.TransformPoint(center);
            Vector3 oc = origin - c;
            if (oc.sqrMagnitude <= r * r)
                return false;
            float b = Vector3.Dot(oc, dir);
            float disc = b * b - (oc.sqrMagnitude - r * r);
            if (disc < 0f)
                return false;
            distance = -b - (float)Math.Sqrt(disc);
            return distance >= 0f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Cast(Vector3 origin, Vector3 dir, out float distance)
        {
            distance = 0f;
            Vector3 o = transform.InverseTransformPoint(origin) - center;
            Vector3 d = transform.InverseTransformPoint(origin + dir) - center - o;
            float[] ro = { o.x, o.y, o.z }, rd = { d.x, d.y, d.z }, half = { size.x / 2f, size.y / 2f, size.z / 2f };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(rd[i]) < 1e-9f)
                {
                    if (Math.Abs(ro[i]) > half[i])
                        return false;
                    continue;
                }
                float t1 = (-half[i] - ro[i]) / rd[i], t2 = (half[i] - ro[i]) / rd[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                enter = Math.Max(enter, t1);
                exit = Math.Min(exit, t2);
            }
            distance = enter;
            return enter <= exit && enter >= 0f;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (GameObject go in Host.Objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                foreach (Component c in go.components.ToArray())
                {
                    Collider col = c as Collider;
                    float d;
                    if (col == null || !col.enabled || !col.Cast(origin, dir, out d) || d > best)
                        continue;
                    best = d;
                    found = true;
                    hitInfo = new RaycastHit { collider = col, distance = d, point = origin + dir * d };
                }
            }
            return found;
        }
    }

    public class Collider2D : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        internal virtual bool Contains(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        internal override bool Contains(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return Math.Abs(local.x - offset.x) <= size.x / 2f && Math.Abs(local.y - offset.y) <= size.y / 2f;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>Finds the 2D collider under the origin on the masked layers; the nearest to the camera (lowest z) wins, then the newest.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = ~(1 << 2))
        {
            // Only the origin point is tested here, and direction and distance are ignored, unlike
            // Unity, which casts along direction up to distance and reports the first collider
            // crossed.
            RaycastHit2D hit = new RaycastHit2D();
            float bestZ = float.PositiveInfinity;
            foreach (GameObject go in Host.Objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                foreach (Component c in go.components)
                {
                    Collider2D col = c as Collider2D;
                    if (col == null || !col.enabled || !col.Contains(origin))
                        continue;
                    float z = col.transform.position.z;
                    if (z <= bestZ)
                    {
                        bestZ = z;
                        hit = new RaycastHit2D { collider = col, point = origin };
                    }
                }
            }
            return hit;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool freezeRotation;
        public bool isKinematic;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Acceleration is divided by mass here like Force, unlike Unity, where Acceleration
            // ignores mass, and the velocity changes at once rather than at the next physics step.
            velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1f) : force * Time.fixedDeltaTime / mass;
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            // The radius is ignored, the push does not fall off with distance, and any positive
            // upwardsModifier adds a fixed 0.1 upward, unlike Unity, which scales the force by
            // distance within the radius and pushes nothing beyond it.
            Vector3 away = (transform.position - explosionPosition).normalized + Vector3.up * (upwardsModifier > 0f ? 0.1f : 0f);
            AddForce(away * explosionForce);
        }
    }
}
