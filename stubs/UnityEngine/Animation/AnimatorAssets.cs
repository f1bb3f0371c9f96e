// Stand-in for UnityEngine's animation assets: RuntimeAnimatorController, StateMachineBehaviour and AnimationClip (no animation data here; they keep names and lengths).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController() { name = ""; }

        // Stand-in only: a named controller holding the given clips (their lengths time the Animator's states).
        public RuntimeAnimatorController(string name, params AnimationClip[] clips)
        {
            this.name = name;
            animationClips = clips ?? new AnimationClip[0];
        }

        public AnimationClip[] animationClips { get; protected set; } = new AnimationClip[0];
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        private float m_Length;

        public AnimationClip() { name = ""; }

        // Stand-in only: a named clip of the given length in seconds.
        public AnimationClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        public float length => m_Length;
        public WrapMode wrapMode { get; set; }
        public bool isLooping => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;
    }
}
