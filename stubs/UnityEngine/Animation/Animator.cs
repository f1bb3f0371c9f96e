// Stand-in for UnityEngine's Animator (no animation is evaluated): keeps parameters, the state last played on each layer with its time, layer weights, IK targets; finds bones by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash => Animator.StringToHash(name);
        public AnimatorControllerParameterType type { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_Short, m_Tag;
        internal float m_Normalized, m_Length, m_Speed, m_SpeedMultiplier;
        internal bool m_Loop;

        public int fullPathHash => m_FullPath;
        public int nameHash => m_FullPath;
        public int shortNameHash => m_Short;
        public int tagHash => m_Tag;
        public float normalizedTime => m_Normalized;
        public float length => m_Length;
        public float speed => m_Speed;
        public float speedMultiplier => m_SpeedMultiplier;
        public bool loop => m_Loop;
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullPath || h == m_Short; }
        public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_Tag; }
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

        private class LayerState
        {
            public string name;
            public int fullPath, shortName;
            public float startClock, offset, manual, transition;
            public bool fixedTime;
            public LayerState Clone() { return (LayerState)MemberwiseClone(); }
        }

        private class Data
        {
            public Animator owner;
            public Dictionary<int, object> parameters = new Dictionary<int, object>();
            public Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
            public Dictionary<int, float> weights = new Dictionary<int, float>();
            public Dictionary<int, Vector4> ik = new Dictionary<int, Vector4>();
            public Dictionary<int, Quaternion> ikRot = new Dictionary<int, Quaternion>();
            public Dictionary<int, float> ikRotWeights = new Dictionary<int, float>();
            public Dictionary<HumanBodyBones, Transform> bones = new Dictionary<HumanBodyBones, Transform>();

            public Data Copy()
            {
                Data d = new Data
                {
                    parameters = new Dictionary<int, object>(parameters),
                    weights = new Dictionary<int, float>(weights),
                    ik = new Dictionary<int, Vector4>(ik),
                    ikRot = new Dictionary<int, Quaternion>(ikRot),
                    ikRotWeights = new Dictionary<int, float>(ikRotWeights),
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
        public bool applyRootMotion { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool fireEvents { get; set; } = true;
        public bool logWarnings { get; set; } = true;
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool stabilizeFeet { get; set; }
        public float feetPivotActive { get; set; }
        public bool layersAffectMassCenter { get; set; }
        public bool isHuman => avatar != null && avatar.isHuman;
        public bool hasRootMotion => applyRootMotion;
        public bool isInitialized => runtimeAnimatorController != null;
        public float humanScale => 1f;
        public Vector3 deltaPosition => Vector3.zero;
        public Quaternion deltaRotation => Quaternion.identity;
        public Vector3 velocity => Vector3.zero;
        public Vector3 angularVelocity => Vector3.zero;
        public Vector3 rootPosition { get => transform.position; set => transform.position = value; }
        public Quaternion rootRotation { get => transform.rotation; set => transform.rotation = value; }
        public Vector3 bodyPosition { get; set; }
        public Quaternion bodyRotation { get; set; } = Quaternion.identity;

        public static int StringToHash(string name)
        {
            int h = (int)Crc32.Of(name ?? "");
            if (name != null) s_Names[h] = name;
            return h;
        }

        private static string NameOf(int hash) { return s_Names.TryGetValue(hash, out string n) ? n : null; }

        // ---- parameters ----
        private T Get<T>(int id) { return D.parameters.TryGetValue(id, out object v) && v is T t ? t : default; }
        public void SetFloat(string name, float value) { D.parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { D.parameters[id] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(StringToHash(name), value, dampTime, deltaTime); }
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float cur = GetFloat(id);
            D.parameters[id] = dampTime <= 0f ? value : cur + (value - cur) * Mathf.Clamp01(deltaTime / dampTime);
        }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetInteger(string name, int value) { D.parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { D.parameters[id] = value; }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }
        public void SetBool(string name, bool value) { D.parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { D.parameters[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { object v; return D.parameters.TryGetValue(id, out v) && (v is bool b ? b : v is Trigger t && t.set); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { D.parameters[id] = new Trigger { set = true }; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { D.parameters[id] = new Trigger { set = false }; }

        private class Trigger { public bool set; }

        public int parameterCount => D.parameters.Count;

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                List<AnimatorControllerParameter> r = new List<AnimatorControllerParameter>();
                foreach (KeyValuePair<int, object> p in D.parameters)
                {
                    AnimatorControllerParameter a = new AnimatorControllerParameter { name = NameOf(p.Key) ?? p.Key.ToString() };
                    if (p.Value is float f) { a.type = AnimatorControllerParameterType.Float; a.defaultFloat = f; }
                    else if (p.Value is int i) { a.type = AnimatorControllerParameterType.Int; a.defaultInt = i; }
                    else if (p.Value is bool b) { a.type = AnimatorControllerParameterType.Bool; a.defaultBool = b; }
                    else a.type = AnimatorControllerParameterType.Trigger;
                    r.Add(a);
                }
                return r.ToArray();
            }
        }

        public AnimatorControllerParameter GetParameter(int index) { return parameters[index]; }

        // ---- states ----
        private float Clock => updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;

        private float LengthOf(LayerState s)
        {
            if (runtimeAnimatorController != null && s.name != null)
            {
                string shortName = s.name.Substring(s.name.LastIndexOf('.') + 1);
                foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                    if (c != null && c.name == shortName && c.length > 0f) return c.length;
            }
            return 1f;
        }

        private float Seconds(LayerState s) { return (Clock - s.startClock) * speed + s.manual; }

        private void Start(string name, int hash, int layer, float offset, bool fixedTime, float transition)
        {
            LayerState s = new LayerState { name = name, startClock = Clock, offset = offset, fixedTime = fixedTime, transition = transition };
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

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Start(stateName, 0, layer, Offset(normalizedTime), false, 0f); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { Start(null, stateNameHash, layer, Offset(normalizedTime), false, 0f); }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) { Start(stateName, 0, layer, Offset(fixedTime), true, 0f); }
        public void PlayInFixedTime(int stateNameHash, int layer = -1, float fixedTime = float.NegativeInfinity) { Start(null, stateNameHash, layer, Offset(fixedTime), true, 0f); }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f)
        {
            Start(stateName, 0, layer, Offset(normalizedTimeOffset), false, 0f);
            LayerState s = D.layers[Mathf.Max(0, layer)];
            s.transition = normalizedTransitionDuration * LengthOf(s);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f)
        {
            Start(null, stateHashName, layer, Offset(normalizedTimeOffset), false, 0f);
            LayerState s = D.layers[Mathf.Max(0, layer)];
            s.transition = normalizedTransitionDuration * LengthOf(s);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f, float normalizedTransitionTime = 0f)
        {
            Start(stateName, 0, layer, Offset(fixedTimeOffset), true, fixedTransitionDuration);
        }

        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f, float normalizedTransitionTime = 0f)
        {
            Start(null, stateHashName, layer, Offset(fixedTimeOffset), true, fixedTransitionDuration);
        }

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
                m_Length = len,
                m_Speed = 1f,
                m_SpeedMultiplier = speed,
            };
        }

        private LayerState Layer(int layerIndex) { return D.layers.TryGetValue(layerIndex, out LayerState s) ? s : null; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info(Layer(layerIndex)); }
        public bool IsInTransition(int layerIndex) { LayerState s = Layer(layerIndex); return s != null && Seconds(s) < s.transition; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return IsInTransition(layerIndex) ? Info(Layer(layerIndex)) : default; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            LayerState s = Layer(layerIndex);
            if (s == null || runtimeAnimatorController == null) return new AnimatorClipInfo[0];
            foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                if (c != null && s.name != null && c.name == s.name.Substring(s.name.LastIndexOf('.') + 1)) return new[] { new AnimatorClipInfo(c, 1f) };
            return new AnimatorClipInfo[0];
        }

        // Advances the played states by deltaTime, as a manual Animator update does.
        public void Update(float deltaTime) { foreach (LayerState s in D.layers.Values) s.manual += deltaTime * speed; }

        // Back to the start: no state played, parameters cleared.
        public void Rebind() { D.layers.Clear(); D.parameters.Clear(); }

        // ---- layers ----
        public int layerCount
        {
            get
            {
                int n = 1;
                foreach (int k in D.weights.Keys) n = Mathf.Max(n, k + 1);
                foreach (int k in D.layers.Keys) n = Mathf.Max(n, k + 1);
                return n;
            }
        }

        public float GetLayerWeight(int layerIndex) { return D.weights.TryGetValue(layerIndex, out float w) ? w : layerIndex == 0 ? 1f : 0f; }
        public void SetLayerWeight(int layerIndex, float weight) { D.weights[layerIndex] = weight; }

        // ---- IK and bones ----
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { Vector4 v = IK((int)goal); D.ik[(int)goal] = new Vector4(goalPosition.x, goalPosition.y, goalPosition.z, v.w); }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { Vector4 v = IK((int)goal); return new Vector3(v.x, v.y, v.z); }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { Vector4 v = IK((int)goal); v.w = value; D.ik[(int)goal] = v; }
        public float GetIKPositionWeight(AvatarIKGoal goal) { return IK((int)goal).w; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { D.ikRot[(int)goal] = goalRotation; }
        public Quaternion GetIKRotation(AvatarIKGoal goal) { return D.ikRot.TryGetValue((int)goal, out Quaternion q) ? q : Quaternion.identity; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { D.ikRotWeights[(int)goal] = value; }
        public float GetIKRotationWeight(AvatarIKGoal goal) { return D.ikRotWeights.TryGetValue((int)goal, out float w) ? w : 0f; }
        public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) { Vector4 v = IK(10 + (int)hint); D.ik[10 + (int)hint] = new Vector4(hintPosition.x, hintPosition.y, hintPosition.z, v.w); }
        public Vector3 GetIKHintPosition(AvatarIKHint hint) { Vector4 v = IK(10 + (int)hint); return new Vector3(v.x, v.y, v.z); }
        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) { Vector4 v = IK(10 + (int)hint); v.w = value; D.ik[10 + (int)hint] = v; }
        public float GetIKHintPositionWeight(AvatarIKHint hint) { return IK(10 + (int)hint).w; }
        public void SetLookAtPosition(Vector3 lookAtPosition) { Vector4 v = IK(20); D.ik[20] = new Vector4(lookAtPosition.x, lookAtPosition.y, lookAtPosition.z, v.w); }
        public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f)
        {
            Vector4 v = IK(20); v.w = weight; D.ik[20] = v;
            D.ik[21] = new Vector4(bodyWeight, headWeight, eyesWeight, clampWeight);
        }
        private Vector4 IK(int key) { return D.ik.TryGetValue(key, out Vector4 v) ? v : default; }

        // Stand-in only: where SetLookAtPosition/SetLookAtWeight were last aimed.
        public Vector3 lookAtPosition { get { Vector4 v = IK(20); return new Vector3(v.x, v.y, v.z); } }
        public float lookAtWeight => IK(20).w;

        public void SetBoneLocalRotation(HumanBodyBones humanBoneId, Quaternion rotation)
        {
            Transform t = GetBoneTransform(humanBoneId);
            if (t != null) t.localRotation = rotation;
        }

        // Stand-in only: tells the animator which transform is a humanoid bone (a rig would map it).
        public void SetBoneTransform(HumanBodyBones humanBoneId, Transform bone) { D.bones[humanBoneId] = bone; }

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
            return humanBoneId == HumanBodyBones.LastBone ? null : Search(transform, humanBoneId);
        }
    }

    public struct AnimatorClipInfo
    {
        private readonly AnimationClip m_Clip;
        private readonly float m_Weight;
        internal AnimatorClipInfo(AnimationClip clip, float weight) { m_Clip = clip; m_Weight = weight; }
        public AnimationClip clip => m_Clip;
        public float weight => m_Weight;
    }
}
