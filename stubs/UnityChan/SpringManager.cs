// Stand-in for UnityChan's SpringManager and SpringBone (asset not available here): the bones keep the spring force set on them.
using UnityEngine;

namespace UnityChan
{
    public class SpringManager : MonoBehaviour
    {
        public SpringBone[] springBones = new SpringBone[0];
    }

    public class SpringBone : MonoBehaviour
    {
        public Vector3 springForce = Vector3.zero;
    }
}
