// Stand-in for UnityEngine's AudioSource (no sound device here): a source keeps its clip and settings, and plays for the clip's length on the unscaled clock.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private bool m_Paused;
        private float m_StartClock;
        private float m_PausedAt;
        private float m_OneShotEnd;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        private static float Clock => Time.unscaledTime;
        private bool Woken { get { Wake(); return true; } }
        private float Rate => Mathf.Abs(pitch) > 0f ? Mathf.Abs(pitch) : 0f;
        private float Elapsed => (m_Paused ? m_PausedAt : Clock) - m_StartClock;

        private bool ClipRunning
        {
            get
            {
                if (!m_Playing || m_Paused) return false;
                if (loop || clip == null) return m_Playing;
                return Rate > 0f ? Elapsed * Rate < clip.length : true;
            }
        }

        public bool isPlaying => Woken && ClipRunning || (!m_Paused && Clock < m_OneShotEnd);

        public void Play()
        {
            m_Woken = true;
            m_Playing = true;
            m_Paused = false;
            m_StartClock = Clock;
        }

        public void Stop()
        {
            m_Woken = true;
            m_Playing = false;
            m_Paused = false;
            m_OneShotEnd = 0f;
        }

        public void Pause()
        {
            m_Woken = true;
            if (m_Paused) return;
            m_Paused = true;
            m_PausedAt = Clock;
        }

        public void UnPause()
        {
            m_Woken = true;
            if (!m_Paused) return;
            m_StartClock += Clock - m_PausedAt;
            m_Paused = false;
        }

        // Unity starts a playOnAwake source with a clip when its object first wakes. Non-script components get
        // no activation message here, so the wake is noticed on attach or at the first look once active.
        private bool m_Woken;

        private void Wake()
        {
            if (m_Woken || gameObject == null || !gameObject.activeInHierarchy) return;
            m_Woken = true;
            if (playOnAwake && clip != null && enabled && !m_Playing) Play();
        }

        protected internal override void OnAttached() { m_Woken = false; Wake(); }

        // Unity makes a temporary "One shot audio" object that plays the clip there and is destroyed after it.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource s = go.AddComponent<AudioSource>();
            s.clip = clip;
            s.spatialBlend = 1f;
            s.volume = volume;
            s.Play();
            Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }
    }
}
