// Stand-in for the Opsive Third Person Controller kit's SimpleTurret: turns toward its target and fires its projectile, plus the game's speed and attack setters.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class SimpleTurret : MonoBehaviour
    {
        [SerializeField] protected Transform m_Target;
        [SerializeField] protected Transform m_TurretHead;
        [SerializeField] protected Transform m_FirePoint;
        [SerializeField] protected GameObject m_Projectile;
        [SerializeField] protected float m_RotationSpeed = 50f;
        [SerializeField] protected float m_FireRate = 1f;
        [SerializeField] protected float m_ProjectileSpeed = 20f;

        private float m_LastFireTime = float.NegativeInfinity;

        public Transform Target { get { return m_Target; } }
        public float RotationSpeed { get { return m_RotationSpeed; } }

        public void SetRotationSpeed(float speed)
        {
            m_RotationSpeed = speed;
        }

        public void AttackStart(Transform target)
        {
            m_Target = target;
            enabled = true;
        }

        protected virtual void Update()
        {
            if (m_Target == null)
            {
                return;
            }
            var head = m_TurretHead != null ? m_TurretHead : transform;
            var direction = m_Target.position - head.position;
            if (direction.sqrMagnitude > 0.0001f)
            {
                head.rotation = Quaternion.RotateTowards(head.rotation, Quaternion.LookRotation(direction), m_RotationSpeed * Time.deltaTime);
            }
            if (m_Projectile != null && m_FireRate > 0f && Time.time - m_LastFireTime >= 1f / m_FireRate)
            {
                m_LastFireTime = Time.time;
                var firePoint = m_FirePoint != null ? m_FirePoint : head;
                var projectile = ObjectPool.Instantiate(m_Projectile, firePoint.position, firePoint.rotation);
                var body = projectile.GetComponent<Rigidbody>();
                if (body != null)
                {
                    body.velocity = firePoint.forward * m_ProjectileSpeed;
                }
                var component = projectile.GetComponent<Projectile>();
                if (component != null)
                {
                    component.Initialize(gameObject);
                }
            }
        }
    }
}
