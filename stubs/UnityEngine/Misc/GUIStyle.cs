// Stand-in for UnityEngine.GUIStyle and GUIStyleState: immediate-mode GUI text style settings, kept as set.
namespace UnityEngine
{
    public class GUIStyle
    {
        public GUIStyle()
        {
        }
    }
}
