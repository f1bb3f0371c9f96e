/*
 * Sets SystemManager.Visible_GymNaka while a Player-tagged collider is inside this trigger, logs
 * on entry, and clears the flag on exit.
 */
using UnityEngine;



public class EnterAreaGymNakaKagu : MonoBehaviour
{

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            SystemManager.Visible_GymNaka = true;
            Debug.Log("体育館中付近");
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            SystemManager.Visible_GymNaka = false;
        }
    }
}
