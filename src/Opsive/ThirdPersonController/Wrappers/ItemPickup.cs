/*
 * Empty subclass of the same-named base class; it declares no members.
 */
namespace Opsive.ThirdPersonController.Wrappers
{
    using UnityEngine;

    public class ItemPickup : Opsive.ThirdPersonController.ItemPickup
    {
    }
}
