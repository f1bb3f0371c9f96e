/*
 * Sets SystemManager.Visible_GymDoor while a Player-tagged collider is inside this trigger, logs
 * on entry, and clears the flag on exit.
 */
using UnityEngine;



public class EnterAreaGymDoor : MonoBehaviour
{

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            SystemManager.Visible_GymDoor = true;
            Debug.Log("体育館付近");
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            SystemManager.Visible_GymDoor = false;
        }
    }
}
