// Stand-in for the Opsive Third Person Controller kit's Interact ability: uses the Interactable whose trigger the character stands in.
using UnityEngine;

namespace Opsive.ThirdPersonController.Abilities
{
    public class Interact : Ability
    {
        private Interactable m_Interactable;

        protected virtual void OnTriggerEnter(Collider other)
        {
            var interactable = other.GetComponentInParent<Interactable>();
            if (interactable != null)
            {
                m_Interactable = interactable;
            }
        }

        protected virtual void OnTriggerExit(Collider other)
        {
            if (m_Interactable != null && other.GetComponentInParent<Interactable>() == m_Interactable)
            {
                m_Interactable = null;
            }
        }

        public override bool CanStartAbility()
        {
            return m_Interactable != null && m_Interactable.IsInteractionReady(gameObject);
        }

        protected override void AbilityStarted()
        {
            base.AbilityStarted();
            var interactable = m_Interactable;
            if (interactable != null)
            {
                interactable.Interact();
            }
            StopAbility();
        }
    }
}
