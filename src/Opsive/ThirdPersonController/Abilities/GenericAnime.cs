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
        private string m_StateName = string.Empty;
        private string m_UpperStateName = string.Empty;
        private bool m_AllowMovement;
        private bool m_StopByInput;
        private Animator m_Animator;
        private PlayerInput m_PlayerInput;

        public string StateName
        {
            get { return m_StateName; }
        }

        public override void SetAnime(string stateName, string upperStateName, bool allowMovement, bool allowRotation, bool stopByInput)
        {
            m_StateName = stateName ?? string.Empty;
            m_UpperStateName = upperStateName ?? string.Empty;
            m_AllowMovement = allowMovement;
            m_StopByInput = stopByInput;
        }

        protected override void Awake()
        {
            base.Awake();
            m_Animator = GetComponent<Animator>();
            m_PlayerInput = GetComponent<PlayerInput>();
        }

        // Only the controller starts it, with the states to play.
        public override bool CanStartAbility()
        {
            return !string.IsNullOrEmpty(m_StateName) || !string.IsNullOrEmpty(m_UpperStateName);
        }

        public override bool Move()
        {
            return m_AllowMovement;
        }

        public override string GetDestinationState(int layer)
        {
            if (m_AnimatorMonitor == null)
            {
                return string.Empty;
            }
            if (layer == m_AnimatorMonitor.BaseLayerIndex)
            {
                return m_StateName;
            }
            if (layer == m_AnimatorMonitor.UpperLayerIndex)
            {
                return m_UpperStateName;
            }
            return string.Empty;
        }

        private void Update()
        {
            if (!IsActive)
            {
                return;
            }
            if (m_StopByInput && m_PlayerInput != null && m_PlayerInput.enabled
                && (Mathf.Abs(m_PlayerInput.GetAxis("Horizontal")) > 0.1f || Mathf.Abs(m_PlayerInput.GetAxis("Vertical")) > 0.1f))
            {
                StopAbility();
                return;
            }
            // The base layer's state times the animation; the upper one when the base plays none.
            if (!string.IsNullOrEmpty(m_StateName) ? Finished(m_StateName, false) : Finished(m_UpperStateName, true))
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
