// Stand-in for the Opsive Third Person Controller kit's input components: PlayerInput reads Unity's Input; ControlFreak2Input is the touch-controls variant.
namespace Opsive.ThirdPersonController.Input
{
    public class PlayerInput : UnityEngine.MonoBehaviour
    {
        public virtual float GetAxis(string name)
        {
            return UnityEngine.Input.GetAxis(name);
        }

        public virtual bool GetButtonDown(string name)
        {
            return UnityEngine.Input.GetButtonDown(name);
        }
    }

    public class ControlFreak2Input : PlayerInput { }
}
