/*
 * Sets SystemManager.Visible_Kateika2F while a Player-tagged collider is inside this trigger, logs
 * on entry, and clears the flag again on exit.
 */
using UnityEngine;



public class EnterAreaSchl2F1 : MonoBehaviour
{

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            SystemManager.Visible_Kateika2F = true;
            Debug.Log("2F家庭科室付近");
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            SystemManager.Visible_Kateika2F = false;
        }
    }
}
