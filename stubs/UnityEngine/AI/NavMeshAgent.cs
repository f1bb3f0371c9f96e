// Stand-in for UnityEngine.AI's navigation (no navmesh is baked here): the agent keeps its settings and destination without moving; NavMesh queries find nothing.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];
        public Vector3[] corners => (Vector3[])m_Corners.Clone();
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
        public int GetCornersNonAlloc(Vector3[] results)
        {
            int n = Mathf.Min(results.Length, m_Corners.Length);
            System.Array.Copy(m_Corners, results, n);
            return n;
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) { hit = new NavMeshHit { position = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity), distance = float.PositiveInfinity }; return false; }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path) { path.ClearCorners(); return false; }
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask) { hit = new NavMeshHit { position = sourcePosition }; return false; }
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask) { hit = default; return false; }
        public static float avoidancePredictionTime { get; set; } = 2f;
        public static int pathfindingIterationsPerFrame { get; set; } = 100;
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private Vector3 m_NextPosition;
        private NavMeshPath m_Path = new NavMeshPath();

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool autoBraking { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public bool isStopped { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool updateUpAxis { get; set; } = true;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public int avoidancePriority { get; set; } = 50;
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public int agentTypeID { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 desiredVelocity => Vector3.zero;
        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public bool isOnOffMeshLink => false;
        public NavMeshPathStatus pathStatus => m_Path.status;

        public bool isOnNavMesh => enabled && gameObject != null && gameObject.activeInHierarchy;

        public Vector3 destination
        {
            get => m_Destination;
            set => SetDestination(value);
        }

        public Vector3 steeringTarget => hasPath ? m_Destination : transform.position;
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;

        public Vector3 nextPosition
        {
            get => updatePosition ? transform.position : m_NextPosition;
            set
            {
                m_NextPosition = value;
                if (updatePosition) transform.position = value;
            }
        }

        public NavMeshPath path
        {
            get
            {
                NavMeshPath p = new NavMeshPath { m_Corners = m_Path.m_Corners, status = m_Path.status };
                return p;
            }
            set => SetPath(value);
        }

        // Recorded as a straight path from where the agent stands; nothing walks it.
        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            m_Destination = target;
            m_Path.m_Corners = new[] { transform.position, target };
            m_Path.status = NavMeshPathStatus.PathComplete;
            hasPath = true;
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            if (!isOnNavMesh || path == null || path.m_Corners.Length == 0) { ResetPath(); return false; }
            m_Path.m_Corners = (Vector3[])path.m_Corners.Clone();
            m_Path.status = path.status;
            m_Destination = path.m_Corners[path.m_Corners.Length - 1];
            hasPath = true;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { return NavMesh.CalculatePath(transform.position, targetPosition, areaMask, path); }

        public void ResetPath()
        {
            hasPath = false;
            m_Path.ClearCorners();
        }

        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_NextPosition = newPosition;
            return true;
        }

        public void Move(Vector3 offset)
        {
            if (updatePosition) transform.position += offset;
            else m_NextPosition += offset;
        }

        public bool FindClosestEdge(out NavMeshHit hit) { return NavMesh.FindClosestEdge(transform.position, out hit, areaMask); }
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) { return NavMesh.Raycast(transform.position, targetPosition, out hit, areaMask); }
    }

}
