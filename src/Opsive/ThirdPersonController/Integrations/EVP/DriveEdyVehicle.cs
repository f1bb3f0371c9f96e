/*
 * Lets a character drive a vehicle it is touching. Trigger callbacks store the touched car's
 * VehicleController and VehicleAudio, and CanStartAbility only passes while that reference is set
 * and the character is not a ragdoll. AbilityStarted first returns any character recorded as the
 * car's CarAttack attacker to its own AI, then calls SwitchControllers(false): this hides the
 * character's colliders, seats it, makes its rigidbody kinematic and hands input and camera to the
 * vehicle. AbilityStopped calls SwitchControllers(true) to undo this before it clears the vehicle
 * reference, because that method reads the reference. GetDestinationState picks the driving
 * animation from the seat type or the car's name.
 */
using UnityEngine;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using Opsive.ThirdPersonController.Input;
using EVP;
using DG.Tweening;

namespace Opsive.ThirdPersonController.Integrations.EVP
{
    /// <summary>
    /// 車
    /// </summary>
    public class DriveEdyVehicle : Ability
    {
        [SerializeField, Tooltip("The distance away from the vehicle that the character can enter the car")]
        private float m_EnterDistance = 0.75f;
        [SerializeField, Tooltip("The layer of the vehicle")]
        public LayerMask m_VehicleLayer;

        private Rigidbody m_Rigidbody;
        private PlayerInput m_PlayerInput;
        private CameraHandler m_CameraHandler;
        private CameraController m_CameraController;
        private VehicleCameraController m_VehicleCameraController;
        /// <summary>
        /// Set by OnTriggerEnter and cleared when the trigger count drops to zero or the ability
        /// stops; while it is null, CanStartAbility refuses.
        /// </summary>
        public VehicleController m_VehicleController;
        private VehicleAudio m_VehicleAudio;
        private CarSitPoint m_CarSitPoint;
        private Inventory m_Inventory;
        private Sit m_Sit;
        private CharacterStatus m_CharacterStatus;
        [SerializeField]
        public GameObject m_TextIndicator;
        /// <summary>
        /// Checked first in CanStartAbility; AllowAbilityStart sets it back to true.
        /// </summary>
        private bool m_CanStartAbility = true;
        private Fly m_Fly;
        private RagdollGenerater m_RagdollGenerater;
        private Vector3 SearchHeight;
        /// <summary>
        /// Counts trigger entries that resolved to a vehicle with VehicleAudio. For example,
        /// entering two colliders of one car gives 2, and the car is forgotten only after both are
        /// left.
        /// </summary>
        private int TriggerCnt;
        /// <summary>
        /// initialize default values
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            m_Rigidbody = GetComponent<Rigidbody>();
            m_PlayerInput = GetComponent<PlayerInput>();

            // The camera components are switched off while driving, and the
            // VehicleCameraController found on the camera's parents takes over.
            var camera = Utility.FindCamera(gameObject);
            m_CameraHandler = camera.GetComponent<CameraHandler>();
            m_CameraController = camera.GetComponent<CameraController>();
            m_VehicleCameraController = camera.GetComponentInParent<VehicleCameraController>();

            m_CharacterStatus = GetComponent<CharacterStatus>();
            m_RagdollGenerater = GetComponent<RagdollGenerater>();
            m_Inventory = GetComponent<Inventory>();
            m_Sit = GetComponent<Sit>();
            m_Fly = GetComponent<Fly>();

            SearchHeight = new Vector3(0, 0.6f, 0);

