// Stand-in for UnityEngine's ParticleSystem (no particles are simulated): keeps its modules' settings and plays on the game clock for its duration, particles living startLifetime after emission ends.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }

    public struct MinMaxCurve
    {
        public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; curveMultiplier = 1f; }
        public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; }
        public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { mode = ParticleSystemCurveMode.Curve; curveMultiplier = multiplier; curveMax = curve; }

        public ParticleSystemCurveMode mode { get; set; }
        public float constant { get => constantMax; set { constantMax = value; constantMin = value; } }
        public float constantMin { get; set; }
        public float constantMax { get; set; }
        public float curveMultiplier { get; set; }
        public AnimationCurve curve { get => curveMax; set => curveMax = value; }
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

        internal float Max => mode == ParticleSystemCurveMode.Constant || mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Max(constantMin, constantMax) : Evaluate(1f);

        public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
    }

    public struct MinMaxGradient
    {
        public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; colorMin = colorMax = color; }
        public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }

        public ParticleSystemGradientMode mode { get; set; }
        public Color color { get => colorMax; set { colorMax = value; colorMin = value; } }
        public Color colorMin { get; set; }
        public Color colorMax { get; set; }
        public Color Evaluate(float time, float lerpFactor = 1f) { return mode == ParticleSystemGradientMode.TwoColors ? Color.Lerp(colorMin, colorMax, lerpFactor) : colorMax; }

        public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
    }

    public class ParticleSystem : Component
    {
        internal class Settings
        {
            public ParticleSystem owner;
            public float duration = 5f;
            public bool loop = true;
            public bool prewarm;
            public MinMaxCurve startDelay = 0f;
            public MinMaxCurve startLifetime = 5f;
            public MinMaxCurve startSpeed = 5f;
            public MinMaxCurve startSize = 1f;
            public MinMaxCurve startRotation = 0f;
            public MinMaxGradient startColor = Color.white;
            public MinMaxCurve gravityModifier = 0f;
            public float simulationSpeed = 1f;
            public bool useUnscaledTime;
            public ParticleSystemSimulationSpace simulationSpace;
            public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
            public bool playOnAwake = true;
            public int maxParticles = 1000;
            public ParticleSystemStopAction stopAction;
            public bool emissionEnabled = true;
            public MinMaxCurve rateOverTime = 10f;
            public MinMaxCurve rateOverDistance = 0f;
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
        public EmissionModule emission => new EmissionModule(this);
        public bool useAutoRandomSeed { get; set; } = true;
        public uint randomSeed { get; set; }

        private float Clock => (m_Settings.useUnscaledTime ? Time.unscaledTime : Time.time) * m_Settings.simulationSpeed;
        private float Elapsed => (m_Paused ? m_PausedAt : Clock) - m_StartClock + m_Advance;
        private float Lifetime => m_Settings.startLifetime.Max;

        private bool Emitting => m_Playing && (m_Settings.loop || Elapsed < m_Settings.startDelay.Max + m_Settings.duration);
        private float EmissionEnd => m_Playing ? m_StartClock - m_Advance + m_Settings.startDelay.Max + m_Settings.duration : m_StoppedAt;

        public bool isPlaying => Woken && !m_Paused && (Emitting || ParticlesAlive);
        public bool isEmitting => Woken && !m_Paused && Emitting;
        public bool isPaused => Woken && m_Paused;
        public bool isStopped => !m_Paused && !isPlaying;

        private bool ParticlesAlive
        {
            get
            {
                if (Emitting) return true;
                bool emitted = m_Emitted > 0 || m_Playing || !float.IsNegativeInfinity(m_StoppedAt);
                return emitted && (m_Paused ? m_PausedAt : Clock) < EmissionEnd + Lifetime;
            }
        }

        public float time
        {
            get
            {
                if (!m_Playing && !m_Paused) return 0f;
                float t = Mathf.Max(0f, Elapsed - m_Settings.startDelay.Max);
                return m_Settings.loop && m_Settings.duration > 0f ? t % m_Settings.duration : Mathf.Min(t, m_Settings.duration);
            }
            set { m_StartClock = (m_Paused ? m_PausedAt : Clock) - value - m_Settings.startDelay.Max; m_Advance = 0f; }
        }

        // Particles emitted by Emit, plus the rate's share of the time emitted so far, while alive; capped at maxParticles.
        public int particleCount
        {
            get
            {
                if (Woken && !ParticlesAlive && !m_Paused) return 0;
                float rated = 0f;
                if (m_Settings.emissionEnabled && (m_Playing || m_Paused))
                {
                    float emittedFor = Mathf.Clamp(Elapsed - m_Settings.startDelay.Max, 0f, m_Settings.loop ? Lifetime : Mathf.Min(m_Settings.duration, Lifetime));
                    rated = m_Settings.rateOverTime.Max * emittedFor;
                }
                return Mathf.Min(m_Settings.maxParticles, m_Emitted + (int)rated);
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

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem p in Targets(withChildren))
                if (!p.m_Paused) { p.m_Woken = true; p.m_Paused = true; p.m_PausedAt = p.Clock; }
        }

        public void Clear(bool withChildren = true) { foreach (ParticleSystem p in Targets(withChildren)) p.ClearSelf(); }

        private void ClearSelf()
        {
            m_Emitted = 0;
            if (!m_Playing) m_StoppedAt = float.NegativeInfinity;
        }

        public void Emit(int count)
        {
            m_Emitted = Mathf.Min(m_Settings.maxParticles, m_Emitted + Mathf.Max(0, count));
            if (!m_Playing) m_StoppedAt = Clock;
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem p in Targets(withChildren))
                if (p.Woken && (p.m_Paused || p.ParticlesAlive)) return true;
            return false;
        }

        // Moves the system's clock on by t seconds (restart: from zero), leaving it paused as Unity does.
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                p.m_Woken = true;
                if (restart || !p.m_Playing) { p.m_Playing = true; p.m_StartClock = p.Clock; p.m_Advance = 0f; p.m_StoppedAt = float.NegativeInfinity; }
                p.m_Advance += t;
                p.m_Paused = true;
                p.m_PausedAt = p.Clock;
            }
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
            public bool prewarm { get => S.prewarm; set => S.prewarm = value; }
            public MinMaxCurve startDelay { get => S.startDelay; set => S.startDelay = value; }
            public MinMaxCurve startLifetime { get => S.startLifetime; set => S.startLifetime = value; }
            public MinMaxCurve startSpeed { get => S.startSpeed; set => S.startSpeed = value; }
            public MinMaxCurve startSize { get => S.startSize; set => S.startSize = value; }
            public MinMaxCurve startRotation { get => S.startRotation; set => S.startRotation = value; }
            public MinMaxGradient startColor { get => S.startColor; set => S.startColor = value; }
            public MinMaxCurve gravityModifier { get => S.gravityModifier; set => S.gravityModifier = value; }
            public float simulationSpeed { get => S.simulationSpeed; set => S.simulationSpeed = value; }
            public bool useUnscaledTime { get => S.useUnscaledTime; set => S.useUnscaledTime = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => S.simulationSpace; set => S.simulationSpace = value; }
            public ParticleSystemScalingMode scalingMode { get => S.scalingMode; set => S.scalingMode = value; }
            public bool playOnAwake { get => S.playOnAwake; set => S.playOnAwake = value; }
            public int maxParticles { get => S.maxParticles; set => S.maxParticles = value; }
            public ParticleSystemStopAction stopAction { get => S.stopAction; set => S.stopAction = value; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            private Settings S => m_System.m_Settings;

            public bool enabled { get => S.emissionEnabled; set => S.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => S.rateOverTime; set => S.rateOverTime = value; }
            public MinMaxCurve rateOverDistance { get => S.rateOverDistance; set => S.rateOverDistance = value; }
        }
    }

}
