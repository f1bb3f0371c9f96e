using System;
using Opsive.ThirdPersonController.Abilities;
using UnityEngine;

/// <summary>
/// While the player is inside this zone, its GenericAction type is set to this zone's action, and
/// it is reset to None on exit.
/// </summary>
public class ActionTrigger : MonoBehaviour
{
    [SerializeField]
    private GenericAction.Type atype;
    
    private void OnTriggerEnter(Collider other)
    {
        // Trigger colliders on the player are skipped, so only its solid collider sets the action.
        if (!other.isTrigger && other.CompareTag("Player"))
        {
            
            // This assumes every Player-tagged collider carries a GenericAction on the same
            // object.
            GenericAction a = other.GetComponent<GenericAction>();
            a.type = atype;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.isTrigger && other.CompareTag("Player"))
        {
            GenericAction a = other.GetComponent<GenericAction>();
            // Exit always resets to None, even if another zone the player is still inside set the
            // type.
            a.type = GenericAction.Type.None;
        }
    }
}
