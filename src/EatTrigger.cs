/*
 * Sets up the player's GenericAction ability while the player is in this trigger. On entry it sets
 * the action type, turns on StopOnSitEnd and hands over this object as DisableObject. For sit
 * points it also gives the player's Sit ability the SitObject found among the parents. On exit it
 * resets the type to None and clears the object.
 */
using UnityEngine;
using Opsive.ThirdPersonController.Abilities;


public class EatTrigger : MonoBehaviour
{

    public GenericAction.Type type;
    public bool OnSit;


    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!this.gameObject.activeSelf) { return; }

            var genericAction = other.GetComponent<GenericAction>();
            if (genericAction != null)
            {
                genericAction.type = type;
                genericAction.StopOnSitEnd = true;
                genericAction.DisableObject = this.gameObject;

                //座れる時座れるカメラに設定
                if (OnSit)
                {
                    var sitObject = GetComponentInParent<Opsive.ThirdPersonController.SitObject>();
                    if (sitObject != null)
                    {
                        var sit = other.GetComponent<Sit>();
                        if (sit != null)
                        {
                            sit.m_SitObject = sitObject;
                        }
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            var genericAction = other.GetComponent<GenericAction>();
            if (genericAction != null)
            {
                genericAction.type = GenericAction.Type.None;
                genericAction.DisableObject = null;
                if (OnSit)
                {
                    // A sit trigger turns off its own collider once the player leaves, so no
                    // further enter events reach it.
                    GetComponent<Collider>().enabled = false;
                }
            }
        }
    }
}
