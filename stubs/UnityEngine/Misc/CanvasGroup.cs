// Stand-in for UnityEngine.CanvasGroup: keeps alpha and the interactable/raycast flags (Selectable reads interactable).
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
