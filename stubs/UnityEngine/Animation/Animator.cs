// Stand-in for UnityEngine's Animator (no animation is evaluated): keeps parameters, the state last played on each layer with its time; finds bones by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_Short;
        internal float m_Normalized;

        public float normalizedTime => m_Normalized;
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullPath || h == m_Short; }
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

        private class LayerState
        {
            public string name;
            public int fullPath, shortName;
            public float startClock, offset, manual;
            public bool fixedTime;
            public LayerState Clone() { return (LayerState)MemberwiseClone(); }
        }

        private class Data
        {
            public Animator owner;
            public Dictionary<int, object> parameters = new Dictionary<int, object>();
            public Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
            public Dictionary<HumanBodyBones, Transform> bones = new Dictionary<HumanBodyBones, Transform>();

            public Data Copy()
            {
                Data d = new Data
                {
                    parameters = new Dictionary<int, object>(parameters),
                    bones = new Dictionary<HumanBodyBones, Transform>(bones),
                };
                foreach (KeyValuePair<int, LayerState> l in layers) d.layers[l.Key] = l.Value.Clone();
                return d;
            }
        }

        private Data m_Data = new Data();

        // The state belongs to one animator; a copy made by Instantiate starts from the original's.
        private Data D
        {
            get
            {
                if (m_Data.owner == null) m_Data.owner = this;
                else if (m_Data.owner != this) { m_Data = m_Data.Copy(); m_Data.owner = this; }
                return m_Data;
            }
        }

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }

        public static int StringToHash(string name)
        {
            int h = (int)Crc32.Of(name ?? "");
            if (name != null) s_Names[h] = name;
            return h;
        }

        private static string NameOf(int hash) { return s_Names.TryGetValue(hash, out string n) ? n : null; }

        public void SetFloat(string name, float value) { D.parameters[StringToHash(name)] = value; }
        public void SetBool(string name, bool value) { D.parameters[StringToHash(name)] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { object v; return D.parameters.TryGetValue(id, out v) && (v is bool b ? b : v is Trigger t && t.set); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        /// <summary>
        /// The trigger stays set until the parameter is written again, because no transition ever
        /// consumes it here; in Unity, a transition that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(int id) { D.parameters[id] = new Trigger { set = true }; }

        private class Trigger { public bool set; }

        // ---- states ----
        private float Clock => updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;

        private float LengthOf(LayerState s)
        {
            // Unity takes the length of the clip the state plays. This stub takes the first
            // controller clip named like the state's last dotted part, or 1 second if none
            // matches. With a 2-second clip "Run", "Base Layer.Run" reaches normalizedTime 0.5
            // after 1 second at speed 1.
            if (runtimeAnimatorController != null && s.name != null)
            {
                string shortName = s.name.Substring(s.name.LastIndexOf('.') + 1);
                foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                    if (c != null && c.name == shortName && c.length > 0f) return c.length;
            }
            return 1f;
        }

        private float Seconds(LayerState s) { return (Clock - s.startClock) * speed + s.manual; }

        private void Start(string name, int hash, int layer, float offset, bool fixedTime)
        {
            LayerState s = new LayerState { name = name, startClock = Clock, offset = offset, fixedTime = fixedTime };
            if (name != null)
            {
                int dot = name.LastIndexOf('.');
                s.shortName = StringToHash(dot >= 0 ? name.Substring(dot + 1) : name);
                s.fullPath = StringToHash(dot >= 0 ? name : (layer <= 0 ? "Base Layer" : "Layer " + layer) + "." + name);
            }
            else
            {
                s.shortName = hash;
                s.fullPath = hash;
                s.name = NameOf(hash);
            }
            D.layers[Mathf.Max(0, layer)] = s;
        }

        private static float Offset(float t) { return float.IsNegativeInfinity(t) || float.IsNaN(t) ? 0f : t; }

        /// <summary>
        /// Unity plays the first state with that name on any layer when the layer is -1; here -1
        /// always means layer 0, under the path "Base Layer".
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Start(stateName, 0, layer, Offset(normalizedTime), false); }

        private AnimatorStateInfo Info(LayerState s)
        {
            if (s == null) return default;
            float len = LengthOf(s);
            float startNorm = s.fixedTime ? s.offset / len : s.offset;
            return new AnimatorStateInfo
            {
                m_FullPath = s.fullPath,
                m_Short = s.shortName,
                m_Normalized = startNorm + Seconds(s) / len,
            };
        }

        private LayerState Layer(int layerIndex) { return D.layers.TryGetValue(layerIndex, out LayerState s) ? s : null; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info(Layer(layerIndex)); }

        // Advances the played states by deltaTime, as a manual Animator update does.
        public void Update(float deltaTime) { foreach (LayerState s in D.layers.Values) s.manual += deltaTime * speed; }

        // Common Mixamo names for the bones whose names differ from the enum.
        private static readonly Dictionary<string, HumanBodyBones> s_Aliases = new Dictionary<string, HumanBodyBones>(System.StringComparer.OrdinalIgnoreCase)
        {
            { "Spine1", HumanBodyBones.Chest }, { "Spine2", HumanBodyBones.UpperChest },
            { "LeftArm", HumanBodyBones.LeftUpperArm }, { "RightArm", HumanBodyBones.RightUpperArm },
            { "LeftForeArm", HumanBodyBones.LeftLowerArm }, { "RightForeArm", HumanBodyBones.RightLowerArm },
            { "LeftUpLeg", HumanBodyBones.LeftUpperLeg }, { "RightUpLeg", HumanBodyBones.RightUpperLeg },
            { "LeftLeg", HumanBodyBones.LeftLowerLeg }, { "RightLeg", HumanBodyBones.RightLowerLeg },
            { "LeftToeBase", HumanBodyBones.LeftToes }, { "RightToeBase", HumanBodyBones.RightToes },
        };

        private static bool Names(string objectName, HumanBodyBones bone)
        {
            int cut = Mathf.Max(objectName.LastIndexOf(':'), objectName.LastIndexOf('|'));
            string n = cut >= 0 ? objectName.Substring(cut + 1) : objectName;
            if (string.Equals(n, bone.ToString(), System.StringComparison.OrdinalIgnoreCase)) return true;
            return s_Aliases.TryGetValue(n, out HumanBodyBones b) && b == bone;
        }

        private static Transform Search(Transform t, HumanBodyBones bone)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (Names(c.name, bone)) return c;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Transform r = Search(t.GetChild(i), bone);
                if (r != null) return r;
            }
            return null;
        }

        // The registered bone, else the nearest child named like the bone ("Head", "mixamorig:Hips", ...).
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            if (D.bones.TryGetValue(humanBoneId, out Transform t) && t != null) return t;
            // Unity reads the bone from the humanoid avatar's mapping. Without a registered bone,
            // this stub searches the hierarchy for a name that matches the bone or a listed alias
            // after any ':' or '|' prefix.
            return humanBoneId == HumanBodyBones.LastBone ? null : Search(transform, humanBoneId);
        }
    }
}
