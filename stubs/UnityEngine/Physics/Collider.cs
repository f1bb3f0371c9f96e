// Stand-in for UnityEngine's Collider family (no physics engine here): shapes keep their sizes, bounds come from the transform, casts hit nothing.
namespace UnityEngine
{
    public class Collider : Component
    {
        private PhysicMaterial m_Material;

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public PhysicMaterial sharedMaterial { get => m_Material; set => m_Material = value; }

        // Reading material makes a copy owned by this collider, as Unity does.
        public PhysicMaterial material
        {
            get
            {
                if (m_Material == null || m_Material.m_Owner != this)
                {
                    PhysicMaterial copy = m_Material != null ? new PhysicMaterial(m_Material) : new PhysicMaterial("Default");
                    copy.name = (m_Material != null ? m_Material.name : "Default") + " (Instance)";
                    copy.m_Owner = this;
                    m_Material = copy;
                }
                return m_Material;
            }
            set => m_Material = value;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
}
