// Stand-in for UnityEngine's Collider family (no physics engine here): shapes keep their sizes, bounds come from the transform, casts hit nothing.
namespace UnityEngine
{
    public class Collider : Component
    {
        private PhysicMaterial m_Material;

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public float contactOffset { get; set; } = 0.01f;
        public bool hasModifiableContacts { get; set; }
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

        // Local-space box that the shape fills; subclasses answer their own.
        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.zero; }

        public Bounds bounds
        {
            get
            {
                LocalBox(out Vector3 c, out Vector3 s);
                Vector3 h = s * 0.5f;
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

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = bounds;
            Vector3 min = b.center - b.extents, max = b.center + b.extents;
            return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
        }

        // Closest point on the shape's local box, in world space.
        public virtual Vector3 ClosestPoint(Vector3 position)
        {
            LocalBox(out Vector3 c, out Vector3 s);
            Vector3 h = s * 0.5f, p = transform.InverseTransformPoint(position);
            p = new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
            return transform.TransformPoint(p);
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (radius * 2f); }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 ls = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(ls.x), Mathf.Max(Mathf.Abs(ls.y), Mathf.Abs(ls.z)));
            Vector3 c = transform.TransformPoint(center), d = position - c;
            return d.magnitude <= r ? position : c + d.normalized * r;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            float d = radius * 2f, l = Mathf.Max(height, d);
            s = direction == 0 ? new Vector3(l, d, d) : direction == 2 ? new Vector3(d, d, l) : new Vector3(d, l, d);
        }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
}
