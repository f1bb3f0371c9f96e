using UnityEngine;
using Opsive.ThirdPersonController.Input;

namespace Opsive.ThirdPersonController.Abilities
{
    /// <summary>
    /// A single animation that other scripts play through
    /// RigidbodyCharacterController.TryStartGenericAnime (getting up, posing as a statue, sliding,
    /// dancing). It ends when a clip that does not loop has played through, on movement input when
    /// started with stopByInput, or by TryStopGenericAnime; looping or unknown clips hold until then.
    /// </summary>
    public class GenericAnime : GenericAnimeBase
    {
        private Animator m_Animator;
        private PlayerInput m_PlayerInput;

        protected override void Awake()
        {
            base.Awake();
            m_Animator = GetComponent<Animator>();
            m_PlayerInput = GetComponent<PlayerInput>();
        }

        // Only the controller starts it, with the states to play.
        public override bool CanStartAbility()
        {
            return !string.IsNullOrEmpty(StateName) || !string.IsNullOrEmpty(UpperStateName);
        }

        private void Update()
        {
            if (!IsActive)
            {
                return;
            }
            if (StopByInput && m_PlayerInput != null && m_PlayerInput.enabled
                && (Mathf.Abs(m_PlayerInput.GetAxis("Horizontal")) > 0.1f || Mathf.Abs(m_PlayerInput.GetAxis("Vertical")) > 0.1f))
            {
                StopAbility();
                return;
            }
            // The base layer's state times the animation; the upper one when the base plays none.
            if (!string.IsNullOrEmpty(StateName) ? Finished(StateName, false) : Finished(UpperStateName, true))
            {
                StopAbility();
            }
        }

        private bool Finished(string state, bool upperLayer)
        {
            if (m_Animator == null)
            {
                m_Animator = GetComponent<Animator>();
            }
            if (m_Animator == null || m_Animator.runtimeAnimatorController == null || m_AnimatorMonitor == null)
            {
                return false;
            }
            int layer = upperLayer ? m_AnimatorMonitor.UpperLayerIndex : m_AnimatorMonitor.BaseLayerIndex;
            foreach (var clip in m_Animator.runtimeAnimatorController.animationClips)
            {
                if (clip != null && clip.name == state && !clip.isLooping)
                {
                    var info = m_Animator.GetCurrentAnimatorStateInfo(layer);
                    return info.IsName(state) && info.normalizedTime >= 1f;
                }
            }
            return false;
        }
    }
}
