/*
 * Sets SystemManager.Visible_Bijutu3F while a Player-tagged collider is inside this trigger, logs
 * on entry, and clears the flag on exit.
 */
using UnityEngine;



public class EnterAreaSchl3F2 : MonoBehaviour
{

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            SystemManager.Visible_Bijutu3F = true;
            Debug.Log("3階美術室付近");
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            SystemManager.Visible_Bijutu3F = false;
        }
    }
}
