// Stand-in for UnityEngine.Sprite: a named placeholder image with its rect and pivot.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        // Stand-in only: a blank sprite of the given pixel size, for hosts building scenes.
        public static Sprite CreatePlaceholder(string name, float width, float height)
        {
            Sprite s = new Sprite();
            s.name = name;
            s.rect = new Rect(0f, 0f, width, height);
            s.pivot = new Vector2(width * 0.5f, height * 0.5f);
            return s;
        }
    }
}
