// Stand-in for the Opsive Third Person Controller kit's input handlers: ControllerHandler feeds PlayerInput to the controller and its abilities; Inventory/Item handlers are plain bases.
using UnityEngine;
using Opsive.ThirdPersonController.Abilities;
using Opsive.ThirdPersonController.Input;

namespace Opsive.ThirdPersonController
{
    public class ControllerHandler : MonoBehaviour
    {
        [SerializeField] protected string m_HorizontalInputName = "Horizontal";
        [SerializeField] protected string m_ForwardInputName = "Vertical";

        protected RigidbodyCharacterController m_Controller;
        protected PlayerInput m_PlayerInput;
        private bool m_AllowGameplayInput = true;

        public bool AllowGameplayInput { get { return m_AllowGameplayInput; } }

        protected virtual void Awake()
        {
            m_Controller = GetComponent<RigidbodyCharacterController>();
            m_PlayerInput = GetComponent<PlayerInput>();
            EventHandler.RegisterEvent<bool>(gameObject, "OnAllowGameplayInput", OnAllowGameplayInput);
        }

        protected virtual void OnDestroy()
        {
            EventHandler.UnregisterEvent<bool>(gameObject, "OnAllowGameplayInput", OnAllowGameplayInput);
        }

        private void OnAllowGameplayInput(bool allow)
        {
            m_AllowGameplayInput = allow;
            if (!allow && m_Controller != null)
            {
                m_Controller.StopMovement();
            }
        }

        // Button presses start or toggle the abilities bound to them; the axes become movement.
        protected virtual void Update()
        {
            if (!m_AllowGameplayInput || m_Controller == null || m_PlayerInput == null || !m_PlayerInput.enabled)
            {
                return;
            }
            foreach (var ability in m_Controller.Abilities)
            {
                if (ability == null || !ability.enabled || string.IsNullOrEmpty(ability.InputName) || !m_PlayerInput.GetButtonDown(ability.InputName))
                {
                    continue;
                }
                if (!ability.IsActive && ability.StartType == Ability.AbilityStartType.ButtonDown)
                {
                    m_Controller.TryStartAbility(ability);
                }
                else if (ability.IsActive && ability.StopType == Ability.AbilityStopType.ButtonToggle)
                {
                    m_Controller.TryStopAbility(ability);
                }
            }
            m_Controller.Move(m_PlayerInput.GetAxis(m_HorizontalInputName), m_PlayerInput.GetAxis(m_ForwardInputName), transform.rotation);
        }
    }

    /// <summary>
    /// Empty in this stub, so there is no point-and-click movement; the kit's version moves the
    /// character toward a clicked point.
    /// </summary>
    public class PointClickControllerHandler : ControllerHandler { }

    public class InventoryHandler : MonoBehaviour
    {
    }

    public class ItemHandler : MonoBehaviour { }
}
