// Stand-in for UnityEngine.RectTransform: a Transform with anchors, pivot and size; rects follow the parent RectTransform.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
    }
}
