// Stand-in for Unity's 3D physics: colliders (world bounds from the transform and their own shape),
// Rigidbody, Collision, RaycastHit, LayerMask (a fixed layer table) and the Physics queries, which test the
// enabled colliders on active GameObjects by their world bounds. Own plain code: the physics step moves a
// non-kinematic body by its velocity; nothing else (gravity, drag, collisions) is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the layer names the game asks for, from 8 upward.
        static readonly string[] s_Names = Table();
        static string[] Table()
        {
            var n = new string[32];
            n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
            n[8] = "Tree"; n[9] = "MapCollider"; n[10] = "PlayerVsBackGround";
            return n;
        }

        int m_Mask;
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Names, layerName); }
    }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public PhysicMaterial material { get { return sharedMaterial ?? (sharedMaterial = new PhysicMaterial()); } set { sharedMaterial = value; } }

        // The collider's box in its own transform's space.
        internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox;
                Vector3 min = local.min, max = local.max;
                var b = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
                return b;
            }
        }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Physics.Cast(this, ray, 0f, maxDistance, out hitInfo); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBox { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// The sphere is tested as its enclosing cube in every query, unlike Unity, which tests the
        /// true sphere.
        /// </summary>
        internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * (2f * radius)); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        internal override Bounds LocalBox
        {
            get
            {
                Vector3 size = Vector3.one * (2f * radius);
                size[Mathf.Clamp(direction, 0, 2)] = Mathf.Max(height, 2f * radius);
                return new Bounds(center, size);
            }
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        Vector3 m_Velocity;
        internal override Bounds LocalBox { get { return new Bounds(center, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius)); } }

        public CollisionFlags Move(Vector3 motion)
        {
            // Moves by the whole motion with no collision test and always reports Below, unlike
            // Unity, which sweeps the capsule, stops at obstacles and returns the sides it
            // actually touched.
            transform.position += motion;
            m_Velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.Below;
        }
    }

    public class Cloth : Component
    {
        public void ClearTransformMotion() { }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        Vector3 m_Velocity;
        bool m_Sleeping;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set
            {
                if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) value.x = 0f;
                if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) value.y = 0f;
                if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) value.z = 0f;
                m_Velocity = value;
            }
        }
        public Vector3 angularVelocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float m = Mathf.Max(mass, 1e-7f);
            // The velocity changes at once, unlike Unity, which applies the force during the next
            // physics step; VelocityChange falls into the default case.
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / m); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / m; break;
                default: velocity += force; break;
            }
            m_Sleeping = false;
        }
        public void Sleep() { m_Sleeping = true; m_Velocity = Vector3.zero; angularVelocity = Vector3.zero; }

        /// The engine's physics step, once a frame after FixedUpdate: each non-kinematic body on an active object moves by its velocity.
        internal static void MoveBodies()
        {
            foreach (Rigidbody body in EngineLoop.FindObjects(typeof(Rigidbody), false))
                if (!body.isKinematic) body.transform.position += body.m_Velocity * Time.deltaTime;
        }
    }

    public struct ContactPoint
    {
        internal Vector3 m_Point;
        public Vector3 point { get { return m_Point; } }
    }

    // Nothing makes collisions here; whoever calls OnCollisionEnter builds one for the other collider.
    public class Collision
    {
        readonly Collider m_Collider;
        readonly Vector3 m_RelativeVelocity;

        public Collision(Collider collider, Vector3 relativeVelocity = default(Vector3))
        {
            m_Collider = collider;
            m_RelativeVelocity = relativeVelocity;
        }
        public Collider collider { get { return m_Collider; } }
        public GameObject gameObject { get { return m_Collider == null ? null : m_Collider.gameObject; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        Vector3 m_Point, m_Normal;
        float m_Distance;
        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        public static bool queriesHitTriggers = true;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        { return Casts(new Ray(origin, direction), 0f, maxDistance, layerMask, queryTriggerInteraction).Count > 0; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        { return First(Casts(new Ray(origin, direction), 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo); }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        { return Casts(ray, 0f, maxDistance, layerMask, queryTriggerInteraction).Count > 0; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        { return First(Casts(ray, 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var found = new List<Collider>();
            foreach (var c in Candidates(layerMask, queryTriggerInteraction))
                if (c.bounds.SqrDistance(position) <= radius * radius) found.Add(c);
            return found.ToArray();
        }

        static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger)) yield return c;
        }

        static List<RaycastHit> Casts(Ray ray, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Candidates(layerMask, q))
                if (Cast(c, ray, radius, maxDistance, out var hit)) hits.Add(hit);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }
        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        // A cast does not report a collider it starts inside (Unity's rule); the sphere cast widens the box.
        internal static bool Cast(Collider c, Ray ray, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Bounds b = c.bounds;
            if (radius > 0f) b.Expand(radius * 2f);
            // The ray is tested against the axis-aligned world bounds only, unlike Unity, which
            // intersects the exact collider shape.
            if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > maxDistance) return false;
            Vector3 p = ray.GetPoint(d), local = p - b.center, e = b.extents, n = Vector3.zero;
            int axis = 0;
            float best = -1f;
            for (int i = 0; i < 3; i++)
            {
                float r = e[i] > 0f ? Mathf.Abs(local[i]) / e[i] : 0f;
                if (r > best) { best = r; axis = i; }
            }
            // The normal is the box face whose axis has the largest offset relative to its extent;
            // a hit at local (0.5, 0.2, 0) on extents (0.5, 0.5, 0.5) gives ratios 1, 0.4, 0 and
            // so normal (1, 0, 0).
            n[axis] = Mathf.Sign(local[axis]);
            hit = new RaycastHit { m_Collider = c, point = radius > 0f ? c.bounds.ClosestPoint(p) : p, normal = n, distance = d };
            return true;
        }
    }
}
