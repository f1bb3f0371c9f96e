// Stand-in for UnityEngine's Projector, LineRenderer, TrailRenderer, OcclusionPortal, LODGroup and ReflectionProbe (nothing is drawn): they keep what is set.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LineTextureMode { Stretch = 0, Tile = 1, DistributePerSegment = 2, RepeatPerSegment = 3 }
    public enum LineAlignment { View = 0, TransformZ = 1 }

    public class Projector : Behaviour
    {
        public Material material { get; set; }
        public float nearClipPlane { get; set; } = 0.1f;
        public float farClipPlane { get; set; } = 100f;
        public float fieldOfView { get; set; } = 30f;
        public float aspectRatio { get; set; } = 1f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 10f;
        public int ignoreLayers { get; set; }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[2];

        public int positionCount
        {
            get => m_Positions.Length;
            set
            {
                Vector3[] p = new Vector3[Mathf.Max(0, value)];
                System.Array.Copy(m_Positions, p, Mathf.Min(p.Length, m_Positions.Length));
                m_Positions = p;
            }
        }

        public void SetPosition(int index, Vector3 position) { Vector3[] p = (Vector3[])m_Positions.Clone(); p[index] = position; m_Positions = p; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public void SetPositions(Vector3[] positions) { m_Positions = (Vector3[])positions.Clone(); }
        public int GetPositions(Vector3[] positions) { int n = Mathf.Min(positions.Length, m_Positions.Length); System.Array.Copy(m_Positions, positions, n); return n; }

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public int numCapVertices { get; set; }
        public int numCornerVertices { get; set; }
        public LineTextureMode textureMode { get; set; }
        public LineAlignment alignment { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float minVertexDistance { get; set; } = 0.1f;
        public bool emitting { get; set; } = true;
        public bool autodestruct { get; set; }
        public int positionCount { get; private set; }
        public void Clear() { positionCount = 0; }
    }

    public class OcclusionPortal : Component
    {
        public bool open { get; set; } = true;
    }

    public struct LOD
    {
        public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
        {
            this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
            this.renderers = renderers;
            fadeTransitionWidth = 0f;
        }

        public float screenRelativeTransitionHeight;
        public float fadeTransitionWidth;
        public Renderer[] renderers;
    }

    public class LODGroup : Component
    {
        private LOD[] m_Lods = new LOD[0];

        public bool enabled { get; set; } = true;
        public Vector3 localReferencePoint { get; set; }
        public float size { get; set; } = 1f;
        public int lodCount => m_Lods.Length;
        public bool animateCrossFading { get; set; }
        public LOD[] GetLODs() { return (LOD[])m_Lods.Clone(); }
        public void SetLODs(LOD[] lods) { m_Lods = lods != null ? (LOD[])lods.Clone() : new LOD[0]; }

        // Stand-in only: the level forced by ForceLOD (-1 = none).
        public int forcedLOD { get; private set; } = -1;
        public void ForceLOD(int index) { forcedLOD = index; }

        public void RecalculateBounds()
        {
            List<Vector3> points = new List<Vector3>();
            foreach (LOD l in m_Lods)
                if (l.renderers != null)
                    foreach (Renderer r in l.renderers)
                        if (r != null) { Bounds b = r.bounds; points.Add(b.center - b.extents); points.Add(b.center + b.extents); }
            if (points.Count == 0) return;
            Vector3 min = points[0], max = points[0];
            foreach (Vector3 p in points) { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
            localReferencePoint = transform.InverseTransformPoint((min + max) * 0.5f);
            Vector3 s = max - min;
            size = Mathf.Max(s.x, Mathf.Max(s.y, s.z));
        }
    }

    public class ReflectionProbe : Behaviour
    {
        private int m_Renders;
        public Vector3 size { get; set; } = new Vector3(10f, 10f, 10f);
        public Vector3 center { get; set; }
        public float intensity { get; set; } = 1f;
        public int importance { get; set; } = 1;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public bool boxProjection { get; set; }
        public Texture bakedTexture { get; set; }
        public Texture customBakedTexture { get; set; }

        // Returns the render's id; no image is made here.
        public int RenderProbe(RenderTexture targetTexture = null) { return ++m_Renders; }
        public bool IsFinishedRendering(int renderId) { return renderId <= m_Renders; }
    }
}
