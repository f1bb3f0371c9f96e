/*
 * Deals 100000 damage to a still-alive car that collides with this object, so a wreck is not hit
 * again.
 */
using UnityEngine;

public class CarWaterCollider : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Car")
        {
            CarHealth xCarHealth = collision.collider.GetComponentInParent<CarHealth>();
            if (xCarHealth != null && xCarHealth.CurrentHealth>0)
            {
                xCarHealth.Damage(100000, transform.position, Vector3.zero);
            }
        }
    }
}
