// Stand-in for the Opsive Third Person Controller kit's Health: shield then health take damage, events on damage and death, healing up to the maximum.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class Health : MonoBehaviour
    {
        [SerializeField] protected bool m_Invincible;
        [SerializeField] protected float m_MaxHealth = 100f;
        /// <summary>
        /// The shield never regenerates in this stub; the kit's Health can refill it after a wait.
        /// </summary>
        [SerializeField] protected float m_MaxShield;
        [SerializeField] protected bool m_DeactivateOnDeath;
        [SerializeField] protected float m_DeactivateOnDeathDelay;

        private float m_CurrentHealth;
        private float m_CurrentShield;
        private int m_InitializedFor;

        public bool Invincible { get { return m_Invincible; } set { m_Invincible = value; } }
        public float MaxHealth { get { return m_MaxHealth; } set { m_MaxHealth = value; } }
        public float MaxShield { get { return m_MaxShield; } set { m_MaxShield = value; } }

        public float CurrentHealth
        {
            get { Initialize(); return m_CurrentHealth; }
        }

        public float CurrentShield
        {
            get { Initialize(); return m_CurrentShield; }
        }

        protected virtual void Awake()
        {
            Initialize();
            EventHandler.RegisterEvent(gameObject, "OnRespawn", OnRespawn);
        }

        protected virtual void OnDestroy()
        {
            EventHandler.UnregisterEvent(gameObject, "OnRespawn", OnRespawn);
        }

        private void Initialize()
        {
            // Instance ids differ between an object and its Instantiate copy, so a copy starts afresh.
            if (m_InitializedFor != GetInstanceID())
            {
                m_InitializedFor = GetInstanceID();
                m_CurrentHealth = m_MaxHealth;
                m_CurrentShield = m_MaxShield;
            }
        }

        public bool IsAlive()
        {
            return CurrentHealth > 0f;
        }

        protected void SetHealthAmount(float amount)
        {
            Initialize();
            m_CurrentHealth = Mathf.Clamp(amount, 0f, m_MaxHealth);
            EventHandler.ExecuteEvent<float>(gameObject, "OnHealthAmountChange", m_CurrentHealth);
        }

        public void SetShieldAmount(float amount)
        {
            Initialize();
            m_CurrentShield = Mathf.Max(0f, amount);
            EventHandler.ExecuteEvent<float>(gameObject, "OnHealthShieldAmountChange", m_CurrentShield);
        }

        public void Damage(float amount, Vector3 position, Vector3 force)
        {
            Damage(amount, position, force, 0f, null, null);
        }

        public virtual void Damage(float amount, Vector3 position, Vector3 force, float radius, GameObject attacker, GameObject hitGameObject)
        {
            Initialize();
            if (m_Invincible || !IsAlive() || amount <= 0f)
            {
                return;
            }
            if (m_CurrentShield > 0f)
            {
                float absorbed = Mathf.Min(m_CurrentShield, amount);
                m_CurrentShield -= absorbed;
                amount -= absorbed;
                EventHandler.ExecuteEvent<float>(gameObject, "OnHealthShieldAmountChange", m_CurrentShield);
            }
            if (amount > 0f)
            {
                m_CurrentHealth = Mathf.Max(0f, m_CurrentHealth - amount);
                EventHandler.ExecuteEvent<float>(gameObject, "OnHealthAmountChange", m_CurrentHealth);
            }
            var body = GetComponent<Rigidbody>();
            if (body != null && force != Vector3.zero)
            {
                body.AddForceAtPosition(force, position);
            }
            EventHandler.ExecuteEvent<float, Vector3, Vector3, GameObject>(gameObject, "OnHealthDamageDetails", amount, position, force, attacker);
            EventHandler.ExecuteEvent<float>(gameObject, "OnHealthDamage", amount);
            if (m_CurrentHealth <= 0f)
            {
                Die(position, force, attacker);
            }
        }

        protected virtual void Die(Vector3 position, Vector3 force, GameObject attacker)
        {
            EventHandler.ExecuteEvent<Vector3, Vector3, GameObject>(gameObject, "OnDeathDetails", position, force, attacker);
            EventHandler.ExecuteEvent(gameObject, "OnDeath");
            if (m_DeactivateOnDeath)
            {
                if (m_DeactivateOnDeathDelay > 0f)
                {
                    Invoke(nameof(Deactivate), m_DeactivateOnDeathDelay);
                }
                else
                {
                    Deactivate();
                }
            }
        }

        private void Deactivate()
        {
            gameObject.SetActive(false);
        }

        public virtual void Heal(float amount)
        {
            Initialize();
            if (amount <= 0f)
            {
                return;
            }
            m_CurrentHealth = Mathf.Min(m_MaxHealth, m_CurrentHealth + amount);
            EventHandler.ExecuteEvent<float>(gameObject, "OnHealthAmountChange", m_CurrentHealth);
        }

        // Full health and shield again when the object respawns.
        protected virtual void OnRespawn()
        {
            m_InitializedFor = GetInstanceID();
            m_CurrentHealth = m_MaxHealth;
            m_CurrentShield = m_MaxShield;
            EventHandler.ExecuteEvent<float>(gameObject, "OnHealthAmountChange", m_CurrentHealth);
        }
    }
}
