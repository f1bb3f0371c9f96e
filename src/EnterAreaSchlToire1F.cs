/*
 * Sets SystemManager.Visible_SchlToire1F while a collider matched by CompareTag("Player") is
 * inside this trigger, logs on entry, and clears the flag on exit.
 */
using UnityEngine;



public class EnterAreaSchlToire1F : MonoBehaviour
{

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            SystemManager.Visible_SchlToire1F = true;
            Debug.Log("1Fトイレ付近");
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            SystemManager.Visible_SchlToire1F = false;
        }
    }
}
