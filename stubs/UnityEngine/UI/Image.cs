// Stand-in for UnityEngine.UI.Image: keeps its sprite, fill and type; nothing is rendered.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public Sprite sprite { get; set; }

        public Type type { get; set; }
    }
}
