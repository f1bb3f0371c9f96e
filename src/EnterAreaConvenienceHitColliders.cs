/*
 * Sets one of two SystemManager visibility flags while the player's solid collider is inside this
 * trigger and clears it on exit; num chooses flag 1 or 2.
 */
using UnityEngine;



public class EnterAreaConvenienceHitColliders : MonoBehaviour
{

    public int num = 1;

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player") && !collider.isTrigger)
        {
            // Any num other than 1 or 2 changes nothing, and trigger colliders on the player are
            // ignored.
            if (num == 1)
            {
                SystemManager.Visible_ConvenienceSyohinCollHit1 = true;
            }

            if (num == 2)
            {
                SystemManager.Visible_ConvenienceSyohinCollHit2 = true;
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player") && !collider.isTrigger)
        {
            if (num == 1)
            {
                SystemManager.Visible_ConvenienceSyohinCollHit1 = false;
            }

            if (num == 2)
            {
                SystemManager.Visible_ConvenienceSyohinCollHit2 = false;
            }
        }
    }
}
