// Stand-in for UnityEngine.AI (NavMesh): the agent holds its destination and settings, Warp/Move move the
// transform, and the whole world counts as walkable navmesh (area "Walkable"). Own plain code: no path
// finding and no steering; each frame an agent with a path, not stopped, moves its transform in a straight line
// toward its destination at its speed, facing the way it goes, and its path ends at its stopping distance.
using System;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        // Unity's built-in areas, then the game's areas (NavMeshLayer: Lava 8 = area 3 ... FootPrint 128 = area 7).
        static readonly string[] s_Areas = { "Walkable", "Not Walkable", "Jump", "Lava", "Poison", "Ice", "Heat", "FootPrint" };
        const int WalkableMask = 1;

        // The baked navmesh is not there: a host or a test may mark boxes of the world with one of the areas (a poison
        // swamp, lava...); a position inside one samples as walkable and that area.
        static System.Collections.Generic.List<(Bounds box, int area)> s_Marked = new System.Collections.Generic.List<(Bounds, int)>();
        public static void MarkArea(Bounds box, string areaName) { s_Marked.Add((box, GetAreaFromName(areaName))); }

        public static int GetAreaFromName(string areaName) { return Array.IndexOf(s_Areas, areaName); }
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            bool found = (areaMask & WalkableMask) != 0;
            int mask = WalkableMask;
            foreach (var m in s_Marked) if (m.box.Contains(sourcePosition)) mask |= 1 << m.area;
            hit = found ? new NavMeshHit { position = sourcePosition, normal = Vector3.up, mask = mask, hit = true } : new NavMeshHit { distance = float.PositiveInfinity };
            return found;
        }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_Corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool autoBraking = true;
        public bool updateRotation = true;
        public int areaMask = NavMesh.AllAreas;
        public int avoidancePriority = 50;
        public float height = 2f;
        public bool isStopped;
        Vector3 m_Destination, m_NextPosition, m_Velocity;
        [SerializeField] bool m_UpdatePosition = true;
        bool m_HasPath;
        NavMeshPath m_Path = new NavMeshPath();

        public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            NavMesh.CalculatePath(transform.position, target, areaMask, m_Path);
            return true;
        }
        public bool hasPath
        {
            get
            {
                if (m_HasPath && (transform.position - m_Destination).magnitude <= Mathf.Max(stoppingDistance, 0.0001f)) m_HasPath = false;
                return m_HasPath;
            }
        }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public bool isOnNavMesh { get { return true; } }
        public bool updatePosition
        {
            get { return m_UpdatePosition; }
            set { if (m_UpdatePosition && !value) m_NextPosition = transform.position; m_UpdatePosition = value; }
        }
        public Vector3 nextPosition
        {
            get { return updatePosition ? transform.position : m_NextPosition; }
            set { m_NextPosition = value; if (updatePosition) transform.position = value; }
        }

        /// The engine's part, once a frame after the scripts' Update: every enabled agent on an active object moves.
        internal static void MoveAgents()
        {
            foreach (NavMeshAgent agent in EngineLoop.FindObjects(typeof(NavMeshAgent), false)) agent.Step(Time.deltaTime);
        }

        void Step(float deltaTime)
        {
            var way = m_Destination - transform.position;
            float left = way.magnitude - stoppingDistance;
            if (!hasPath || isStopped || !m_UpdatePosition || left <= 0f) { m_Velocity = Vector3.zero; return; }
            m_Velocity = way.normalized * speed;
            transform.position += way.normalized * Mathf.Min(speed * deltaTime, left);
            if (updateRotation && (way.x != 0f || way.z != 0f)) transform.rotation = Quaternion.LookRotation(new Vector3(way.x, 0f, way.z));
        }

        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }
        public void ResetPath() { m_HasPath = false; m_Path.ClearCorners(); }
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_NextPosition = newPosition;
            ResetPath();
            return true;
        }
        public void Move(Vector3 offset)
        {
            if (m_UpdatePosition) transform.position += offset;
            else m_NextPosition += offset;
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public Vector3 size = Vector3.one;
        public float height = 1f;
    }
}
