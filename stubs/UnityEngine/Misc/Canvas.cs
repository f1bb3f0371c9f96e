// Stand-in for UnityEngine.Canvas and RenderMode: keeps its sorting and render settings; nothing is drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
