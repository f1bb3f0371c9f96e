// Stand-in for UnityEngine.Input, Touch and TouchPhase: no device here, so nothing is pressed unless a host or test sets it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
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

        public static bool anyKey
        {
            get { return s_Keys.Count > 0 || s_Buttons.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get
            {
                foreach (int f in s_KeyDown.Values)
                {
                    if (f == Time.frameCount)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static bool mousePresent
        {
            get { return true; }
        }

        public static bool touchSupported
        {
            get { return false; }
        }

        public static bool multiTouchEnabled { get; set; } = true;

        public static int touchCount
        {
            get { return s_Touches.Count; }
        }

        public static Touch[] touches
        {
            get { return s_Touches.ToArray(); }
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

        public static bool GetKeyUp(KeyCode key)
        {
            int f;
            return s_KeyUp.TryGetValue(key, out f) && f == Time.frameCount;
        }

        public static bool GetKey(string name)
        {
            KeyCode k;
            return TryKey(name, out k) && GetKey(k);
        }

        public static bool GetKeyDown(string name)
        {
            KeyCode k;
            return TryKey(name, out k) && GetKeyDown(k);
        }

        public static bool GetKeyUp(string name)
        {
            KeyCode k;
            return TryKey(name, out k) && GetKeyUp(k);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            float v = GetAxis(axisName);
            return v > 0f ? 1f : v < 0f ? -1f : 0f;
        }

        public static bool GetButton(string buttonName)
        {
            return s_Buttons.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            int f;
            return s_ButtonDown.TryGetValue(buttonName, out f) && f == Time.frameCount;
        }

        public static bool GetButtonUp(string buttonName)
        {
            int f;
            return s_ButtonUp.TryGetValue(buttonName, out f) && f == Time.frameCount;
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

        // Stand-in only: press or release a virtual button (e.g. "Fire1", "Jump").
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed ? s_Buttons.Add(buttonName) : s_Buttons.Remove(buttonName))
            {
                (pressed ? s_ButtonDown : s_ButtonUp)[buttonName] = EdgeFrame;
            }
        }

        // Stand-in only: the touches the screen reports now (none by default).
        public static void SetTouches(params Touch[] touches)
        {
            s_Touches.Clear();
            if (touches != null)
            {
                s_Touches.AddRange(touches);
            }
        }

        // Unity's key names: "a", "1", "space", "left shift", "up", "mouse 0"...; unknown names are never pressed.
        private static bool TryKey(string name, out KeyCode key)
        {
            key = KeyCode.None;
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            string n = name.Trim().ToLowerInvariant();
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z')
            {
                key = KeyCode.A + (n[0] - 'a');
                return true;
            }
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
            {
                key = KeyCode.Alpha0 + (n[0] - '0');
                return true;
            }
            switch (n)
            {
                case "up": key = KeyCode.UpArrow; return true;
                case "down": key = KeyCode.DownArrow; return true;
                case "left": key = KeyCode.LeftArrow; return true;
                case "right": key = KeyCode.RightArrow; return true;
                case "enter": key = KeyCode.Return; return true;
                case "esc": key = KeyCode.Escape; return true;
                case "left ctrl": key = KeyCode.LeftControl; return true;
                case "right ctrl": key = KeyCode.RightControl; return true;
                case "page up": key = KeyCode.PageUp; return true;
                case "page down": key = KeyCode.PageDown; return true;
            }
            return Enum.TryParse(n.Replace(" ", string.Empty), true, out key) && Enum.IsDefined(typeof(KeyCode), key);
        }
    }
}
