/*
 * Only logs a message containing num when a Player-tagged collider enters; leaving the trigger
 * changes nothing.
 */
using UnityEngine;



public class EnterAreaSchlGenkanHitColliders : MonoBehaviour
{

    public int num = 1;

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            Debug.Log("学校玄関付近_hit" + num);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
        }

    }

}
