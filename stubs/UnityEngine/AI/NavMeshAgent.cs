// Stand-in for UnityEngine.AI's navigation (no navmesh is baked here): the agent keeps its settings without moving.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public bool updatePosition { get; set; } = true;
        public float height { get; set; } = 2f;
        public bool hasPath { get; private set; }

        public bool isOnNavMesh => enabled && gameObject != null && gameObject.activeInHierarchy;

        // The agent only records that it has a path; nothing walks it.
        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }
    }
}
