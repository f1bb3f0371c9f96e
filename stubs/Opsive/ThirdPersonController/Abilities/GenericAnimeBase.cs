// Stand-in for the Opsive Third Person Controller kit's generic-animation hook: the base the game's GenericAnime derives from, started by RigidbodyCharacterController.TryStartGenericAnime.
namespace Opsive.ThirdPersonController.Abilities
{
    public class GenericAnimeBase : Ability
    {
        public string StateName { get; private set; } = string.Empty;
        public string UpperStateName { get; private set; } = string.Empty;
        public bool AllowMovement { get; private set; }
        public bool AllowRotation { get; private set; }
        public bool StopByInput { get; private set; }

        public virtual void SetAnime(string stateName, string upperStateName, bool allowMovement, bool allowRotation, bool stopByInput)
        {
            StateName = stateName ?? string.Empty;
            UpperStateName = upperStateName ?? string.Empty;
            AllowMovement = allowMovement;
            AllowRotation = allowRotation;
            StopByInput = stopByInput;
        }

        public override bool Move()
        {
            return AllowMovement;
        }

        public override string GetDestinationState(int layer)
        {
            if (m_AnimatorMonitor == null)
            {
                return string.Empty;
            }
            if (layer == m_AnimatorMonitor.BaseLayerIndex)
            {
                return StateName;
            }
            if (layer == m_AnimatorMonitor.UpperLayerIndex)
            {
                return UpperStateName;
            }
            return string.Empty;
        }
    }
}
