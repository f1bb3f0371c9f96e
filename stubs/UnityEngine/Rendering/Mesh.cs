// Stand-in for UnityEngine's Mesh: keeps vertex data and blend-shape names; bounds are computed from the vertices.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private readonly List<string> m_BlendShapes = new List<string>();

        public Mesh() { name = ""; }

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; RecalculateBounds(); } }
        public int[] triangles { get; set; } = new int[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int subMeshCount { get; set; } = 1;
        public int vertexCount => m_Vertices.Length;
        public Bounds bounds { get; set; }
        public int blendShapeCount => m_BlendShapes.Count;

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_Vertices.Length];
            int[] t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 f = Vector3.Cross(m_Vertices[t[i + 1]] - m_Vertices[t[i]], m_Vertices[t[i + 2]] - m_Vertices[t[i]]);
                n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }

        public void Clear(bool keepVertexLayout = true)
        {
            m_Vertices = new Vector3[0];
            triangles = new int[0];
            normals = new Vector3[0];
            tangents = new Vector4[0];
            uv = new Vector2[0];
            uv2 = new Vector2[0];
            colors = new Color[0];
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        public void SetTriangles(int[] tris, int submesh) { triangles = tris; }
        public int[] GetTriangles(int submesh) { return triangles; }

        public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            if (!m_BlendShapes.Contains(shapeName)) m_BlendShapes.Add(shapeName);
        }

        public void ClearBlendShapes() { m_BlendShapes.Clear(); }
        public int GetBlendShapeIndex(string blendShapeName) { return m_BlendShapes.IndexOf(blendShapeName); }
        public string GetBlendShapeName(int shapeIndex) { return m_BlendShapes[shapeIndex]; }
    }
}
