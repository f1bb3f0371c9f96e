// Stand-in for the Opsive Third Person Controller kit's Projectile, Grenade and Explosion: thrown objects that damage Health they hit or explode after a time.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class Projectile : MonoBehaviour
    {
        [SerializeField] protected float m_DamageAmount = 10f;
        [SerializeField] protected float m_ImpactForce = 5f;
        [SerializeField] protected float m_Lifespan = 10f;
        [SerializeField] protected GameObject m_Explosion;

        protected GameObject m_Originator;

        protected virtual bool ExplodeOnImpact { get { return true; } }

        public virtual void Initialize(GameObject originator)
        {
            m_Originator = originator;
            CancelInvoke(nameof(Expire));
            if (m_Lifespan > 0f)
            {
                Invoke(nameof(Expire), m_Lifespan);
            }
        }

        private void Expire()
        {
            Explode();
        }

        // Spawns the explosion (if any) here and removes the projectile.
        protected void Explode()
        {
            CancelInvoke(nameof(Expire));
            if (m_Explosion != null)
            {
                var explosion = ObjectPool.Instantiate(m_Explosion, transform.position, transform.rotation);
                var component = explosion.GetComponent<Explosion>();
                if (component != null)
                {
                    component.Explode(m_Originator);
                }
            }
            ObjectPool.Destroy(gameObject);
        }

        protected virtual void OnCollisionEnter(Collision collision)
        {
            if (!ExplodeOnImpact)
            {
                return;
            }
            var health = collision.gameObject.GetComponentInParent<Health>();
            if (health != null)
            {
                var body = GetComponent<Rigidbody>();
                Vector3 force = body != null ? body.velocity.normalized * m_ImpactForce : Vector3.zero;
                health.Damage(m_DamageAmount, transform.position, force, 0f, m_Originator, collision.gameObject);
            }
            Explode();
        }
    }

    // Thrown with ApplyThrowForce; explodes when its lifespan ends.
    public class Grenade : Projectile
    {
        public void ApplyThrowForce(GameObject originator, Vector3 velocity, Vector3 torque)
        {
            Initialize(originator);
            var body = GetComponent<Rigidbody>();
            if (body != null)
            {
                body.velocity = velocity;
                body.angularVelocity = torque;
            }
        }

        // A grenade bounces off what it hits; only its lifespan ends it.
        protected override bool ExplodeOnImpact { get { return false; } }
    }

    public class Explosion : MonoBehaviour
    {
        [SerializeField] protected float m_Radius = 5f;
        [SerializeField] protected float m_DamageAmount = 50f;
        [SerializeField] protected float m_ImpactForce = 10f;
        [SerializeField] protected float m_Lifespan = 3f;

        // Damages every Health within the radius, weaker toward the edge, then removes itself after its lifespan.
        public virtual void Explode(GameObject originator)
        {
            var center = transform.position;
            // This stub checks every Health in the scene by its transform position; the kit's
            // Explosion finds targets by their colliders within the radius, filtered by layer.
            foreach (var health in FindObjectsOfType<Health>())
            {
                if (!health.isActiveAndEnabled)
                {
                    continue;
                }
                var offset = health.transform.position - center;
                float distance = offset.magnitude;
                if (distance > m_Radius)
                {
                    continue;
                }
                float scale = m_Radius > 0f ? 1f - distance / m_Radius : 1f;
                health.Damage(m_DamageAmount * scale, center, offset.normalized * m_ImpactForce * scale, m_Radius, originator, health.gameObject);
            }
            if (m_Lifespan > 0f)
            {
                Destroy(gameObject, m_Lifespan);
            }
        }
    }
}
