/*
 * Empty subclass of the same-named base class; it declares no members.
 */
namespace Opsive.ThirdPersonController.Wrappers
{
    public class DecalManager : Opsive.ThirdPersonController.DecalManager
    {
    }
}
