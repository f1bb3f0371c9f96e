// Stand-in for UnityEngine.Audio's mixer types (no mixing here): a mixer keeps its exposed parameters, groups and snapshots.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
        private readonly List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();
        private readonly List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();

        // Stand-in only: a named mixer with a "Master" group and a "Snapshot".
        public AudioMixer(string name = "AudioMixer")
        {
            this.name = name;
            AddGroup("Master");
            AddSnapshot("Snapshot");
        }

        // Stand-in only: the snapshot last transitioned to.
        public AudioMixerSnapshot currentSnapshot { get; internal set; }

        public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }

        public bool GetFloat(string name, out float value)
        {
            return m_Params.TryGetValue(name, out value);
        }

        // Stand-in only: adds a group; its path is "Master/<name>" unless it is Master itself.
        public AudioMixerGroup AddGroup(string name)
        {
            AudioMixerGroup g = new AudioMixerGroup(this, name, m_Groups.Count == 0 ? name : "Master/" + name);
            m_Groups.Add(g);
            return g;
        }

        // Stand-in only: adds a named snapshot.
        public AudioMixerSnapshot AddSnapshot(string name)
        {
            AudioMixerSnapshot s = new AudioMixerSnapshot(this, name);
            m_Snapshots.Add(s);
            if (currentSnapshot == null) currentSnapshot = s;
            return s;
        }
    }

    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup(AudioMixer mixer, string name, string path) { audioMixer = mixer; this.name = name; this.path = path; }
        public AudioMixer audioMixer { get; private set; }
        internal string path { get; private set; }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixerSnapshot(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }
        public AudioMixer audioMixer { get; private set; }
    }
}
