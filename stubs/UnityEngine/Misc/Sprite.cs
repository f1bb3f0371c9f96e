// Stand-in for UnityEngine.Sprite: a named placeholder image with its rect and pivot.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
