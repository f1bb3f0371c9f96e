// Stand-in for UnityEngine's Cloth (no cloth simulation here): keeps its switches and settings.
namespace UnityEngine
{
    public class Cloth : Component
    {
        public bool enabled { get; set; } = true;
        public float stretchingStiffness { get; set; } = 1f;
        public float bendingStiffness { get; set; } = 1f;
        public float damping { get; set; }
        public float friction { get; set; } = 0.5f;
        public bool useGravity { get; set; } = true;
        public Vector3 externalAcceleration { get; set; }
        public Vector3 randomAcceleration { get; set; }
        public float worldVelocityScale { get; set; } = 0.5f;
        public float worldAccelerationScale { get; set; } = 1f;
        public CapsuleCollider[] capsuleColliders { get; set; } = new CapsuleCollider[0];
    }
}
