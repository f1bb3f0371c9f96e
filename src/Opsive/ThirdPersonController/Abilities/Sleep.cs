using UnityEngine;

namespace Opsive.ThirdPersonController.Abilities
{
    /// <summary>
    /// Lies down on the bed (SleepObject) whose trigger the character is in and stays there until
    /// stopped; getting up puts the character back where it stood.
    /// </summary>
    public class Sleep : Ability
    {
        [SerializeField] private string m_StateName = "Sleep.Sleep";

        private SleepObject m_SleepObject;
        private Rigidbody m_Rigidbody;
        private Transform m_PreviousParent;
        private Vector3 m_StandPosition;
        private Quaternion m_StandRotation;
        private bool m_WasKinematic;
        private bool m_IndicatorShown;

        protected override void Awake()
        {
            base.Awake();
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        // The bed the Sleep button uses; null when the character is beside none.
        public void SetSleepObject(SleepObject sleepObject)
        {
            m_SleepObject = sleepObject;
        }

        public override bool CanStartAbility()
        {
            return m_SleepObject != null && m_SleepObject.gameObject.activeInHierarchy;
        }

        protected override void AbilityStarted()
        {
            m_IndicatorShown = false;
            m_StandPosition = m_Transform.position;
            m_StandRotation = m_Transform.rotation;
            m_PreviousParent = m_Transform.parent;
            if (m_Controller != null)
            {
                m_Controller.StopMovement();
                if (m_Controller.CapsuleCollider != null)
                {
                    m_Controller.CapsuleCollider.enabled = false;
                }
            }
            if (m_Rigidbody != null)
            {
                m_WasKinematic = m_Rigidbody.isKinematic;
                m_Rigidbody.isKinematic = true;
            }
            var bed = m_SleepObject.transform;
            m_Transform.SetParent(bed);
            m_Transform.SetPositionAndRotation(bed.position, bed.rotation);
            base.AbilityStarted();
        }

        protected override void AbilityStopped()
        {
            m_Transform.SetParent(m_PreviousParent);
            m_PreviousParent = null;
            m_Transform.SetPositionAndRotation(m_StandPosition, m_StandRotation);
            if (m_Controller != null && m_Controller.CapsuleCollider != null)
            {
                m_Controller.CapsuleCollider.enabled = true;
            }
            if (m_Rigidbody != null)
            {
                m_Rigidbody.isKinematic = m_WasKinematic;
            }
            base.AbilityStopped();
        }

        // The sleeper lies still.
        public override bool Move()
        {
            return false;
        }

        // The player's indicator shows while beside a bed.
        private void Update()
        {
            if (IsActive)
            {
                return;
            }
            bool show = CompareTag("Player") && CanStartAbility();
            if (show != m_IndicatorShown)
            {
                m_IndicatorShown = show;
                ChangeIndicator(show);
            }
        }

        public override string GetDestinationState(int layer)
        {
            if (m_AnimatorMonitor == null || (layer != m_AnimatorMonitor.BaseLayerIndex && layer != m_AnimatorMonitor.UpperLayerIndex))
            {
                return string.Empty;
            }
            return m_StateName;
        }
    }
}
