// Stand-in for the Opsive Third Person Controller kit's interaction pieces: IInteractableTarget, Interactable and AnimatedInteractable.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public interface IInteractableTarget
    {
        bool IsInteractionReady();
        void Interact();
    }

    // Sits on a trigger; the Interact ability uses it to reach the target that does the work.
    public class Interactable : MonoBehaviour
    {
        [SerializeField] protected MonoBehaviour m_Target;

        protected IInteractableTarget Target
        {
            get { return (m_Target as IInteractableTarget) ?? GetComponent<IInteractableTarget>(); }
        }

        public virtual bool IsInteractionReady(GameObject interactor)
        {
            var target = Target;
            return isActiveAndEnabled && target != null && target.IsInteractionReady();
        }

        public virtual void Interact()
        {
            Target?.Interact();
        }
    }

    // An Interactable that also sets a trigger on its Animator when used.
    public class AnimatedInteractable : Interactable
    {
        [SerializeField] protected string m_InteractTrigger = "Interact";

        public override void Interact()
        {
            var animator = GetComponent<Animator>();
            if (animator != null && !string.IsNullOrEmpty(m_InteractTrigger))
            {
                animator.SetTrigger(m_InteractTrigger);
            }
            base.Interact();
        }
    }
}
