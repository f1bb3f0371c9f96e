// Stand-in for Cinemachine's namespace (package not available here): the game only imports it, no virtual camera is used.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour
    {
    }
}
