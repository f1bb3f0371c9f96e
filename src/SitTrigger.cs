/*
 * Hands a seat to the player's Sit ability: entering assigns Sitobj and copies the SitEventInstant
 * flag onto it, and leaving clears both unless the player is sitting.
 */
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using UnityEngine;

public class SitTrigger : MonoBehaviour
{
    [SerializeField] private SitObject Sitobj;
    public bool SitEventInstant;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && other.isTrigger == false)
        {
            // Colliders whose name contains "Dummy" are ignored.
            if (other.name.IndexOf("Dummy") == -1)
            {

                Sitobj.SitEventInstantON = SitEventInstant;         // I—¹“¯‚É‚·‚é‚©

                other.GetComponent<Sit>().SetSitObject(Sitobj);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && other.isTrigger == false)
        {
            if (other.name.IndexOf("Dummy") == -1)
            {
                Sit s = other.GetComponent<Sit>();
                // While the Sit ability is active, the seat and its flag are kept as they are.
                if (s.IsActive == false)
                {
                    other.GetComponent<Sit>().SetSitObject(null);

                    Sitobj.SitEventInstantON = false;
                }
            }
        }
    }
}
