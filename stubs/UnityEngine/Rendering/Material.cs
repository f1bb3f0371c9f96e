// Stand-in for UnityEngine's Shader, Material and MaterialPropertyBlock (no renderer here): materials keep their properties in a dictionary.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        private static readonly List<string> s_Names = new List<string>();
        internal readonly HashSet<string> m_Properties = new HashSet<string>();

        private Shader(string name) { this.name = name; }

        public int renderQueue { get; set; } = 2000;

        // Named shaders have no source here; one found by name declares the common _Color and _MainTex pair.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!s_Shaders.TryGetValue(name, out Shader s)) s = Create(name, "_Color", "_MainTex");
            return s;
        }

        // Stand-in only: registers a named shader declaring the given properties (for HasProperty).
        public static Shader Create(string name, params string[] properties)
        {
            Shader s = new Shader(name);
            foreach (string p in properties) s.m_Properties.Add(p);
            s_Shaders[name] = s;
            return s;
        }

        public static int PropertyToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out int id))
            {
                id = s_Names.Count + 1;
                s_Ids[name] = id;
                s_Names.Add(name);
            }
            return id;
        }

        internal static string IDToName(int id) { return id >= 1 && id <= s_Names.Count ? s_Names[id - 1] : "#" + id; }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        internal readonly HashSet<string> m_Keywords = new HashSet<string>();
        internal Renderer m_Owner;
        private int m_RenderQueue = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
            if (shader != null && shader.m_Properties.Contains("_Color")) m_Props["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public int renderQueue { get => m_RenderQueue >= 0 ? m_RenderQueue : shader != null ? shader.renderQueue : 2000; set => m_RenderQueue = value; }
        public bool enableInstancing { get; set; }
        public string[] shaderKeywords { get { string[] k = new string[m_Keywords.Count]; m_Keywords.CopyTo(k); return k; } set { m_Keywords.Clear(); if (value != null) foreach (string k in value) m_Keywords.Add(k); } }

        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }

        public bool HasProperty(string name) { return m_Props.ContainsKey(name) || m_Props.ContainsKey(name + "_ST") || (shader != null && shader.m_Properties.Contains(name)); }
        public bool HasProperty(int nameID) { return HasProperty(Shader.IDToName(nameID)); }

        private T Get<T>(string name, T fallback) { return m_Props.TryGetValue(name, out object v) && v is T t ? t : fallback; }

        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public void SetColor(int nameID, Color value) { SetColor(Shader.IDToName(nameID), value); }
        public Color GetColor(string name) { return Get(name, default(Color)); }
        public Color GetColor(int nameID) { return GetColor(Shader.IDToName(nameID)); }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IDToName(nameID), value); }
        public float GetFloat(string name) { return Get(name, 0f); }
        public float GetFloat(int nameID) { return GetFloat(Shader.IDToName(nameID)); }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetInt(int nameID, int value) { SetFloat(nameID, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int nameID) { return (int)GetFloat(nameID); }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IDToName(nameID), value); }
        public Vector4 GetVector(string name) { return Get(name, default(Vector4)); }
        public Vector4 GetVector(int nameID) { return GetVector(Shader.IDToName(nameID)); }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IDToName(nameID), value); }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.IDToName(nameID)); }

        // Offset and scale live together as Unity's "<name>_ST" vector (scale xy, offset zw).
        private Vector4 ST(string name) { return Get(name + "_ST", new Vector4(1f, 1f, 0f, 0f)); }
        public void SetTextureOffset(string name, Vector2 value) { Vector4 st = ST(name); m_Props[name + "_ST"] = new Vector4(st.x, st.y, value.x, value.y); }
        public void SetTextureOffset(int nameID, Vector2 value) { SetTextureOffset(Shader.IDToName(nameID), value); }
        public Vector2 GetTextureOffset(string name) { Vector4 st = ST(name); return new Vector2(st.z, st.w); }
        public Vector2 GetTextureOffset(int nameID) { return GetTextureOffset(Shader.IDToName(nameID)); }
        public void SetTextureScale(string name, Vector2 value) { Vector4 st = ST(name); m_Props[name + "_ST"] = new Vector4(value.x, value.y, st.z, st.w); }
        public void SetTextureScale(int nameID, Vector2 value) { SetTextureScale(Shader.IDToName(nameID), value); }
        public Vector2 GetTextureScale(string name) { Vector4 st = ST(name); return new Vector2(st.x, st.y); }
        public Vector2 GetTextureScale(int nameID) { return GetTextureScale(Shader.IDToName(nameID)); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Props.Clear();
            foreach (KeyValuePair<string, object> p in mat.m_Props) m_Props[p.Key] = p.Value;
            m_Keywords.Clear();
            foreach (string k in mat.m_Keywords) m_Keywords.Add(k);
            m_RenderQueue = mat.m_RenderQueue;
            enableInstancing = mat.enableInstancing;
        }

        public void Lerp(Material start, Material end, float t)
        {
            foreach (KeyValuePair<string, object> p in start.m_Props)
            {
                if (!end.m_Props.TryGetValue(p.Key, out object e)) continue;
                if (p.Value is Color ca && e is Color cb) m_Props[p.Key] = Color.Lerp(ca, cb, t);
                else if (p.Value is float fa && e is float fb) m_Props[p.Key] = Mathf.Lerp(fa, fb, t);
                else if (p.Value is Vector4 va && e is Vector4 vb) m_Props[p.Key] = Vector4.Lerp(va, vb, t);
            }
        }
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public bool isEmpty => m_Props.Count == 0;
        public void Clear() { m_Props.Clear(); }
        private T Get<T>(string name, T fallback) { return m_Props.TryGetValue(name, out object v) && v is T t ? t : fallback; }

        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public void SetColor(int nameID, Color value) { SetColor(Shader.IDToName(nameID), value); }
        public Color GetColor(string name) { return Get(name, default(Color)); }
        public Color GetColor(int nameID) { return GetColor(Shader.IDToName(nameID)); }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IDToName(nameID), value); }
        public float GetFloat(string name) { return Get(name, 0f); }
        public float GetFloat(int nameID) { return GetFloat(Shader.IDToName(nameID)); }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IDToName(nameID), value); }
        public Vector4 GetVector(string name) { return Get(name, default(Vector4)); }
        public Vector4 GetVector(int nameID) { return GetVector(Shader.IDToName(nameID)); }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IDToName(nameID), value); }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.IDToName(nameID)); }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            m_Props.Clear();
            if (other != null) foreach (KeyValuePair<string, object> p in other.m_Props) m_Props[p.Key] = p.Value;
        }
    }
}
