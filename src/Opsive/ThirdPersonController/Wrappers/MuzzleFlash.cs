/*
 * Empty subclass of the same-named base class; it declares no members.
 */
namespace Opsive.ThirdPersonController.Wrappers
{
    using UnityEngine;
    using UnityEngine.Rendering;

    public class MuzzleFlash : Opsive.ThirdPersonController.MuzzleFlash
    {
    }
}
