using System;
using Opsive.ThirdPersonController.Abilities;
using UnityEngine;

/// <summary>
/// While the player is inside this zone, its GenericAction type is set to this zone's action, and
/// it is reset to None on exit unless another zone has set its own since.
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
            // Exit resets to None only while the type is still this zone's, so a zone entered
            // since keeps its action.
            if (a.type == atype)
            {
                a.type = GenericAction.Type.None;
            }
        }
    }
}
