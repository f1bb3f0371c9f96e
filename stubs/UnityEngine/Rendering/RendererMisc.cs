// Stand-in for UnityEngine's Projector, LineRenderer, TrailRenderer, OcclusionPortal, LODGroup and ReflectionProbe (nothing is drawn): they keep what is set.
using System.Collections.Generic;

namespace UnityEngine
{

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

}
