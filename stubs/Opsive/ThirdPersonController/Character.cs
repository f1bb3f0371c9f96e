// Stand-in for the Opsive Third Person Controller kit's other character and world components, which the game only attaches (AI agent, footsteps, ragdoll, moving objects, water...).
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class AIAgent : MonoBehaviour { }
    public class NavMeshAgentBridge : MonoBehaviour { }
    public class CharacterFootTrigger : MonoBehaviour { }
    public class CharacterFootsteps : MonoBehaviour { }
    public class CharacterRagdoll : MonoBehaviour { }
    public class ClimbableObject : MonoBehaviour { }
    public class MoveableObject : MonoBehaviour { }
    public class PushableObject : MoveableObject { }
    public class PullableObject : MoveableObject { }
    public class MovingPlatform : MonoBehaviour { }
    public class RideableObject : MonoBehaviour { }
    public class SpawnSelection : MonoBehaviour { }
    public class Water : MonoBehaviour { }
    public class DecalManager : MonoBehaviour { }
    public class DecalRemover : MonoBehaviour { }
    public class ParticleRemover : MonoBehaviour { }
    public class LayerManager : MonoBehaviour { }
    public class ObjectManager : MonoBehaviour { }
}
