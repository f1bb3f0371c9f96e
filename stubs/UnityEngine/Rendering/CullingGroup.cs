// Stand-in for UnityEngine's CullingGroup (nothing is culled here): it takes spheres and bands and reports no change.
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

        public StateChanged onStateChanged;
        public Camera targetCamera { get; set; }

        public void Dispose() { onStateChanged = null; }

        /// <summary>
        /// These setters keep nothing, so onStateChanged is never raised; Unity reports visibility
        /// and distance-band changes through it.
        /// </summary>
        public void SetBoundingSpheres(BoundingSphere[] array) { }
        public void SetBoundingSphereCount(int count) { }
        public void SetBoundingDistances(float[] distances) { }
        public void SetDistanceReferencePoint(Transform transform) { }
    }
}
