/*
 * Flight with the jet pack. SetJetPack hands over the exhaust and wing parts, and the ability can
 * start once at least one part and a Rigidbody exist. AbilityStarted saves the gravity setting,
 * stops the body and fixes a target altitude above the take-off point. While the ability is
 * active, FixedUpdate moves the body itself, horizontally from the input and vertically toward
 * that altitude. AbilityStopped restores gravity and switches the pack off.
 */
using UnityEngine;
using JetPackFireN;
using Opsive.ThirdPersonController.Input;

namespace Opsive.ThirdPersonController.Abilities
{
    /// <summary>
    /// Flies with the jet pack on the back: the pack opens and fires, gravity lets go, the
    /// character climbs to its flying height and moves with the movement input at m_FlySpeed.
    /// Stopping folds the pack and gives the character back to gravity.
    /// </summary>
    public class Fly : Ability
    {
        [Tooltip("Speed with full movement input")]
        public float m_FlySpeed = 8f;
        [SerializeField] [Tooltip("Climbing speed after taking off")] private float m_RiseSpeed = 3f;
        [SerializeField] [Tooltip("Height above the take-off point where the character hovers")] private float m_FlyHeight = 5f;
        [SerializeField] private string m_StateName = "Fly.Movement";

        private JetPackFire m_JetPackFire;
        private JetPackOpenClose m_JetPackOpenClose;
        private Rigidbody m_Rigidbody;
        private PlayerInput m_PlayerInput;
        private bool m_UsedGravity;
        private float m_FlyAltitude;

        protected override void Awake()
        {
            base.Awake();
            m_Rigidbody = GetComponent<Rigidbody>();
            m_PlayerInput = GetComponent<PlayerInput>();
        }

        // The jet pack on this body's back, moved over from the character maker's dummy.
        public void SetJetPack(JetPackFire jetPackFire, JetPackOpenClose jetPackOpenClose)
        {
            m_JetPackFire = jetPackFire;
            m_JetPackOpenClose = jetPackOpenClose;
        }

        public override bool CanStartAbility()
        {
            return (m_JetPackFire != null || m_JetPackOpenClose != null) && m_Rigidbody != null;
        }

        protected override void AbilityStarted()
        {
            // The saved gravity setting is put back in AbilityStopped.
            m_UsedGravity = m_Rigidbody.useGravity;
            m_Rigidbody.useGravity = false;
            // Zeroing the velocity stops momentum from the jump or fall carrying into flight.
            m_Rigidbody.velocity = Vector3.zero;
            // The altitude is fixed once per take-off. Taking off at y 2 with m_FlyHeight 5 gives
            // a hover height of 7.
            m_FlyAltitude = m_Transform.position.y + m_FlyHeight;
            if (m_JetPackFire != null)
            {
                m_JetPackFire.FireON();
            }
            if (m_JetPackOpenClose != null)
            {
                m_JetPackOpenClose.Open();
            }
            base.AbilityStarted();
        }

        protected override void AbilityStopped()
        {
            m_Rigidbody.useGravity = m_UsedGravity;
            if (m_JetPackFire != null)
            {
                m_JetPackFire.FireOFF();
            }
            if (m_JetPackOpenClose != null)
            {
                m_JetPackOpenClose.Close();
            }
            base.AbilityStopped();
        }

        // The jet pack moves the character, not the controller.
        public override bool Move()
        {
            return false;
        }

        private void FixedUpdate()
        {
            if (!IsActive)
            {
                return;
            }
            var move = Vector3.zero;
            if (m_PlayerInput != null && m_PlayerInput.enabled)
            {
                // The input runs along the character's own forward and right axes.
                move = m_Transform.forward * m_PlayerInput.GetAxis("Vertical") + m_Transform.right * m_PlayerInput.GetAxis("Horizontal");
                // This keeps diagonals from being faster: input (1, 1) has length about 1.41 and
                // is scaled back to 1.
                if (move.sqrMagnitude > 1f)
                {
                    move.Normalize();
                }
            }
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
            float step = Time.deltaTime;
            // The vertical step is capped at m_RiseSpeed per second both up and down. At y 2 with
            // a target of 7, m_RiseSpeed 3 and a step of 0.02, it climbs 0.06 per step. Within
            // 0.06 of the target it moves exactly onto it.
            float climb = Mathf.Clamp(m_FlyAltitude - m_Rigidbody.position.y, -m_RiseSpeed * step, m_RiseSpeed * step);
            m_Rigidbody.MovePosition(m_Rigidbody.position + move * (m_FlySpeed * step) + Vector3.up * climb);
        }

        public override string GetDestinationState(int layer)
        {
            // Both the base and upper layers play the flying state; every other layer gets an
            // empty string.
            if (m_AnimatorMonitor == null || (layer != m_AnimatorMonitor.BaseLayerIndex && layer != m_AnimatorMonitor.UpperLayerIndex))
            {
                return string.Empty;
            }
            return m_StateName;
        }
    }
}
