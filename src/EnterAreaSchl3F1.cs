/*
 * Sets SystemManager.Visible_Seitokai3F while a MainCamera-tagged collider, rather than the
 * player, is inside this trigger; logs on entry and clears on exit.
 */
using UnityEngine;



public class EnterAreaSchl3F1 : MonoBehaviour
{

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "MainCamera")
        {
            SystemManager.Visible_Seitokai3F = true;
            Debug.Log("3階生徒会室付近");
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "MainCamera")
        {
            SystemManager.Visible_Seitokai3F = false;
        }
    }
}
