/*
 * Empty subclass of the same-named base class; it declares no members.
 */
namespace Opsive.ThirdPersonController.Wrappers
{
    using UnityEngine;
    using UnityEngine.Events;

    public class EventHandler : Opsive.ThirdPersonController.EventHandler
    {
    }
}
