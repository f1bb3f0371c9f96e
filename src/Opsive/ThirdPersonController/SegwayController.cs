using UnityEngine;
using Opsive.ThirdPersonController.Input;

namespace Opsive.ThirdPersonController
{
    /// <summary>
    /// The Segway: carries the character riding it, driven by the rider's movement input. It is
    /// enabled only while someone rides, which a car hitting it checks before throwing the rider.
    /// </summary>
    public class SegwayController : MonoBehaviour
    {
        [SerializeField] [Tooltip("Where the rider stands; this object when empty")] private Transform m_MountPoint;
        [SerializeField] [Tooltip("Speed with full forward input")] private float m_Speed = 4f;
        [SerializeField] [Tooltip("Degrees a second with full sideways input")] private float m_TurnSpeed = 90f;

        [HideInInspector] public GameObject RidingCharacter;
        private PlayerInput m_RiderInput;

        public Transform MountPoint
        {
            get { return m_MountPoint != null ? m_MountPoint : transform; }
        }

        public void Mount(GameObject rider)
        {
            RidingCharacter = rider;
            m_RiderInput = rider != null ? rider.GetComponent<PlayerInput>() : null;
            enabled = rider != null;
        }

        public void Dismount()
        {
            RidingCharacter = null;
            m_RiderInput = null;
            enabled = false;
        }

        private void Update()
        {
            if (RidingCharacter == null || m_RiderInput == null || !m_RiderInput.enabled)
            {
                return;
            }
            transform.Rotate(0f, m_RiderInput.GetAxis("Horizontal") * m_TurnSpeed * Time.deltaTime, 0f);
            transform.position += transform.forward * (m_RiderInput.GetAxis("Vertical") * m_Speed * Time.deltaTime);
        }
    }
}
