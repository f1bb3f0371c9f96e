// Stand-in for the Opsive Third Person Controller kit's Ability base: start/stop lifecycle run by the character controller, plus the game's indicator members.
using UnityEngine;

namespace Opsive.ThirdPersonController.Abilities
{
    public class Ability : MonoBehaviour
    {
        public enum AbilityStartType { Automatic, Manual, ButtonDown, DoublePress, LongPress }
        public enum AbilityStopType { Automatic, Manual, ButtonUp, ButtonToggle }

        [SerializeField] protected AbilityStartType m_StartType = AbilityStartType.Manual;
        [SerializeField] protected AbilityStopType m_StopType = AbilityStopType.Manual;
        [SerializeField] protected string m_InputName = "Action";
        [SerializeField] protected Sprite m_Indicator;
        [Tooltip("Prompt shown while the ability can be started")]
        public GameObject m_TextIndicator;

        protected RigidbodyCharacterController m_Controller;
        protected AnimatorMonitor m_AnimatorMonitor;
        protected Transform m_Transform;
        private bool m_Active;

        public AbilityStartType StartType { get { return m_StartType; } set { m_StartType = value; } }
        public AbilityStopType StopType { get { return m_StopType; } set { m_StopType = value; } }
        public string InputName { get { return m_InputName; } set { m_InputName = value; } }
        public bool IsActive { get { return m_Active; } }

        protected virtual void Awake()
        {
            m_Transform = transform;
            m_Controller = GetComponent<RigidbodyCharacterController>();
            m_AnimatorMonitor = GetComponent<AnimatorMonitor>();
            if (m_Controller != null)
            {
                m_Controller.RegisterAbility(this);
            }
        }

        // Awake may not have run yet when another script drives this ability.
        private void EnsureReferences()
        {
            if (m_Transform == null)
            {
                m_Transform = transform;
            }
            if (m_Controller == null)
            {
                m_Controller = GetComponent<RigidbodyCharacterController>();
            }
            if (m_AnimatorMonitor == null)
            {
                m_AnimatorMonitor = GetComponent<AnimatorMonitor>();
            }
        }

        public virtual bool CanStartAbility()
        {
            return true;
        }

        public virtual bool CanStopAbility()
        {
            return true;
        }

        // Starts the ability now; RigidbodyCharacterController.TryStartAbility asks CanStartAbility first.
        public virtual void StartAbility()
        {
            if (m_Active)
            {
                return;
            }
            EnsureReferences();
            m_Active = true;
            if (m_Controller != null)
            {
                m_Controller.RegisterAbility(this);
            }
            AbilityStarted();
        }

        public virtual void StopAbility()
        {
            if (!m_Active)
            {
                return;
            }
            EnsureReferences();
            m_Active = false;
            AbilityStopped();
        }

        protected virtual void AbilityStarted()
        {
            ChangeIndicator(false);
            if (m_AnimatorMonitor != null)
            {
                m_AnimatorMonitor.DetermineStates();
            }
        }

        protected virtual void AbilityStopped()
        {
            if (m_AnimatorMonitor != null)
            {
                m_AnimatorMonitor.DetermineStates();
            }
        }

        // False when the ability moves the character itself, so the controller leaves the movement alone.
        public virtual bool Move()
        {
            return true;
        }

        public virtual string GetDestinationState(int layer)
        {
            return string.Empty;
        }

        public void SetIndicator(Sprite indicator)
        {
            m_Indicator = indicator;
        }

        public Sprite GetIndicator()
        {
            return m_Indicator;
        }

        public virtual void ChangeIndicator(bool show)
        {
            if (m_TextIndicator != null)
            {
                m_TextIndicator.SetActive(show);
            }
        }
    }
}
