/*
 * Stops an enabled Swim ability on any collider tagged Character 1 that enters this trigger.
 */
using UnityEngine;
using Opsive.ThirdPersonController.Abilities;

public class SwimUnActive : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Character 1")
        {
            Swim s = other.GetComponent<Swim>();
            if (s != null && s.enabled)
            {
                s.StopAbility();
            }
        }
    }
}
