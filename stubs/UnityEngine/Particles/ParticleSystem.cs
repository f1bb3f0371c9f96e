// Stand-in for UnityEngine's ParticleSystem (no particles are simulated): keeps its modules' settings and plays on the game clock for its duration, particles living startLifetime after emission ends.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public struct MinMaxCurve
    {
        public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; curveMultiplier = 1f; }

        public ParticleSystemCurveMode mode { get; set; }
        public float constantMin { get; set; }
        public float constantMax { get; set; }
        public float curveMultiplier { get; set; }
        public AnimationCurve curveMin { get; set; }
        public AnimationCurve curveMax { get; set; }

        public float Evaluate(float time, float lerpFactor = 1f)
        {
            switch (mode)
            {
                case ParticleSystemCurveMode.Constant: return constantMax;
                case ParticleSystemCurveMode.TwoConstants: return Mathf.Lerp(constantMin, constantMax, lerpFactor);
                case ParticleSystemCurveMode.Curve: return curveMax != null ? curveMax.Evaluate(time) * curveMultiplier : 0f;
                default:
                    float a = curveMin != null ? curveMin.Evaluate(time) : 0f, b = curveMax != null ? curveMax.Evaluate(time) : 0f;
                    return Mathf.Lerp(a, b, lerpFactor) * curveMultiplier;
            }
        }

        /// <summary>
        /// For curve modes this is the value at time 1, not the curve's largest value; Lifetime
        /// uses it to decide how long particles count as alive.
        /// </summary>
        internal float Max => mode == ParticleSystemCurveMode.Constant || mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Max(constantMin, constantMax) : Evaluate(1f);

        public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
    }

    public class ParticleSystem : Component
    {
        internal class Settings
        {
            public ParticleSystem owner;
            public float duration = 5f;
            public bool loop = true;
            public MinMaxCurve startDelay = 0f;
            public MinMaxCurve startLifetime = 5f;
            public float simulationSpeed = 1f;
            public bool useUnscaledTime;
            public bool playOnAwake = true;
            public object Clone() { return MemberwiseClone(); }
        }

        private Settings m_Data = new Settings();

        // Settings belong to one system; a copy made by Instantiate starts from the original's.
        internal Settings m_Settings
        {
            get
            {
                if (m_Data.owner == null) m_Data.owner = this;
                else if (m_Data.owner != this) { m_Data = (Settings)m_Data.Clone(); m_Data.owner = this; }
                return m_Data;
            }
        }
        private bool m_Playing;
        private bool m_Paused;
        private float m_StartClock;
        private float m_PausedAt;
        private float m_StoppedAt = float.NegativeInfinity;
        private float m_Advance;
        private int m_Emitted;

        public MainModule main => new MainModule(this);

        /// <summary>
        /// Scales the whole game clock by simulationSpeed, so a change during play shifts Elapsed
        /// at once; Unity scales each frame's step instead.
        /// </summary>
        private float Clock => (m_Settings.useUnscaledTime ? Time.unscaledTime : Time.time) * m_Settings.simulationSpeed;
        private float Elapsed => (m_Paused ? m_PausedAt : Clock) - m_StartClock + m_Advance;
        private float Lifetime => m_Settings.startLifetime.Max;

        private bool Emitting => m_Playing && (m_Settings.loop || Elapsed < m_Settings.startDelay.Max + m_Settings.duration);
        private float EmissionEnd => m_Playing ? m_StartClock - m_Advance + m_Settings.startDelay.Max + m_Settings.duration : m_StoppedAt;

        public bool isPlaying => Woken && !m_Paused && (Emitting || ParticlesAlive);
        public bool isEmitting => Woken && !m_Paused && Emitting;

        private bool ParticlesAlive
        {
            get
            {
                if (Emitting) return true;
                bool emitted = m_Emitted > 0 || m_Playing || !float.IsNegativeInfinity(m_StoppedAt);
                // No particles exist here, so they count as alive until the end of emission plus
                // Lifetime; in Unity, aliveness follows the particles actually left.
                return emitted && (m_Paused ? m_PausedAt : Clock) < EmissionEnd + Lifetime;
            }
        }

        private System.Collections.Generic.IEnumerable<ParticleSystem> Targets(bool withChildren)
        {
            if (!withChildren) { yield return this; yield break; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) yield return p;
        }

        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Targets(withChildren)) p.PlaySelf(); }

        private void PlaySelf()
        {
            m_Woken = true;
            if (m_Paused) { m_StartClock += Clock - m_PausedAt; m_Paused = false; return; }
            if (Emitting) return;
            m_Playing = true;
            m_StartClock = Clock;
            m_Advance = 0f;
            m_StoppedAt = float.NegativeInfinity;
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem p in Targets(withChildren)) p.StopSelf(stopBehavior);
        }

        private void StopSelf(ParticleSystemStopBehavior stopBehavior)
        {
            m_Woken = true;
            float end = m_Playing ? Mathf.Min(Clock, EmissionEnd) : m_StoppedAt;
            m_Playing = false;
            m_Paused = false;
            m_StoppedAt = end;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ClearSelf();
        }

        private void ClearSelf()
        {
            m_Emitted = 0;
            if (!m_Playing) m_StoppedAt = float.NegativeInfinity;
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem p in Targets(withChildren))
                if (p.Woken && (p.m_Paused || p.ParticlesAlive)) return true;
            return false;
        }

        // Unity starts a playOnAwake system when its object first wakes. Non-script components get no
        // activation message here, so the wake is noticed on attach or at the first look once active.
        private bool m_Woken;

        private bool Woken
        {
            get
            {
                if (!m_Woken && gameObject != null && gameObject.activeInHierarchy)
                {
                    m_Woken = true;
                    if (m_Settings.playOnAwake && !m_Playing && !m_Paused) PlaySelf();
                }
                return true;
            }
        }

        protected internal override void OnAttached() { m_Woken = false; _ = Woken; }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            private Settings S => m_System.m_Settings;

            public float duration { get => S.duration; set => S.duration = value; }
            public bool loop { get => S.loop; set => S.loop = value; }
            public MinMaxCurve startLifetime { get => S.startLifetime; set => S.startLifetime = value; }
            public bool playOnAwake { get => S.playOnAwake; set => S.playOnAwake = value; }
        }
    }
}
