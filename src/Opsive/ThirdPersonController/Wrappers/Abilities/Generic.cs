/*
 * Empty subclass of the same-named base ability; it declares no members.
 */
namespace Opsive.ThirdPersonController.Wrappers.Abilities
{
    using UnityEngine;

    public class Generic : Opsive.ThirdPersonController.Abilities.Generic
    {
    }
}
