/*
 * Empty subclass; attaching it makes Unity also add the wrapper RigidbodyCharacterController.
 */
namespace Opsive.ThirdPersonController.Wrappers
{
    using UnityEngine;

    [RequireComponent(typeof(RigidbodyCharacterController))]
    public class ControllerHandler : Opsive.ThirdPersonController.ControllerHandler
    {
    }
}
