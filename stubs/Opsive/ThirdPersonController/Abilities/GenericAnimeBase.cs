// Stand-in for the Opsive Third Person Controller kit's generic-animation hook: the base the game's GenericAnime derives from, started by RigidbodyCharacterController.TryStartGenericAnime.
namespace Opsive.ThirdPersonController.Abilities
{
    public abstract class GenericAnimeBase : Ability
    {
        // Given the states to play before the controller starts the ability.
        public abstract void SetAnime(string stateName, string upperStateName, bool allowMovement, bool allowRotation, bool stopByInput);
    }
}
