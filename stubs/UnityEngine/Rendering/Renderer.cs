// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer and MeshFilter (nothing is drawn): they keep materials, switches and blend-shape weights.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        // A fresh array on every change, so copies made by Instantiate never share one.
        private Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;
        /// <summary>
        /// Unity counts only renderers that some camera sees; with nothing drawn, this uses the
        /// enabled and active state instead.
        /// </summary>
        public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                Material[] m = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                m[0] = value;
                m_Materials = m;
            }
        }

        // Reading material(s) gives this renderer its own copies, as Unity does.
        private Material Own(int i, Material[] m)
        {
            Material src = m[i];
            if (src == null || src.m_Owner == this) return src;
            Material copy = new Material(src);
            copy.name = src.name.EndsWith(" (Instance)") ? src.name : src.name + " (Instance)";
            copy.m_Owner = this;
            m[i] = copy;
            return copy;
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) return null;
                Material[] m = (Material[])m_Materials.Clone();
                Material r = Own(0, m);
                m_Materials = m;
                return r;
            }
            set => sharedMaterial = value;
        }

        internal virtual Bounds LocalBounds()
        {
            MeshFilter f = GetComponent<MeshFilter>();
            return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }

        // World-space box around the local bounds, placed by the transform.
        public Bounds bounds
        {
            get
            {
                Bounds lb = LocalBounds();
                Vector3 c = lb.center, h = lb.extents;
                Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 p = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private class WeightData { public SkinnedMeshRenderer owner; public Dictionary<int, float> values = new Dictionary<int, float>(); }
        private WeightData m_Weights = new WeightData();

        public Mesh sharedMesh { get; set; }
        public bool updateWhenOffscreen { get; set; }
        public Bounds localBounds { get; set; }

        // Weights belong to one renderer; a copy made by Instantiate starts from the original's values.
        private Dictionary<int, float> Weights
        {
            get
            {
                if (m_Weights.owner == null) m_Weights.owner = this;
                else if (m_Weights.owner != this) m_Weights = new WeightData { owner = this, values = new Dictionary<int, float>(m_Weights.values) };
                return m_Weights.values;
            }
        }

        public float GetBlendShapeWeight(int index) { return Weights.TryGetValue(index, out float w) ? w : 0f; }
        public void SetBlendShapeWeight(int index, float value) { Weights[index] = value; }

        internal override Bounds LocalBounds()
        {
            if (localBounds.size != Vector3.zero) return localBounds;
            return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }
    }
}
