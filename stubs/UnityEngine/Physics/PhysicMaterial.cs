// Stand-in for UnityEngine's PhysicMaterial: keeps its friction and bounce settings.
namespace UnityEngine
{
    public enum PhysicMaterialCombine { Average = 0, Multiply = 1, Minimum = 2, Maximum = 3 }

    public class PhysicMaterial : Object
    {
        internal Collider m_Owner;

        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }

        /// <summary>
        /// Exists only in this stub, where Unity has no copy constructor; Collider.material uses it
        /// for its per-collider copy.
        /// </summary>
        public PhysicMaterial(PhysicMaterial source)
        {
            name = source.name;
            dynamicFriction = source.dynamicFriction;
            staticFriction = source.staticFriction;
            bounciness = source.bounciness;
            frictionCombine = source.frictionCombine;
            bounceCombine = source.bounceCombine;
        }

        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }
        public PhysicMaterialCombine frictionCombine { get; set; }
        public PhysicMaterialCombine bounceCombine { get; set; }
    }
}
