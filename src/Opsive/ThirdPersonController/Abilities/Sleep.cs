/*
 * Lays the character on a bed handed in through SetSleepObject and gets it up when stopped.
 * AbilityStarted fixes the bed in m_SleepingOn, stops movement, turns off the capsule collider,
 * makes the body kinematic and lets SleepObject.SleepStart parent and place the sleeper.
 * AbilityStopped calls SleepEnd on that same bed and undoes the rest. The indicator is updated
 * only while idle.
 */
using UnityEngine;

namespace Opsive.ThirdPersonController.Abilities
{
    /// <summary>
    /// Lies down on the bed (SleepObject) whose trigger the character is in and stays there until
    /// stopped; the bed places the sleeper and gets it up again.
    /// </summary>
    public class Sleep : Ability
    {
        [SerializeField] private string m_StateName = "Sleep.Sleep";

        /// <summary>
        /// Set from outside and may change or be cleared while the character sleeps. m_SleepingOn
        /// keeps the bed that was lain on, and stopping gets up from that bed.
        /// </summary>
        private SleepObject m_SleepObject;
        private SleepObject m_SleepingOn;
        private Rigidbody m_Rigidbody;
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
            // A bed already held by this same character still counts as free, because SleepStart
            // accepts its own sleeper again.
            return m_SleepObject != null && m_SleepObject.gameObject.activeInHierarchy
                && (!m_SleepObject.isSleeping() || m_SleepObject.Sleeper == gameObject);
        }

        protected override void AbilityStarted()
        {
            m_IndicatorShown = false;
            m_SleepingOn = m_SleepObject;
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
            // The returned bool is not checked. CanStartAbility has already required that nobody
            // else holds the bed.
            m_SleepingOn.SleepStart(gameObject);
            base.AbilityStarted();
        }

        protected override void AbilityStopped()
        {
            if (m_SleepingOn != null)
            {
                // SleepEnd moves the character to its get-up place before the collider is switched
                // back on below.
                m_SleepingOn.SleepEnd(gameObject);
                m_SleepingOn = null;
            }
            if (m_Controller != null && m_Controller.CapsuleCollider != null)
            {
                // Turned on whatever its state was before sleeping, unlike the kinematic flag,
                // which is restored from the saved value.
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
