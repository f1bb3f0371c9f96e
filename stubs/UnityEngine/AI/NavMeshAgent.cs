// Stand-in for UnityEngine.AI's navigation (no navmesh is baked here): the agent keeps its settings and destination without moving; NavMesh queries find nothing.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private Vector3 m_NextPosition;
        private NavMeshPath m_Path = new NavMeshPath();

        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public bool updatePosition { get; set; } = true;
        public float height { get; set; } = 2f;
        public bool hasPath { get; private set; }

        public bool isOnNavMesh => enabled && gameObject != null && gameObject.activeInHierarchy;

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

        public void ResetPath()
        {
            hasPath = false;
            m_Path.ClearCorners();
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_NextPosition = newPosition;
            return true;
        }
    }
}
