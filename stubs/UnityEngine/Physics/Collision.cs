// Stand-in for UnityEngine's Collision, ContactPoint and RaycastHit: plain data that a host or test fills in to send OnCollisionEnter.
namespace UnityEngine
{
    public class Collision
    {
        private Rigidbody m_Rigidbody;
        private bool m_RigidbodySet;

        public Collision() { }

        public Collision(Collider collider, Vector3 relativeVelocity = default, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts ?? new ContactPoint[0];
        }

        /// <summary>
        /// These are settable here for hosts and tests; in Unity, Collision is read-only and filled
        /// by the physics engine.
        /// </summary>
        public Collider collider { get; set; }
        public Rigidbody rigidbody
        {
            get => m_RigidbodySet ? m_Rigidbody : collider != null ? collider.attachedRigidbody : null;
            set { m_Rigidbody = value; m_RigidbodySet = true; }
        }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
        public Vector3 relativeVelocity { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider = null, Collider otherCollider = null, float separation = 0f)
        {
            this.point = point;
            this.normal = normal;
            this.thisCollider = thisCollider;
            this.otherCollider = otherCollider;
            this.separation = separation;
        }

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider thisCollider { get; set; }
        public Collider otherCollider { get; set; }
        public float separation { get; set; }
    }

    /// <summary>
    /// Has no fields here, unlike Unity's, which holds point, normal, distance and the hit
    /// collider.
    /// </summary>
    public struct RaycastHit
    {
    }
}
