// Stand-in for the Opsive Third Person Controller kit's Abilities.Items and Demo namespaces, which the game only imports.
namespace Opsive.ThirdPersonController.Abilities.Items
{
    internal sealed class ItemsNamespaceMarker
    {
    }
}

namespace Opsive.ThirdPersonController.Demo
{
    internal sealed class DemoNamespaceMarker
    {
    }
}
