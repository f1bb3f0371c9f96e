// Stand-in for Edy's Vehicle Physics VehicleAudio, VehicleStandardInput and VehicleCameraController (asset not available here): switched on and off, keep what is set.
using UnityEngine;

namespace EVP
{
    public class VehicleAudio : MonoBehaviour
    {
    }

    public class VehicleStandardInput : MonoBehaviour
    {
    }

    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target;
    }
}
