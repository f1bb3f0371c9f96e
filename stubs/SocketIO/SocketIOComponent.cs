// Stand-in for the SocketIO asset's namespace (asset not available here): the game only imports it; no connection is ever made.
using UnityEngine;

namespace SocketIO
{
    public class SocketIOComponent : MonoBehaviour
    {
    }
}
