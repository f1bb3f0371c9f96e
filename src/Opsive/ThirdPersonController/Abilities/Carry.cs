/*
 * Tracks one carry candidate from trigger messages and carries it while the ability runs.
 * OnTriggerEnter and OnTriggerExit keep m_Candidate set to a body that passes CanCarry.
 * AbilityStarted saves the body's parent and kinematic flag, switches off its enabled colliders
 * and parents it to the hold point. AbilityStopped undoes those steps and puts the object down in
 * front of the character. Update only drives the pick-up indicator while the ability is idle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Opsive.ThirdPersonController.Abilities
{
    /// <summary>
    /// Picks up the loose, light object the character stands beside and carries it in front of the
    /// chest while walking; stopping puts it down in front of the character.
    /// </summary>
    public class Carry : Ability
    {
        [SerializeField] [Tooltip("Where the carried object is held; HoldOffset from the character when empty")] private Transform m_HoldPoint;
        [SerializeField] private Vector3 m_HoldOffset = new Vector3(0f, 1.1f, 0.45f);
        [SerializeField] [Tooltip("The heaviest object that can be carried")] private float m_MaxMass = 20f;
        [SerializeField] [Tooltip("How far in front of the character the object is put down")] private float m_PutDownDistance = 0.8f;
        [SerializeField] private string m_StateName = "Carry.Movement";

        private Rigidbody m_Candidate;
        private Rigidbody m_Carried;
        private Transform m_CarriedParent;
        private bool m_CarriedKinematic;
        private readonly List<Collider> m_CarriedColliders = new List<Collider>();
        private bool m_IndicatorShown;

        private void OnTriggerEnter(Collider other)
        {
            var body = other.attachedRigidbody;
            // The latest qualifying body to enter replaces any earlier candidate.
            if (CanCarry(body))
            {
                m_Candidate = body;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (m_Candidate != null && other.attachedRigidbody == m_Candidate)
            {
                m_Candidate = null;
            }
        }

        // A loose, light object that is no character nor part of one.
        private bool CanCarry(Rigidbody body)
        {
            // A body under any RigidbodyCharacterController, or under this character itself, is
            // refused. Mass is inclusive: with m_MaxMass 20, a body of mass 20 passes and one of
            // 20.1 does not.
            return body != null && !body.isKinematic && body.mass <= m_MaxMass
                && body.GetComponentInParent<RigidbodyCharacterController>() == null && !body.transform.IsChildOf(transform);
        }

        public override bool CanStartAbility()
        {
            // The check runs again because the candidate may have been deactivated, turned
            // kinematic or made heavier since it entered the trigger.
            return m_Candidate != null && m_Candidate.gameObject.activeInHierarchy && CanCarry(m_Candidate);
        }

        protected override void AbilityStarted()
        {
            // This resets the indicator state. Once the ability stops, Update compares against
            // false and shows the indicator again if the object can still be picked up.
            m_IndicatorShown = false;
            m_Carried = m_Candidate;
            m_CarriedParent = m_Carried.transform.parent;
            // The saved flag is restored on put-down.
            m_CarriedKinematic = m_Carried.isKinematic;
            m_Carried.velocity = Vector3.zero;
            m_Carried.isKinematic = true;
            // Its colliders are off while held, so it does not push against the carrier.
            m_CarriedColliders.Clear();
            // Only colliders that are enabled now are recorded. Colliders that were already off
            // stay off after the object is put down.
            foreach (var collider in m_Carried.GetComponentsInChildren<Collider>())
            {
                if (collider.enabled)
                {
                    collider.enabled = false;
                    m_CarriedColliders.Add(collider);
                }
            }
            m_Carried.transform.SetParent(m_HoldPoint != null ? m_HoldPoint : m_Transform);
            // With a hold point, the object sits at that point's origin. Without one, it sits at
            // m_HoldOffset in the character's local space, 1.1 up and 0.45 forward by default.
            m_Carried.transform.localPosition = m_HoldPoint != null ? Vector3.zero : m_HoldOffset;
            base.AbilityStarted();
        }

        protected override void AbilityStopped()
        {
            if (m_Carried != null)
            {
                m_Carried.transform.SetParent(m_CarriedParent);
                // The position is set in world space after unparenting and keeps the character's
                // foot height. For example, a character at the origin facing +z puts the object at
                // (0, 0, 0.8).
                m_Carried.transform.position = m_Transform.position + m_Transform.forward * m_PutDownDistance;
                foreach (var collider in m_CarriedColliders)
                {
                    if (collider != null)
                    {
                        collider.enabled = true;
                    }
                }
                m_CarriedColliders.Clear();
                m_Carried.isKinematic = m_CarriedKinematic;
                // The object is still beside the character, so it becomes the candidate again
                // without a fresh trigger enter.
                m_Candidate = m_Carried;
                m_Carried = null;
            }
            m_CarriedParent = null;
            base.AbilityStopped();
        }

        // The player's indicator shows while something can be picked up.
        private void Update()
        {
            if (IsActive)
            {
                return;
            }
            // ChangeIndicator is called only on a change, and only for the Player-tagged
            // character.
            bool show = CompareTag("Player") && CanStartAbility();
            if (show != m_IndicatorShown)
            {
                m_IndicatorShown = show;
                ChangeIndicator(show);
            }
        }

        // Only the arms hold the object; the legs keep walking.
        public override string GetDestinationState(int layer)
        {
            if (m_AnimatorMonitor == null || layer != m_AnimatorMonitor.UpperLayerIndex)
            {
                return string.Empty;
            }
            return m_StateName;
        }
    }
}
