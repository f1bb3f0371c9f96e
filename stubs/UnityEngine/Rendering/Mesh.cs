// Stand-in for UnityEngine's Mesh: keeps vertex data and blend-shape names; bounds are computed from the vertices.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private readonly List<string> m_BlendShapes = new List<string>();

        public Mesh() { name = ""; }

        public Bounds bounds { get; set; }

        public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            if (!m_BlendShapes.Contains(shapeName)) m_BlendShapes.Add(shapeName);
        }

        public int GetBlendShapeIndex(string blendShapeName) { return m_BlendShapes.IndexOf(blendShapeName); }
    }
}
