// Stand-in for the Opsive Third Person Controller kit's RigidbodyCharacterController: holds the abilities and runs their start/stop, plus the game's generic-animation members.
using System.Collections.Generic;
using UnityEngine;
using Opsive.ThirdPersonController.Abilities;

namespace Opsive.ThirdPersonController
{
    public class RigidbodyCharacterController : MonoBehaviour
    {
        [SerializeField] protected float m_RotationSpeed = 6f;
        [SerializeField] protected PhysicMaterial m_FrictionlessMaterial;

        [System.NonSerialized] private List<Ability> m_Abilities;
        private int m_AbilitiesOwner;
        private Rigidbody m_Rigidbody;
        private CapsuleCollider m_CapsuleCollider;
        private AnimatorMonitor m_AnimatorMonitor;
        private Vector3 m_InputVector;
        /// <summary>
        /// Stays true unless set from outside, because this stub does no ground check, unlike the
        /// kit's controller.
        /// </summary>
        private bool m_Grounded = true;

        public float RotationSpeed { get { return m_RotationSpeed; } set { m_RotationSpeed = value; } }
        public bool Grounded { get { return m_Grounded; } set { m_Grounded = value; } }

        public CapsuleCollider CapsuleCollider
        {
            get
            {
                if (m_CapsuleCollider == null)
                {
                    m_CapsuleCollider = GetComponent<CapsuleCollider>();
                }
                return m_CapsuleCollider;
            }
        }

        private Rigidbody Body
        {
            get
            {
                if (m_Rigidbody == null)
                {
                    m_Rigidbody = GetComponent<Rigidbody>();
                }
                return m_Rigidbody;
            }
        }

        // Moving while there is movement input or the body still has horizontal speed.
        public bool Moving
        {
            get
            {
                if (m_InputVector.sqrMagnitude > 0.0001f)
                {
                    return true;
                }
                var body = Body;
                if (body == null || body.isKinematic)
                {
                    return false;
                }
                var v = body.velocity;
                v.y = 0;
                return v.sqrMagnitude > 0.0001f;
            }
        }

        public Ability[] Abilities
        {
            get { return AbilityList.ToArray(); }
        }

        private List<Ability> AbilityList
        {
            get
            {
                // A copy made by Instantiate gets its own list (its instance id differs from the owner's).
                if (m_Abilities == null || m_AbilitiesOwner != GetInstanceID())
                {
                    m_Abilities = new List<Ability>(GetComponents<Ability>());
                    m_AbilitiesOwner = GetInstanceID();
                }
                m_Abilities.RemoveAll(a => a == null);
                return m_Abilities;
            }
        }

        protected virtual void Awake()
        {
            m_Abilities = new List<Ability>(GetComponents<Ability>());
            m_AbilitiesOwner = GetInstanceID();
            m_Rigidbody = GetComponent<Rigidbody>();
            m_CapsuleCollider = GetComponent<CapsuleCollider>();
            m_AnimatorMonitor = GetComponent<AnimatorMonitor>();
        }

        internal void RegisterAbility(Ability ability)
        {
            if (ability != null && !AbilityList.Contains(ability))
            {
                AbilityList.Add(ability);
            }
        }

        public T GetAbility<T>() where T : Ability
        {
            foreach (var ability in AbilityList)
            {
                if (ability is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public bool TryStartAbility(Ability ability)
        {
            if (ability == null || ability.IsActive || !ability.enabled)
            {
                return false;
            }
            RegisterAbility(ability);
            if (!ability.CanStartAbility())
            {
                return false;
            }
            ability.StartAbility();
            return ability.IsActive;
        }

        public bool TryStopAbility(Ability ability)
        {
            if (ability == null || !ability.IsActive || !ability.CanStopAbility())
            {
                return false;
            }
            ability.StopAbility();
            return !ability.IsActive;
        }

        public void TryStopAllAbilities()
        {
            foreach (var ability in AbilityList.ToArray())
            {
                if (ability.IsActive)
                {
                    TryStopAbility(ability);
                }
            }
        }

        // Plays a state through the character's GenericAnimeBase ability (the game's GenericAnime), restarting it if it runs.
        public bool TryStartGenericAnime(string stateName, string upperStateName)
        {
            return TryStartGenericAnime(stateName, upperStateName, false, false, false);
        }

        public bool TryStartGenericAnime(string stateName, string upperStateName, bool allowMovement, bool allowRotation, bool stopByInput)
        {
            var generic = GetAbility<GenericAnimeBase>();
            if (generic == null)
            {
                return false;
            }
            if (generic.IsActive)
            {
                generic.StopAbility();
            }
            generic.SetAnime(stateName, upperStateName, allowMovement, allowRotation, stopByInput);
            return TryStartAbility(generic);
        }

        public bool TryStopGenericAnime()
        {
            return TryStopAbility(GetAbility<GenericAnimeBase>());
        }

        public void SetPhysicMaterialFrictionless()
        {
            if (m_FrictionlessMaterial == null)
            {
                m_FrictionlessMaterial = new PhysicMaterial("Frictionless")
                {
                    dynamicFriction = 0f,
                    staticFriction = 0f,
                    frictionCombine = PhysicMaterialCombine.Minimum,
                };
            }
            if (CapsuleCollider != null)
            {
                CapsuleCollider.sharedMaterial = m_FrictionlessMaterial;
            }
        }

        // Movement input from the handler; an active ability whose Move() returns false takes over.
        public void Move(float horizontalMovement, float forwardMovement, Quaternion lookRotation)
        {
            foreach (var ability in AbilityList)
            {
                if (ability.IsActive && !ability.Move())
                {
                    m_InputVector = Vector3.zero;
                    return;
                }
            }
            // Only the input is stored and handed to the animator: this stub never moves or turns
            // the body, unlike the kit's controller.
            m_InputVector = new Vector3(horizontalMovement, 0f, forwardMovement);
            if (m_AnimatorMonitor != null)
            {
                m_AnimatorMonitor.SetHorizontalInputValue(horizontalMovement);
                m_AnimatorMonitor.SetForwardInputValue(forwardMovement);
            }
        }

        public void StopMovement()
        {
            m_InputVector = Vector3.zero;
            var body = Body;
            if (body != null)
            {
                body.velocity = Vector3.zero;
                body.angularVelocity = Vector3.zero;
            }
            var monitor = m_AnimatorMonitor != null ? m_AnimatorMonitor : GetComponent<AnimatorMonitor>();
            if (monitor != null)
            {
                monitor.SetHorizontalInputValue(0f);
                monitor.SetForwardInputValue(0f);
            }
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        public void SetRotation(Quaternion rotation)
        {
            transform.rotation = rotation;
        }

        // Abilities that start on their own are started as soon as they can be.
        protected virtual void Update()
        {
            foreach (var ability in AbilityList.ToArray())
            {
                if (ability != null && !ability.IsActive && ability.enabled && ability.StartType == Ability.AbilityStartType.Automatic)
                {
                    TryStartAbility(ability);
                }
            }
        }
    }
}
