// Stand-in for UnityEngine's CullingGroup: keeps its spheres and bands; Refresh (stand-in only, the host calls it where Unity would cull) works out visibility and distance bands against the target camera and reports changes.
namespace UnityEngine
{
    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;
        public BoundingSphere(Vector3 pos, float rad) { position = pos; radius = rad; }
        public BoundingSphere(Vector4 packedSphere) { position = new Vector3(packedSphere.x, packedSphere.y, packedSphere.z); radius = packedSphere.w; }
    }

    public struct CullingGroupEvent
    {
        private const byte kIsVisibleMask = 1 << 7;
        private const byte kDistanceMask = (1 << 7) - 1;
        internal int m_Index;
        internal byte m_PrevState;
        internal byte m_ThisState;

        public int index => m_Index;
        public bool isVisible => (m_ThisState & kIsVisibleMask) != 0;
        public bool wasVisible => (m_PrevState & kIsVisibleMask) != 0;
        public bool hasBecomeVisible => isVisible && !wasVisible;
        public bool hasBecomeInvisible => !isVisible && wasVisible;
        public int currentDistance => m_ThisState & kDistanceMask;
        public int previousDistance => m_PrevState & kDistanceMask;
    }

    public class CullingGroup : System.IDisposable
    {
        public delegate void StateChanged(CullingGroupEvent sphere);

        private BoundingSphere[] m_Spheres = new BoundingSphere[0];
        private int m_Count;
        private float[] m_Distances = new float[0];
        private byte[] m_States = new byte[0];
        private Transform m_RefTransform;
        private Vector3 m_RefPoint;
        private bool m_Disposed;

        public StateChanged onStateChanged;
        public bool enabled { get; set; } = true;
        public Camera targetCamera { get; set; }

        public void Dispose() { m_Disposed = true; onStateChanged = null; m_Spheres = new BoundingSphere[0]; m_Count = 0; }

        // The array is kept by reference, as in Unity, so later edits to it are seen.
        public void SetBoundingSpheres(BoundingSphere[] array) { m_Spheres = array ?? new BoundingSphere[0]; m_Count = m_Spheres.Length; m_States = new byte[m_Count]; }
        public void SetBoundingSphereCount(int count) { m_Count = Mathf.Clamp(count, 0, m_Spheres.Length); if (m_States.Length < m_Count) System.Array.Resize(ref m_States, m_Count); }
        public void EraseSwapBack(int index) { m_Spheres[index] = m_Spheres[m_Count - 1]; m_States[index] = m_States[m_Count - 1]; m_Count--; }
        public void SetBoundingDistances(float[] distances) { m_Distances = distances != null ? (float[])distances.Clone() : new float[0]; }
        public void SetDistanceReferencePoint(Vector3 point) { m_RefTransform = null; m_RefPoint = point; }
        public void SetDistanceReferencePoint(Transform transform) { m_RefTransform = transform; }

        public bool IsVisible(int index) { return (m_States[index] & 0x80) != 0; }
        public int GetDistance(int index) { return m_States[index] & 0x7f; }

        public int QueryIndices(bool visible, int[] result, int firstIndex)
        {
            int n = 0;
            for (int i = firstIndex; i < m_Count && n < result.Length; i++) if (IsVisible(i) == visible) result[n++] = i;
            return n;
        }

        public int QueryIndices(int distanceIndex, int[] result, int firstIndex)
        {
            int n = 0;
            for (int i = firstIndex; i < m_Count && n < result.Length; i++) if (GetDistance(i) == distanceIndex) result[n++] = i;
            return n;
        }

        private bool InView(BoundingSphere s)
        {
            Camera cam = targetCamera;
            if (cam == null) return false;
            Vector3 v = Quaternion.Inverse(cam.transform.rotation) * (s.position - cam.transform.position);
            if (v.z + s.radius < cam.nearClipPlane || v.z - s.radius > cam.farClipPlane) return false;
            float hh = cam.orthographic ? cam.orthographicSize : Mathf.Max(v.z, 0f) * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float slack = cam.orthographic ? s.radius : s.radius / Mathf.Cos(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            return Mathf.Abs(v.y) <= hh + slack && Mathf.Abs(v.x) <= hh * cam.aspect + slack * Mathf.Max(1f, cam.aspect);
        }

        private int Band(BoundingSphere s)
        {
            Vector3 r = m_RefTransform != null ? m_RefTransform.position : m_RefPoint;
            float d = (s.position - r).magnitude - s.radius;
            int band = 0;
            while (band < m_Distances.Length && d >= m_Distances[band]) band++;
            return band;
        }

        // Stand-in only: recomputes every sphere's state and sends onStateChanged for those that changed.
        public void Refresh()
        {
            if (m_Disposed || !enabled) return;
            for (int i = 0; i < m_Count; i++)
            {
                byte state = (byte)((InView(m_Spheres[i]) ? 0x80 : 0) | (Band(m_Spheres[i]) & 0x7f));
                byte prev = m_States[i];
                m_States[i] = state;
                if (state != prev && onStateChanged != null)
                    onStateChanged(new CullingGroupEvent { m_Index = i, m_PrevState = prev, m_ThisState = state });
            }
        }
    }
}
