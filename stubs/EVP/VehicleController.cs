// Stand-in for Edy's Vehicle Physics VehicleController (asset not available here): keeps its throttle input and the game's broken flag.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float throttleInput;
        // Added by the game: set while the car is wrecked, so it cannot be driven.
        public bool BrokenFlag;
    }
}
