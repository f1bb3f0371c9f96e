// Stand-in for RootMotion FinalIK's LookAtIK (asset not available here): keeps its solver's head bone and target.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class LookAtIK : MonoBehaviour
    {
        public IKSolverLookAt solver = new IKSolverLookAt();
    }

    [System.Serializable]
    public class IKSolverLookAt
    {
        [System.Serializable]
        public class LookAtBone
        {
            public Transform transform;
        }

        // Null until a head bone is assigned.
        public LookAtBone head;
        public Transform target;
    }
}
