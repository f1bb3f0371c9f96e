// Stand-in for UnityEngine.Audio's mixer types (no mixing here): a mixer keeps its exposed parameters.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();

        // Stand-in only: a named mixer.
        public AudioMixer(string name = "AudioMixer")
        {
            this.name = name;
        }

        public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }

        public bool GetFloat(string name, out float value)
        {
            return m_Params.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
