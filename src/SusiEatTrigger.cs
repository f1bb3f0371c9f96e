/*
 * Sets up the player's GenericAction to eat a sushi piece while the player stands in the trigger,
 * and resets it on exit.
 */
using UnityEngine;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;

public class SusiEatTrigger : MonoBehaviour
{
    [SerializeField] GameObject SushiObj;
    public Type type;

    public enum Type
    {
        Tokujou,Jou,Nami,WasabiYamamori,WasabiGunkan,SakanaHone
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Debug.Log("SusiEatTrigger SushiObj.activeSelf=" + SushiObj.activeSelf);
            // A piece that has already been eaten and is inactive is not offered again.
            if (!SushiObj.activeSelf) return;
            GenericAction ga = other.GetComponent<GenericAction>();
            if (ga != null)
            {
                ga.type = GenericAction.Type.EatSushi;
                // GenericAction reads StopOnSitEnd and DisableObject, and the piece to hide is
                // this trigger's SushiObj.
                ga.StopOnSitEnd = true;
                ga.DisableObject = SushiObj;
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            GenericAction ga = other.GetComponent<GenericAction>();
            if (ga != null)
            {
                // Only the type is reset; StopOnSitEnd and DisableObject keep their values.
                ga.type = GenericAction.Type.None;
            }
        }
    }
}
