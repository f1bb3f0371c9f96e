// Stand-in for UnityEngine's Shader and Material (no renderer here): materials keep their properties in a dictionary.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        internal readonly HashSet<string> m_Properties = new HashSet<string>();

        private Shader(string name) { this.name = name; }

        // Named shaders have no source here; one found by name declares the common _Color and _MainTex pair.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            // Unity returns null for a shader it cannot find; here any unknown name creates one.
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
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        internal Renderer m_Owner;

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
            foreach (KeyValuePair<string, object> p in source.m_Props) m_Props[p.Key] = p.Value;
        }

        public Shader shader { get; set; }
        public Color color { get => Get("_Color", default(Color)); set => SetColor("_Color", value); }
        public Vector2 mainTextureOffset { get => Get("_MainTex_ST", Vector2.zero); set => SetTextureOffset("_MainTex", value); }

        /// <summary>
        /// Unlike Unity, a value set on the material counts even if its shader does not declare it.
        /// </summary>
        public bool HasProperty(string name) { return m_Props.ContainsKey(name) || (shader != null && shader.m_Properties.Contains(name)); }

        private T Get<T>(string name, T fallback) { return m_Props.TryGetValue(name, out object v) && v is T t ? t : fallback; }

        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST"] = value; }
    }
}
