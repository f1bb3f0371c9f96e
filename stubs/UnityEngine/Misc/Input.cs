// Stand-in for UnityEngine.Input and Touch: no device here, so nothing is pressed unless a host or test sets it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
    }

    public static class Input
    {
        // Held keys and buttons; a press or release counts as "down"/"up" during the next frame the host steps.
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> s_KeyDown = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> s_KeyUp = new Dictionary<KeyCode, int>();
        private static readonly HashSet<string> s_Buttons = new HashSet<string>();
        private static readonly Dictionary<string, int> s_ButtonDown = new Dictionary<string, int>();
        private static readonly Dictionary<string, int> s_ButtonUp = new Dictionary<string, int>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly List<Touch> s_Touches = new List<Touch>();
        private static Vector3 s_MousePosition;

        // The frame in which an edge set now is seen.
        private static int EdgeFrame
        {
            get { return Time.frameCount + 1; }
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static int touchCount
        {
            get { return s_Touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int f;
            return s_KeyDown.TryGetValue(key, out f) && f == Time.frameCount;
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static bool GetButtonDown(string buttonName)
        {
            int f;
            return s_ButtonDown.TryGetValue(buttonName, out f) && f == Time.frameCount;
        }

        // Releases everything: keys, buttons, axes and touches.
        public static void ResetInputAxes()
        {
            s_Keys.Clear();
            s_KeyDown.Clear();
            s_KeyUp.Clear();
            s_Buttons.Clear();
            s_ButtonDown.Clear();
            s_ButtonUp.Clear();
            s_Axes.Clear();
            s_Touches.Clear();
        }

        // Stand-in only: press (true) or release (false) a key; GetKeyDown/GetKeyUp answer true in the next frame.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? s_Keys.Add(key) : s_Keys.Remove(key))
            {
                (pressed ? s_KeyDown : s_KeyUp)[key] = EdgeFrame;
            }
        }

        // Stand-in only: press or release a mouse button (0 left, 1 right, 2 middle).
        public static void SetMouse(int button, bool pressed)
        {
            SetKey(KeyCode.Mouse0 + button, pressed);
        }

        // Stand-in only: moves the mouse pointer (screen pixels, origin bottom-left).
        public static void SetMouse(Vector3 position)
        {
            s_MousePosition = position;
        }

        // Stand-in only: the value GetAxis answers for a named axis (e.g. "Horizontal", "Mouse X").
        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }
    }
}
