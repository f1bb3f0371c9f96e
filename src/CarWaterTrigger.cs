/*
 * Deals 100000 damage to a still-alive car entering this trigger, sparing wrecks repeated hits.
 */
using UnityEngine;

public class CarWaterTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Car")
        {
            CarHealth xCarHealth = other.GetComponentInParent<CarHealth>();
            if (xCarHealth != null && xCarHealth.CurrentHealth > 0)
            {
                xCarHealth.Damage(100000, transform.position, Vector3.zero);
            }
        }   
    }
}
