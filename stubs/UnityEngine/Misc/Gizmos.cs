// Stand-in for UnityEngine.Gizmos: editor-only scene drawing; keeps the colour, draws nothing (no editor here).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
