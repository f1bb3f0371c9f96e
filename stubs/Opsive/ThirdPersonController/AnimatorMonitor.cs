// Stand-in for the Opsive Third Person Controller kit's AnimatorMonitor: keeps the movement inputs and the state each Animator layer is asked to play.
using UnityEngine;
using Opsive.ThirdPersonController.Abilities;

namespace Opsive.ThirdPersonController
{
    public class AnimatorMonitor : MonoBehaviour
    {
        public const int LayerCount = 3;

        [SerializeField] protected string m_BaseDefaultState = "Grounded Movement.Movement";
        [SerializeField] protected string m_UpperDefaultState = "Idle";
        [SerializeField] protected string m_AdditiveDefaultState = "Idle";
        [SerializeField] protected string m_ForwardInputParameter = "Forward Input";
        [SerializeField] protected string m_HorizontalInputParameter = "Horizontal Input";

        private Animator m_Animator;
        private RigidbodyCharacterController m_Controller;
        private string[] m_States;
        private int m_StatesOwner;
        private float m_ForwardInputValue;

        public int BaseLayerIndex { get { return 0; } }
        public int UpperLayerIndex { get { return 1; } }
        public float ForwardInputValue { get { return m_ForwardInputValue; } }

        protected virtual void Awake()
        {
            m_Animator = GetComponent<Animator>();
            m_Controller = GetComponent<RigidbodyCharacterController>();
        }

        private Animator Animator
        {
            get { return m_Animator != null ? m_Animator : (m_Animator = GetComponent<Animator>()); }
        }

        // A copy made by Instantiate gets its own array (its instance id differs from the owner's).
        private string[] States
        {
            get
            {
                if (m_States == null || m_StatesOwner != GetInstanceID())
                {
                    m_States = new string[LayerCount];
                    m_StatesOwner = GetInstanceID();
                }
                return m_States;
            }
        }

        public string GetLayerState(int layer)
        {
            return layer >= 0 && layer < LayerCount ? States[layer] : null;
        }

        private string DefaultState(int layer)
        {
            return layer == BaseLayerIndex ? m_BaseDefaultState : layer == UpperLayerIndex ? m_UpperDefaultState : m_AdditiveDefaultState;
        }

        private void PlayState(int layer, string state)
        {
            States[layer] = state;
            var animator = Animator;
            if (animator != null && !string.IsNullOrEmpty(state))
            {
                animator.Play(state, layer);
            }
        }

        public void PlayDefaultStates()
        {
            for (int layer = 0; layer < LayerCount; layer++)
            {
                PlayState(layer, DefaultState(layer));
            }
        }

        // Each layer plays the state the first active ability asks for, else its default state.
        public void DetermineStates()
        {
            var controller = m_Controller != null ? m_Controller : (m_Controller = GetComponent<RigidbodyCharacterController>());
            Ability[] abilities = controller != null ? controller.Abilities : GetComponents<Ability>();
            for (int layer = 0; layer < LayerCount; layer++)
            {
                string state = null;
                foreach (var ability in abilities)
                {
                    if (ability != null && ability.IsActive)
                    {
                        var destination = ability.GetDestinationState(layer);
                        if (!string.IsNullOrEmpty(destination))
                        {
                            state = destination;
                            break;
                        }
                    }
                }
                PlayState(layer, state ?? DefaultState(layer));
            }
        }

        public void SetForwardInputValue(float value)
        {
            m_ForwardInputValue = value;
            if (Animator != null)
            {
                Animator.SetFloat(m_ForwardInputParameter, value);
            }
        }

        public void SetHorizontalInputValue(float value)
        {
            if (Animator != null)
            {
                Animator.SetFloat(m_HorizontalInputParameter, value);
            }
        }
    }
}
