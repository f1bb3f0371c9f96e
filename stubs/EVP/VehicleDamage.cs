// Stand-in for Edy's Vehicle Physics VehicleDamage (asset not available here): counts impacts, Repair clears them.
using UnityEngine;

namespace EVP
{
    public class VehicleDamage : MonoBehaviour
    {
        public float minImpactSpeed = 1f;
        public int impactCount;
        public float damage;

        public bool isDamaged
        {
            get { return impactCount > 0; }
        }

        // Sent by the physics engine (or a test) when the car hits something.
        void OnCollisionEnter(Collision collision)
        {
            float impact = collision != null ? collision.relativeVelocity.magnitude : 0f;
            if (impact < minImpactSpeed)
            {
                return;
            }
            impactCount++;
            damage += impact;
        }

        public void Repair()
        {
            impactCount = 0;
            damage = 0f;
        }
    }
}
