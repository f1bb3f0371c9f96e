// Stand-in for UnityEngine's AnimationCurve and Keyframe: keys sorted by time, evaluated by straight lines between keys (tangents are kept, not used).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
    }

    [System.Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set
            {
                m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
                m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        private static float Wrap(float t, float start, float end, WrapMode mode)
        {
            float len = end - start;
            if (len <= 0f) return start;
            if (mode == WrapMode.Loop) return start + Mathf.Repeat(t - start, len);
            if (mode == WrapMode.PingPong) return start + Mathf.PingPong(t - start, len);
            return Mathf.Clamp(t, start, end);
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (n == 1) return m_Keys[0].value;
            float start = m_Keys[0].time, end = m_Keys[n - 1].time;
            if (time < start) time = Wrap(time, start, end, preWrapMode);
            else if (time > end) time = Wrap(time, start, end, postWrapMode);
            for (int i = 1; i < n; i++)
            {
                Keyframe a = m_Keys[i - 1], b = m_Keys[i];
                if (time <= b.time)
                {
                    float span = b.time - a.time;
                    // Unity interpolates with the keys' tangents; this stub draws straight lines,
                    // so keys (0,0) and (1,10) give 5 at time 0.5.
                    return span <= 0f ? b.value : Mathf.Lerp(a.value, b.value, (time - a.time) / span);
                }
            }
            return m_Keys[n - 1].value;
        }
    }
}
