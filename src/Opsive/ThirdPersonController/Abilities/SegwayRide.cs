/*
 * Lets the character board the Segway whose tagged trigger it stands in, ride it and get off.
 * Trigger events keep m_Segway as the candidate. AbilityStarted copies it to m_Riding, makes the
 * body kinematic, parents the character to the mount point and calls SegwayController.Mount, which
 * enables the Segway and drives it from the rider's input. AbilityStopped undoes each of these
 * steps from m_Riding and the saved parent and flag.
 */
using UnityEngine;

namespace Opsive.ThirdPersonController.Abilities
{
    /// <summary>
    /// Gets on the Segway the character stands beside and rides it until stopped: the character
    /// stands on its mount point and the Segway takes the movement input. Getting off leaves the
    /// character upright where the Segway is.
    /// </summary>
    public class SegwayRide : Ability
    {
        /// <summary>
        /// Returned for both the base and upper layers for the whole ride.
        /// </summary>
        [SerializeField] private string m_StateName = "Segway.Movement";

        private SegwayController m_Segway;
        /// <summary>
        /// The Segway boarded. It is kept apart from m_Segway so that trigger events during the
        /// ride never change which Segway stopping dismounts from.
        /// </summary>
        private SegwayController m_Riding;
        private Rigidbody m_Rigidbody;
        private Transform m_PreviousParent;
        private bool m_WasKinematic;
        private bool m_IndicatorShown;

        protected override void Awake()
        {
            base.Awake();
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Segway"))
            {
                var segway = other.GetComponentInParent<SegwayController>();
                if (segway != null)
                {
                    m_Segway = segway;
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            // Clears only when the exit belongs to the remembered Segway, so leaving some other
            // Segway's trigger keeps the current candidate.
            if (m_Segway != null && other.CompareTag("Segway") && other.GetComponentInParent<SegwayController>() == m_Segway)
            {
                m_Segway = null;
            }
        }

        // A Segway beside the character that nobody rides.
        public override bool CanStartAbility()
        {
            return m_Segway != null && m_Segway.gameObject.activeInHierarchy && m_Segway.RidingCharacter == null;
        }

        protected override void AbilityStarted()
        {
            m_Riding = m_Segway;
            m_IndicatorShown = false;
            if (m_Controller != null)
            {
                m_Controller.StopMovement();
            }
            if (m_Rigidbody != null)
            {
                // Saved so that stopping restores the body's own setting. While kinematic, physics
                // no longer moves the body, so it follows its parent, the mount point.
                m_WasKinematic = m_Rigidbody.isKinematic;
                m_Rigidbody.isKinematic = true;
            }
            m_PreviousParent = m_Transform.parent;
            var mount = m_Riding.MountPoint;
            m_Transform.SetParent(mount);
            m_Transform.SetPositionAndRotation(mount.position, mount.rotation);
            m_Riding.Mount(gameObject);
            base.AbilityStarted();
        }

        protected override void AbilityStopped()
        {
            if (m_Riding != null)
            {
                // Dismounts only while this character is still the Segway's rider, so a Segway
                // that another character has mounted since is left to it.
                if (m_Riding.RidingCharacter == gameObject)
                {
                    m_Riding.Dismount();
                }
                m_Riding = null;
            }
            m_Transform.SetParent(m_PreviousParent);
            m_PreviousParent = null;
            // Upright again, keeping only the heading.
            var euler = m_Transform.eulerAngles;
            euler.x = euler.z = 0;
            m_Transform.eulerAngles = euler;
            if (m_Rigidbody != null)
            {
                m_Rigidbody.isKinematic = m_WasKinematic;
            }
            base.AbilityStopped();
        }

        // The Segway moves the rider.
        public override bool Move()
        {
            return false;
        }

        // The player's indicator shows while a Segway can be ridden.
        private void Update()
        {
            if (IsActive)
            {
                return;
            }
            bool show = CompareTag("Player") && CanStartAbility();
            // The flag is cleared at start, so if a free Segway is still beside the character
            // after a ride, the indicator is shown again on the first idle frame.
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
