/*
 * Sets SystemManager.Visible_Hoken1F while a Player-tagged collider is inside this trigger, logs
 * on entry, and clears the flag on exit.
 */
using UnityEngine;



public class EnterAreaSchl1F4 : MonoBehaviour
{

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            SystemManager.Visible_Hoken1F = true;
            Debug.Log("1F保健室付近");
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            SystemManager.Visible_Hoken1F = false;
        }
    }
}
