/*
 * While a non-trigger Player collider is inside, its GenericAction type is Danberu; leaving sets
 * it back to None.
 */
using UnityEngine;
using Opsive.ThirdPersonController.Abilities;

public class DanbelTrigger : MonoBehaviour
{

    void OnTriggerEnter(Collider other){
        // Trigger colliders are skipped, so only the player's solid collider changes the type.
        if(other.isTrigger || !other.CompareTag("Player")){
            return;
        }
        GenericAction GAction = other.GetComponent<GenericAction>();
        GAction.type = GenericAction.Type.Danberu;
    }

    void OnTriggerExit(Collider other){
        if(other.isTrigger || !other.CompareTag("Player")){
            return;
        }
        GenericAction GAction = other.GetComponent<GenericAction>();
        GAction.type = GenericAction.Type.None;
    }

}
