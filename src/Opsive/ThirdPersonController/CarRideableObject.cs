using UnityEngine;

namespace Opsive.ThirdPersonController
{
    /// <summary>
    /// A vehicle the CarRide ability can board: the rider is seated on MountParent, and the
    /// vehicle's own input (and physics) run only while it is ridden.
    /// </summary>
    public class CarRideableObject : MonoBehaviour
    {
        [Tooltip("The seat the rider is placed on and parented to")]
        public Transform MountParent;
        [SerializeField] [Tooltip("The vehicle's input and driving components, on only while ridden")]
        private Behaviour[] m_InputComponents = new Behaviour[0];

        private void Awake()
        {
            if (MountParent == null)
            {
                MountParent = transform;
            }
        }

        // Hands the controls to the vehicle (true) or takes them back (false); a parked vehicle is
        // kinematic so it stays put.
        public void InputON(bool on)
        {
            foreach (var component in m_InputComponents)
            {
                if (component != null)
                {
                    component.enabled = on;
                }
            }
            var body = GetComponent<Rigidbody>();
            if (body != null)
            {
                body.isKinematic = !on;
            }
        }
    }
}
