// Stand-in for the Opsive Third Person Controller kit's camera pieces: CameraController follows its character's anchor; CameraHandler, CameraMonitor and CameraState hold settings.
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class CameraController : MonoBehaviour
    {
        [SerializeField] protected GameObject m_Character;
        [SerializeField] protected Transform m_Anchor;
        [SerializeField] protected Transform m_DeathAnchor;
        [SerializeField] protected Transform m_FadeTransform;
        [SerializeField] protected Vector3 m_CameraOffset = new Vector3(0.5f, 1.6f, -2.5f);

        private GameObject m_EventCharacter;
        private bool m_CharacterDead;

        public GameObject Character
        {
            get { return m_Character; }
            set
            {
                m_Character = value;
                ListenTo(value);
            }
        }

        public Transform Anchor { get { return m_Anchor; } set { m_Anchor = value; } }
        public Transform DeathAnchor { get { return m_DeathAnchor; } set { m_DeathAnchor = value; } }
        public Transform FadeTransform { get { return m_FadeTransform; } set { m_FadeTransform = value; } }

        protected virtual void Awake()
        {
            if (m_Character != null)
            {
                ListenTo(m_Character);
            }
        }

        protected virtual void OnDestroy()
        {
            ListenTo(null);
        }

        private void ListenTo(GameObject character)
        {
            if (m_EventCharacter != null)
            {
                EventHandler.UnregisterEvent(m_EventCharacter, "OnDeath", OnCharacterDeath);
                EventHandler.UnregisterEvent(m_EventCharacter, "OnRespawn", OnCharacterRespawn);
            }
            m_EventCharacter = character;
            m_CharacterDead = false;
            if (character != null)
            {
                EventHandler.RegisterEvent(character, "OnDeath", OnCharacterDeath);
                EventHandler.RegisterEvent(character, "OnRespawn", OnCharacterRespawn);
            }
        }

        private void OnCharacterDeath()
        {
            m_CharacterDead = true;
        }

        private void OnCharacterRespawn()
        {
            m_CharacterDead = false;
            ImmediatePosition();
        }

        // The anchor followed: the death anchor while the character is dead, else the anchor (or the character itself).
        private Transform Target
        {
            get
            {
                if (m_CharacterDead && m_DeathAnchor != null)
                {
                    return m_DeathAnchor;
                }
                if (m_Anchor != null)
                {
                    return m_Anchor;
                }
                return m_Character != null ? m_Character.transform : null;
            }
        }

        // Puts the camera at its offset behind the anchor at once, without smoothing.
        public void ImmediatePosition()
        {
            var target = Target;
            if (target == null)
            {
                return;
            }
            Quaternion rotation = m_Character != null ? m_Character.transform.rotation : target.rotation;
            transform.SetPositionAndRotation(target.position + rotation * m_CameraOffset, rotation);
        }

        // Leaves the death view the previous character may have left behind, back to following the anchor.
        public void Deactivate()
        {
            m_CharacterDead = false;
        }

        /// <summary>
        /// In this stub the camera snaps every frame to the fixed offset behind the target, with no
        /// smoothing, zoom or obstruction handling, unlike the kit's controller, which moves the
        /// camera smoothly according to its camera states.
        /// </summary>
        protected virtual void LateUpdate()
        {
            ImmediatePosition();
        }
    }

    public class CameraHandler : MonoBehaviour { }
    public class CameraMonitor : MonoBehaviour { }

    public class CameraState : ScriptableObject
    {
    }
}
