// Stand-in for ControlFreak2's CF2Input (asset not available here): answers from UnityEngine.Input's state, no touch controls.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Input.GetKey(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Input.GetKeyDown(key);
        }

        public static float GetAxis(string axisName)
        {
            return Input.GetAxis(axisName);
        }
    }
}
