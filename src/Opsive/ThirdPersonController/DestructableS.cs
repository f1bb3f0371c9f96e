using UnityEngine;

namespace Opsive.ThirdPersonController
{
    /// <summary>
    /// Something that hurts what it collides with (the base of CarAttack): the hit object's Health
    /// takes m_DamageAmount and is pushed away from the contact, or a loose body without Health is
    /// pushed. The originator is never hurt by its own hit.
    /// </summary>
    public class DestructableS : MonoBehaviour
    {
        [SerializeField] [Tooltip("The damage dealt on a hit")] protected float m_DamageAmount = 10f;
        [SerializeField] [Tooltip("The push given to the hit object")] protected float m_ImpactForce = 5f;

        protected void Collide(GameObject originator, Transform collisionTransform, Vector3 collisionPoint, Vector3 collisionNormal, bool destroy)
        {
            bool own = originator != null && collisionTransform.IsChildOf(originator.transform);
            if (!own)
            {
                var force = -collisionNormal * m_ImpactForce;
                var health = collisionTransform.GetComponentInParent<Health>();
                if (health != null)
                {
                    health.Damage(m_DamageAmount, collisionPoint, force, 0f, originator, collisionTransform.gameObject);
                }
                else
                {
                    var body = collisionTransform.GetComponentInParent<Rigidbody>();
                    if (body != null)
                    {
                        body.AddForceAtPosition(force, collisionPoint);
                    }
                }
            }
            if (destroy)
            {
                Destroy(gameObject);
            }
        }
    }
}
