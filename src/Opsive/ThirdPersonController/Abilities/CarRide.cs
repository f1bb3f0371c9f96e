/*
 * Lets the character get into a car it is standing next to, then hands input, camera and physics
 * between the character and the vehicle. The trigger callbacks record the nearby
 * CarRideableObject, and CanStartAbility checks that record, the grounded state and a cooldown
 * flag. AbilityStarted and AbilityStopped both go through SwitchControllers, which either parents
 * the character to the vehicle's MountParent or releases it again. After the ability stops, a
 * remount is blocked for 0.1 seconds.
 */
using UnityEngine;
using Opsive.ThirdPersonController.Input;

namespace Opsive.ThirdPersonController.Abilities
{
    public class CarRide : Ability
    {
        [SerializeField]
        [Tooltip("The layer of the vehicle")] private LayerMask m_VehicleLayer;
        [SerializeField] [Tooltip("The Camera for the vehicle")] private Camera m_CameraVehicle;

        /// <summary>
        /// OnTriggerEnter sets this only for a Vehicle-layer collider that carries a
        /// CarRideableObject. Leaving any Vehicle-layer collider clears it, but m_CarRideableObject
        /// keeps its last value.
        /// </summary>
        private bool m_TriggerEnter;
        private Rigidbody m_Rigidbody;
        private PlayerInput m_PlayerInput;
        private CameraHandler m_CameraHandler;
        private CameraController m_CameraController;
        private RaycastHit m_RaycastHit;
        private Collider[] m_Colliders;
        private CarRideableObject m_CarRideableObject;

        [SerializeField]
        [Tooltip("キャラクターがマウントを開始できるRideableObjectからの距離 The distance away from the RideableObject that the character can start to mount")]
        protected float m_MountDistance = 1.0f;

        [SerializeField]
        [Tooltip("文字がCarRideableObjectにマウントできる最大角度 The maximum angle that the character can mount onto the RideableObject")]
        protected float m_MaxMountAngle = 120f;

        /// <summary>
        /// Cleared in AbilityStopped and set again 0.1 s later by AllowAbilityStart, so the car
        /// cannot be re-entered on the frame the character gets out.
        /// </summary>
        private bool m_CanStartAbility = true;


        protected override void Awake()
        {
            base.Awake();

            m_Rigidbody = GetComponent<Rigidbody>();
            m_PlayerInput = GetComponent<PlayerInput>();
            // The camera must exist on the same GameObject as the Camera controller.
            var camera = Utility.FindCamera(gameObject);
            m_CameraHandler = camera.GetComponent<CameraHandler>();
            m_CameraController = camera.GetComponent<CameraController>();
        }

        public override bool CanStartAbility()
        {
            // m_CarRideableObject stays set after the trigger is left, so m_TriggerEnter is the
            // check that requires the character to still be inside a vehicle trigger.
            return m_CanStartAbility &&  m_TriggerEnter && m_Controller.Grounded && m_CarRideableObject != null;
        }


        protected override void AbilityStarted()
        {
            base.AbilityStarted();
            // Passing false makes the vehicle take input and camera control.
            SwitchControllers(false);
            SystemManager.Instance.CF2_ChangeButtonVisible_Car();
        }


        public override bool Move()
        {
            return false;
        }


        private void SwitchControllers(bool characterActive)
        {
            Debug.Log("SwitchControllers characterActive=" + characterActive);

            // Passes the opposite of characterActive, so the character and the vehicle never both
            // receive input.
            m_CarRideableObject.InputON(!characterActive);
            
            m_CameraHandler.enabled = m_CameraController.enabled = characterActive;
            m_CameraVehicle.enabled = !characterActive;

            if (!characterActive)
            {
                int vehicleLayer = LayerMask.NameToLayer("Vehicle");
                int playerLayer = LayerMask.NameToLayer("Player");
                // Layers are looked up by name. Ignoring the layer pair applies to every object on
                // those two layers, not only this character and this car.
                Physics.IgnoreLayerCollision(vehicleLayer, playerLayer);
                // The collider is turned off and movement stopped before the position is snapped
                // to MountParent. Parenting comes last so the character then follows the car.
                m_Controller.CapsuleCollider.enabled = false;
                transform.localRotation = m_CarRideableObject.transform.rotation;
                m_Controller.StopMovement();
                m_AnimatorMonitor.DetermineStates();
                m_Transform.position = m_CarRideableObject.MountParent.position;
                m_Transform.parent = m_CarRideableObject.MountParent;
            }
            else
            {
                m_Controller.CapsuleCollider.enabled = true;

                for (int i = 0; i < m_Transform.childCount; ++i)
                {
                }


                // Unparenting keeps the world pose. Zeroing x and z keeps only the yaw, so a car
                // tilted 10° on a slope leaves the character standing upright.
                m_Transform.parent = null;
                var euler = m_Transform.eulerAngles;
                euler.x = euler.z = 0;
                m_Transform.eulerAngles = euler;
                // Called after unparenting and leveling, so the camera uses the character's final
                // pose.
                m_CameraController.ImmediatePosition();
                int vehicleLayer = LayerMask.NameToLayer("Vehicle");
                int playerLayer = LayerMask.NameToLayer("Player");
                Physics.IgnoreLayerCollision(vehicleLayer, playerLayer, false);
            }

            // Kinematic while riding, so physics forces do not push the character away from
            // MountParent.
            m_Rigidbody.isKinematic = !characterActive;
        }

        protected override void AbilityStopped()
        {
            Debug.Log("AbilityStopped");
            base.AbilityStopped();

            // Controls are restored first, then the cooldown starts.
            SwitchControllers(true);
            m_CanStartAbility = false;
            Scheduler.Schedule(0.1f, AllowAbilityStart);
            SystemManager.Instance.CF2_ChangeButtonVisible_Adventure();
        }

        private void AllowAbilityStart()
        {
            m_CanStartAbility = true;
        }
        private void OnTriggerEnter(Collider other)
        {
            string layerName = LayerMask.LayerToName(other.gameObject.layer);

            // Compared by layer name, so the collider must be on a layer named exactly "Vehicle".
            if (layerName == "Vehicle")
            {
                Debug.Log("CarRide TriggerHit");
                // A Vehicle-layer collider without a CarRideableObject on its own GameObject is
                // ignored.
                if (other.gameObject.GetComponent<CarRideableObject>() != null)
                {
                    m_CarRideableObject = other.gameObject.GetComponent<CarRideableObject>();
                    m_TriggerEnter = true;
                }

            }
        }
        private void OnTriggerExit(Collider other)
        {
            string layerName = LayerMask.LayerToName(other.gameObject.layer);

            if (layerName == "Vehicle")
            {
                Debug.Log("CarRide TriggerExit");
                // Exiting any Vehicle-layer collider clears the flag, even one that belongs to a
                // different car from the one recorded.
                m_TriggerEnter = false;
            }
        }


        public override string GetDestinationState(int layer)
        {
            // Only the base and upper layers get "Drive.Movement"; every other layer gets an empty
            // string.
            if (layer != m_AnimatorMonitor.BaseLayerIndex && layer != m_AnimatorMonitor.UpperLayerIndex) {
                return string.Empty;
            }
            return "Drive.Movement";
        }
    }
}
