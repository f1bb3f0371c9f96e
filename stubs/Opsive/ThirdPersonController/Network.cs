// Stand-in for the Opsive Third Person Controller kit's networking pieces: NetworkMonitor is a UNet NetworkBehaviour (its serialization hooks are the base's), NetworkEventManager a plain component.
using UnityEngine;
using UnityEngine.Networking;

namespace Opsive.ThirdPersonController
{
    public class NetworkMonitor : NetworkBehaviour { }

    public class NetworkEventManager : MonoBehaviour { }
}
