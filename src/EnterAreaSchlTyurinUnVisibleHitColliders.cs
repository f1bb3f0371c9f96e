/*
 * Marks slot num of SystemManager.Visible_SchlTyurinCollHits true while the player is inside this
 * trigger and false on exit, so num must be a valid index into that array.
 */
using UnityEngine;



public class EnterAreaSchlTyurinUnVisibleHitColliders : MonoBehaviour
{

    public int num = 0;

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            SystemManager.Visible_SchlTyurinCollHits[num] = true;
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            SystemManager.Visible_SchlTyurinCollHits[num] = false;
        }
    }
}
