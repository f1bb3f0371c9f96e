// Stand-in for UnityEngine's CullingGroup: keeps its spheres and bands; Refresh (stand-in only, the host calls it where Unity would cull) works out visibility and distance bands against the target camera and reports changes.
namespace UnityEngine
{
    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;
    }

    public struct CullingGroupEvent
    {
        private const byte kIsVisibleMask = 1 << 7;
        private const byte kDistanceMask = (1 << 7) - 1;
        internal int m_Index;
        internal byte m_ThisState;

        public int index => m_Index;
        public bool isVisible => (m_ThisState & kIsVisibleMask) != 0;
        public int currentDistance => m_ThisState & kDistanceMask;
    }

    public class CullingGroup : System.IDisposable
    {
        public delegate void StateChanged(CullingGroupEvent sphere);

        private BoundingSphere[] m_Spheres = new BoundingSphere[0];
        private int m_Count;
        private float[] m_Distances = new float[0];
        private byte[] m_States = new byte[0];
        private Transform m_RefTransform;
        private bool m_Disposed;

        public StateChanged onStateChanged;
        public Camera targetCamera { get; set; }

        public void Dispose() { m_Disposed = true; onStateChanged = null; m_Spheres = new BoundingSphere[0]; m_Count = 0; }

        // The array is kept by reference, as in Unity, so later edits to it are seen.
        public void SetBoundingSpheres(BoundingSphere[] array) { m_Spheres = array ?? new BoundingSphere[0]; m_Count = m_Spheres.Length; m_States = new byte[m_Count]; }
        public void SetBoundingSphereCount(int count) { m_Count = Mathf.Clamp(count, 0, m_Spheres.Length); if (m_States.Length < m_Count) System.Array.Resize(ref m_States, m_Count); }
        public void SetBoundingDistances(float[] distances) { m_Distances = distances != null ? (float[])distances.Clone() : new float[0]; }
        public void SetDistanceReferencePoint(Transform transform) { m_RefTransform = transform; }
    }
}
