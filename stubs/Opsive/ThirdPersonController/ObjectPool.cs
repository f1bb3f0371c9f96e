// Stand-in for the Opsive Third Person Controller kit's ObjectPool: spawning and returning objects through Object.Instantiate/Destroy.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class ObjectPool : MonoBehaviour
    {
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Object.Instantiate(original, position, rotation);
        }

        // Spawn is the networked form of Instantiate; without a network it creates the object locally.
        public static GameObject Spawn(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position, rotation);
        }

        public static void Destroy(GameObject instance)
        {
            if (instance != null)
            {
                Object.Destroy(instance);
            }
        }
    }
}
