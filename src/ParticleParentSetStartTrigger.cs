/*
 * Plays ParticleObj at this trigger when a non-trigger collider tagged Player enters, moving the
 * effect under this transform first, and stops its emission when that collider leaves.
 */
using UnityEngine;

public class ParticleParentSetStartTrigger : MonoBehaviour
{
    public GameObject ParticleObj;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!other.isTrigger)
            {

                // Reparenting and zeroing the local pose moves the effect to this trigger, so an
                // effect shared by several triggers plays at whichever was entered last.
                ParticleObj.transform.SetParent(transform);
                ParticleObj.transform.localPosition = Vector3.zero;
                ParticleObj.transform.localRotation = Quaternion.identity;
                ParticleObj.SetActive(true);
                ParticleObj.GetComponent<ParticleSystem>().Play();

            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!other.isTrigger)
            {

                // StopEmitting halts new particles on the effect and its children but lets live
                // ones finish instead of clearing them at once.
                ParticleObj.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
        }
    }
}
