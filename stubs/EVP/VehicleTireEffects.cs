// Stand-in for Edy's Vehicle Physics VehicleTireEffects (asset not available here), with the game's seat type and siren added.
using UnityEngine;

namespace EVP
{
    public class VehicleTireEffects : MonoBehaviour
    {
        // Added by the game: which seat layout the car uses.
        public enum SeatType
        {
            Keitora,
            Miniban,
            Sports
        }

        public SeatType seatType;
        // Added by the game: the siren state and the light objects that show it.
        public bool sirenON;
        public GameObject[] sirenObjects = new GameObject[0];

        public void SirenOFF()
        {
            sirenON = false;
            if (sirenObjects == null)
            {
                return;
            }
            foreach (GameObject obj in sirenObjects)
            {
                if (obj != null)
                {
                    obj.SetActive(false);
                }
            }
        }
    }
}
