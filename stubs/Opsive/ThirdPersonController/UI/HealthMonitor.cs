// Stand-in for the Opsive Third Person Controller kit's UI HealthMonitor: shows the attached character's health and shield on sliders.
using UnityEngine;
using UnityEngine.UI;

namespace Opsive.ThirdPersonController.UI
{
    public class HealthMonitor : MonoBehaviour
    {
        [SerializeField] protected GameObject m_Character;
        [SerializeField] protected Slider m_HealthSlider;
        [SerializeField] protected Slider m_ShieldSlider;

        private GameObject m_EventCharacter;
        private Health m_Health;

        protected virtual void Start()
        {
            if (m_Character != null && m_EventCharacter == null)
            {
                AttachCharacter(m_Character);
            }
        }

        protected virtual void OnDestroy()
        {
            Detach();
        }

        private void Detach()
        {
            if (m_EventCharacter != null)
            {
                EventHandler.UnregisterEvent<float>(m_EventCharacter, "OnHealthAmountChange", OnHealthAmountChange);
                EventHandler.UnregisterEvent<float>(m_EventCharacter, "OnHealthShieldAmountChange", OnShieldAmountChange);
            }
            m_EventCharacter = null;
            m_Health = null;
        }

        // Follows a new character: listens to its health events and shows its current values.
        public void AttachCharacter(GameObject character)
        {
            Detach();
            m_Character = character;
            if (character == null)
            {
                return;
            }
            m_EventCharacter = character;
            m_Health = character.GetComponent<Health>();
            EventHandler.RegisterEvent<float>(character, "OnHealthAmountChange", OnHealthAmountChange);
            EventHandler.RegisterEvent<float>(character, "OnHealthShieldAmountChange", OnShieldAmountChange);
            if (m_Health != null)
            {
                OnHealthAmountChange(m_Health.CurrentHealth);
                OnShieldAmountChange(m_Health.CurrentShield);
            }
        }

        private void OnHealthAmountChange(float amount)
        {
            if (m_HealthSlider != null && m_Health != null)
            {
                m_HealthSlider.maxValue = m_Health.MaxHealth;
                m_HealthSlider.value = amount;
            }
        }

        private void OnShieldAmountChange(float amount)
        {
            if (m_ShieldSlider != null && m_Health != null)
            {
                m_ShieldSlider.maxValue = m_Health.MaxShield;
                m_ShieldSlider.value = amount;
            }
        }
    }
}