            // Replaces any inspector value with a single-bit mask for the layer named Vehicle; for
            // layer 8 this is 1 << 8 = 256. If no layer has that name, NameToLayer returns -1, and
            // the shift count is masked to 31, which gives only bit 31.
            m_VehicleLayer = 1 << LayerMask.NameToLayer("Vehicle");
        }
        /// <summary>
        /// abilityが開始可能かをチェックする
        /// </summary>
        /// <returns></returns>
        public override bool CanStartAbility()
        {
            if (!m_CanStartAbility) {
                Debug.Log("Dvehicle !m_CanStartAbility " + this.name);
                return false;
            }
            // A ragdolled character cannot enter a car.
            if (m_RagdollGenerater != null && m_RagdollGenerater.isRagDoll) {
                return false;
            }

            if (m_VehicleController == null) {
                return false;
            }
            // A car whose BrokenFlag is set cannot be driven.
            if (m_VehicleController.BrokenFlag) {
                Debug.Log("Dvehicle BrokenFlag " + this.name);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 当たった時
        /// </summary>
        /// <param name="other"></param>
        private void OnTriggerEnter(Collider other)
        {
            // Both tags are required, so only a Player-tagged character records cars; a later
            // trigger overwrites the vehicle from an earlier one.
            if (other.CompareTag("Car") && this.CompareTag("Player")) {
                m_VehicleController = other.GetComponentInParent<VehicleController>();
                if (m_VehicleController == null) {
                    return;
                }
                m_VehicleAudio = m_VehicleController.GetComponent<VehicleAudio>();
                // VehicleAudio is required because SwitchControllers toggles
                // m_VehicleAudio.enabled; without it, the vehicle is dropped and the count is not
                // raised.
                if (m_VehicleAudio == null) {
                    m_VehicleController = null;
                    return;
                }
                TriggerCnt++;
            }
        }
        /// <summary>
        /// 離した時
        /// </summary>
        /// <param name="other"></param>
        private void OnTriggerExit(Collider other)
        {
            // Any Car-tagged exit lowers the count; once it reaches zero or below, it is reset to
            // zero and both references are cleared.
            if (other.CompareTag("Car")) {
                TriggerCnt--;
                if (TriggerCnt <= 0) {
                    TriggerCnt = 0;
                    m_VehicleController = null;
                    m_VehicleAudio = null;
                }
            }
        }
        /// <summary>
        /// ability start
        /// </summary>
        protected override void AbilityStarted()
        {
            base.AbilityStarted();

            // Flying is stopped before the character is seated.
            if (m_Fly != null && m_Fly.IsActive) {
                m_Fly.StopAbility();
            }

            CarAttack carAttack = m_VehicleController.GetComponent<CarAttack>();
            if (carAttack != null)
            {
                // After a stop, the attacker is the vehicle itself, which carries the Car tag; any
                // other attacker is a character in the car, which is unparented, gets its physics,
                // animator and AI back, and runs away from this character.
                if (!carAttack.GetAttacker().CompareTag("Car"))
                {
                    carAttack.GetAttacker().transform.SetParent(null);
                    carAttack.GetAttacker().GetComponent<Animator>().enabled = true;
                    carAttack.GetAttacker().GetComponent<Collider>().enabled = true;
                    carAttack.GetAttacker().GetComponent<Rigidbody>().isKinematic = false;
                    carAttack.GetAttacker().GetComponent<RigidbodyCharacterController>().enabled = true;
                    carAttack.GetAttacker().GetComponent<ChatEvent>().Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("I had my car robbed!"), 4f);
                    CharacterAI characterAI = carAttack.GetAttacker().GetComponent<CharacterAI>();
                    characterAI.enabled = true;
                    characterAI.AttackerAdd(gameObject);
                    characterAI.RunawayStart();
                    characterAI.GetComponent<CharacterStatus>().SetShapeEyeSmall(0f);
                    carAttack.GetAttacker().GetComponent<Animator>().cullingMode = AnimatorCullingMode.CullUpdateTransforms;
                }
                carAttack.isPlayer = true;
            }

            // Runs after the attacker check, because SwitchControllers calls
            // SetAttacker(gameObject) and would overwrite the attacker that the check reads.
            SwitchControllers(false);

            SystemManager.Instance.ShowCarSpeed(true);
            SystemManager.Instance.m_Vehicle = m_VehicleController;
            // Field of view is 50 while driving; AbilityStopped sets it to 40.
            Camera.main.fieldOfView = 50;
            // The car type is read from substrings of the GameObject name; "Sports" and "PatoCar"
            // are exclusive, but the "Syoubou" check runs separately.
            if (m_VehicleController.gameObject.name.IndexOf("Sports") >= 0) {
                SystemManager.Instance.isSportsCar = true;
            }
            else if (m_VehicleController.gameObject.name.IndexOf("PatoCar") >= 0)
            {
                PoliceManager.Instance.KeikanChase(true, gameObject);
            }
            if (m_VehicleController.gameObject.name.IndexOf("Syoubou") >= 0) {
                SystemManager.Instance.CF2_WaterJet.SetActive(true);
            }
            // The shared spotlight moves onto this car at a stored local pose; for sedans it is
            // also pushed 0.18 along local z.
            CarManager.Instance.SpotLight.transform.parent = m_VehicleController.gameObject.transform;
            CarManager.Instance.SpotLight.transform.localPosition = CarManager.Instance.SpotLightPos;
            if (m_VehicleController.name.IndexOf("sedan") >= 0 || m_VehicleController.name.IndexOf("Sedan") >= 0) {
                CarManager.Instance.SpotLight.transform.localPosition +=new Vector3(0f, 0f,0.18f);
            }
            CarManager.Instance.SpotLight.transform.localRotation = CarManager.Instance.SpotLightRotate;


            if (SystemManager.Instance.isMidnight()) {
              SystemManager.Instance.CF2_CarLight.SetActive(true);
            }
            SystemManager.Instance.CF2_ChangeButtonVisible_Car();

            // Hides the right-hand weapon UI after 0.5 s; WeaponUnVisibleInvoke does nothing if
            // the ability has already stopped.
            Invoke("WeaponUnVisibleInvoke", 0.5f);
        }
        void WeaponUnVisibleInvoke()
        {
            if (!IsActive) {
                return;
            }
            SystemManager.Instance. TPCCanvas_RightHandWeapon.SetActive(false);
        }

        /// <summary>
        /// 移動処理は行わない
        /// </summary>
        public override bool Move()
        {
            return false;
        }
        /// <summary>
        /// コントローラ処理
        /// </summary>
        /// <param name="characterActive"></param>
        private void SwitchControllers(bool characterActive)
        {
            // characterActive true means the character is on foot, false means it drives; each
            // defender character is told whether the player is driving.
            for (int i = 0; i < m_CharacterStatus.GetDefenderCharaNum(); i++)
            {
                m_CharacterStatus.DefenderChara[i].GetComponent<CharacterAI>().isDefendCharaDrive = !characterActive;
            }

            // The vehicle's physics and input run only while it is driven.
            m_VehicleController.gameObject.GetComponent<Rigidbody>().isKinematic = characterActive;
            m_VehicleController.gameObject.GetComponent<VehicleStandardInput>().enabled = !characterActive;
            CarAttack carAttack = m_VehicleController.gameObject.GetComponent<CarAttack>();
            if (carAttack != null) {
                // Runs in both directions; when leaving, AbilityStopped later resets the attacker
                // to the vehicle.
                carAttack.SetAttacker(gameObject);
            }

            m_CameraController.enabled = characterActive;
            m_CameraHandler.enabled = characterActive;

            //Ai
            USR_AICar carAI = m_VehicleController.gameObject.GetComponent<USR_AICar>();
            // The car AI's speed is reset before it is disabled for driving, and the AI resumes
            // once the character leaves.
            if (carAI != null) {
                if (!characterActive) {
                    carAI.ResetSpeed();
                }
                carAI.enabled = characterActive;
            }
            if (carAttack != null) {
                carAttack.AttackSwitch(!characterActive, true);
                carAttack.enabled = true;
            }

            m_CarSitPoint = m_VehicleController.gameObject.GetComponent<CarSitPoint>();
            // The blob shadow is toggled only when the main light casts no real shadows.
            if (SystemManager.Instance.BlobShadow != null) {
                if (SystemManager.Instance.m_light.shadows == LightShadows.None) {
                    //ゲーム開始だとブロブシャドウ
                    SystemManager.Instance.BlobShadow.SetActive(characterActive);
                }
            }
            if (m_CharacterStatus.m_MeleeWeapon != null) {
                SphereCollider sphere = m_CharacterStatus.m_MeleeWeapon.gameObject.GetComponent<SphereCollider>();
                if (sphere != null) {
                    // The melee weapon's sphere becomes a trigger while driving.
                    sphere.isTrigger = !characterActive;
                }
            }
            if (!characterActive) {
                ColliderOFF();
                m_Inventory.UnequipCurrentItem();
                m_Controller.StopMovement();
                if (m_CarSitPoint != null) {
                    // The seat is chosen by character height type; any type not listed keeps
                    // m_SitPosR.
                    Transform sitPos = m_CarSitPoint.m_SitPosR;
                    if (m_Sit.GetHeight() == Sit.CharacterHeightTypeID.CatButler) {
                        sitPos = m_CarSitPoint.m_SitPosR_CatButler;
                    }
                    else if (m_Sit.GetHeight() == Sit.CharacterHeightTypeID.Small1) {
                        sitPos = m_CarSitPoint.m_SitPosR_Child;
                    }
                    else if (m_Sit.GetHeight() == Sit.CharacterHeightTypeID.Middle2) {
                        sitPos = m_CarSitPoint.m_SitPosR_Girl;
                    }
                    else if (m_Sit.GetHeight() == Sit.CharacterHeightTypeID.Middle1) {
                        sitPos = m_CarSitPoint.m_SitPosR;
                    }
                    // The character is parented first, and then its local position is zeroed, so
                    // it sits exactly on the seat transform.
                    m_Transform.parent = sitPos;
                    m_Transform.rotation = sitPos.rotation;
                    m_Transform.localPosition = Vector3.zero;
                    m_AnimatorMonitor.DetermineStates();
                }
                else {
                    // With no CarSitPoint, the character is attached to the vehicle root without
                    // being moved.
                    m_Transform.parent = m_VehicleController.transform;
                }
                m_CameraController.transform.position = Vector3.zero;
                m_CameraController.transform.rotation = Quaternion.identity;
                m_VehicleCameraController.target = m_VehicleController.transform;
            }
            else {
                // Moves the character one unit along its parent's local x before it is unparented,
                // so it steps out beside the seat.
                m_Transform.localPosition = m_Transform.localPosition + new Vector3(1, 0, 0);
                m_Controller.CapsuleCollider.enabled = true;
                for (int i = 0; i < m_Transform.childCount; i++) {
                    m_Transform.GetChild(i).gameObject.SetActive(true);
                }
                //動きの後でparentをはずすように。そうしないと、Jumpだとめり込んだ
                m_Transform.parent = null;
                // Removes the pitch and roll taken from the car, keeping only the yaw, so the
                // character stands upright.
                var e= m_Transform.eulerAngles;
                e.x = e.z = 0;
                m_Transform.eulerAngles = e;
                m_VehicleCameraController.transform.position = Vector3.zero;
                m_VehicleCameraController.transform.rotation = Quaternion.identity;
                // Snaps the character camera to its target instead of letting it travel from the
                // origin.
                m_CameraController.ImmediatePosition();

                // Undoes ColliderOFF by enabling every collider on the character and its children.
                Collider[] colliders = GetComponentsInChildren<Collider>();
                for (int i = 0; i < colliders.Length; i++)
                {
                    colliders[i].enabled = true;
                }

                // Re-equips the current primary item that was unequipped on entry.
                Item mitem = m_Inventory.GetCurrentItem(typeof(PrimaryItemType));
                if (mitem != null) {
                    PrimaryItemType itemType = mitem.ItemType as PrimaryItemType;
                    m_Inventory.EquipItem(itemType);
                }
                Debug.Log("mitem=" + mitem);

                //Stop Sit
                SitObject carSitObject = m_CarSitPoint != null ? m_CarSitPoint.GetComponent<SitObject>() : null;
                if (carSitObject != null) {
                    Sit passengerSit = carSitObject.SitPosition.GetComponentInChildren<Sit>();
                    if (passengerSit != null) {
                        passengerSit.StopAbility();
                    }
                    if (carAttack != null) {
                        carAttack.ChatOFF();
                    }
                }
            }
            m_Rigidbody.isKinematic = !characterActive;
            CharacterIK characterIK = m_CharacterStatus.GetComponent<CharacterIK>();
            if (characterIK != null) {
                characterIK.enabled = characterActive;
            }

            // The vehicle camera, controller and audio are enabled only while driving; this needs
            // m_VehicleAudio set.
            m_VehicleCameraController.enabled = m_VehicleController.enabled = m_VehicleAudio.enabled = !characterActive;

            SystemManager.Instance.HairPhysicsONOFF(characterActive);

        }
        /// <summary>
        /// ability stop
        /// </summary>
        protected override void AbilityStopped()
        {
            Debug.Log("Edy AbilityStopped()");
            base.AbilityStopped();
            // Resets the count, since the character was parented to the car and its trigger
            // contacts are not tracked reliably.
            TriggerCnt = 0;
            // Must run before m_VehicleController is cleared, because SwitchControllers
            // dereferences it.
            SwitchControllers(true);
            SystemManager.Instance.CF2_ChangeButtonVisible_Adventure();
            SystemManager.Instance.ShowCarSpeed(false);
            var tireEffects = m_VehicleController.gameObject.GetComponent<VehicleTireEffects>();
            if (tireEffects != null) {
                tireEffects.SirenOFF();
            }

            CarAttack carAttack = m_VehicleController.GetComponent<CarAttack>();
            if (carAttack != null)
            {
                // The vehicle becomes its own attacker again, which the tag check in
                // AbilityStarted treats as no driver to evict.
                carAttack.SetAttacker(m_VehicleController.gameObject);
                carAttack.isPlayer = false;
            }
            m_Inventory.enabled = true;
            Camera.main.fieldOfView = 40;
            // After this, the character must touch a car trigger again before it can drive.
            m_VehicleController = null;
            if (this.CompareTag("Player")) {
                this.gameObject.layer = LayerMask.NameToLayer("Player");
            }
        }
        /// <summary>
        /// 再度乗車できるようにする
        /// </summary>
        private void AllowAbilityStart()
        {
            m_CanStartAbility = true;
        }
        /// <summary>
        /// キャンバスONOFF
        /// </summary>
        /// <param name="show"></param>
        public override void ChangeIndicator(bool show)
        {
            if (m_TextIndicator != null)
            {
                m_TextIndicator.SetActive(show);
            }
        }
        /// <summary>
        /// 自動運転のANIMATION。※アニメーションパラメータStateではない
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        public override string GetDestinationState(int layer)
        {
            // Only the base and upper layers get a driving state; other layers get an empty
            // string.
            if (layer != m_AnimatorMonitor.BaseLayerIndex && layer != m_AnimatorMonitor.UpperLayerIndex)
            {
                return string.Empty;
            }

            var tireEffects = m_VehicleController.GetComponent<VehicleTireEffects>();
            // Characters whose names contain "nekoS" or "Child" always get Drive.Movement;
            // otherwise the first match from Keitora, then Miniban, then Sports wins, by seat type
            // or vehicle name.
            if (tireEffects != null &&this.name.IndexOf("nekoS") == -1 && this.name.IndexOf("Child") == -1)
            {
                if (tireEffects.seatType == VehicleTireEffects.SeatType.Keitora|| m_VehicleController.name.IndexOf("Keitora") >= 0) {
                    return "Drive.drive_keitora";
                }
                if (tireEffects.seatType == VehicleTireEffects.SeatType.Miniban || m_VehicleController.name.IndexOf("Miniban") >= 0) {
                    return "Drive.drive_kyukyu";
                }
                if (tireEffects.seatType == VehicleTireEffects.SeatType.Sports || m_VehicleController.name.IndexOf("Sports") >= 0) {
                    return "Drive.drive_sports";
                }
            }
            return "Drive.Movement";
        }
        /// <summary>
        /// 全てのcolliderをOFF
        /// </summary>
        public void ColliderOFF()
        {
            // The capsule is disabled explicitly, and then every collider found by
            // GetComponentsInChildren, which includes this GameObject's own colliders.
            m_Controller.CapsuleCollider.enabled = false;
            Collider[] colliders = GetComponentsInChildren<Collider>();
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = false;
            }
        }
    }
}
