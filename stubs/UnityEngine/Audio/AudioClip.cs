// Stand-in for UnityEngine's AudioClip (no audio data decoded here): a named clip with its length and samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Stand-in only: a named clip of the given length in seconds (44.1 kHz stereo).
        public AudioClip(string name, float length = 1f) : this(name, Mathf.Max(0, (int)(length * 44100f)), 2, 44100) { }

        private AudioClip(string name, int lengthSamples, int channels, int frequency)
        {
            this.name = name;
            samples = lengthSamples;
            this.channels = channels;
            this.frequency = frequency;
        }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
    }
}
