// Stand-in for the Opsive Third Person Controller kit's Sit ability: seats the character on a seat object, plus the game's seat and height members.
using UnityEngine;

namespace Opsive.ThirdPersonController.Abilities
{
    public class Sit : Ability
    {
        public enum CharacterHeightTypeID { CatButler, Small1, Middle1, Middle2, Large1 }

        [SerializeField] protected CharacterHeightTypeID m_CharacterHeight = CharacterHeightTypeID.Middle1;
        [SerializeField] protected string m_SitStateName = "Sit.Sit";
        [Tooltip("The seat the character sits on when the ability starts")]
        public SitObjectBase m_SitObject;

        private SitObjectBase m_SeatedOn;
        private Transform m_PreviousParent;
        private bool m_WasKinematic;

        public void SetSitObject(SitObjectBase sitObject)
        {
            m_SitObject = sitObject;
        }

        public void SetHeight(CharacterHeightTypeID height)
        {
            m_CharacterHeight = height;
        }

        public CharacterHeightTypeID GetHeight()
        {
            return m_CharacterHeight;
        }

        public override bool CanStartAbility()
        {
            return m_SitObject != null && m_SitObject.isActiveAndEnabled && (!m_SitObject.isSitting() || m_SitObject.Sitter == this);
        }

        protected override void AbilityStarted()
        {
            if (m_SitObject != null)
            {
                var seat = m_SitObject.Seat;
                m_SeatedOn = m_SitObject;
                m_SeatedOn.Sitter = this;
                m_PreviousParent = m_Transform.parent;
                if (m_Controller != null)
                {
                    m_Controller.StopMovement();
                }
                var body = GetComponent<Rigidbody>();
                if (body != null)
                {
                    m_WasKinematic = body.isKinematic;
                    body.isKinematic = true;
                }
                m_Transform.SetParent(seat);
                m_Transform.SetPositionAndRotation(seat.position, seat.rotation);
            }
            base.AbilityStarted();
        }

        protected override void AbilityStopped()
        {
            if (m_SeatedOn != null)
            {
                if (m_SeatedOn.Sitter == this)
                {
                    m_SeatedOn.Sitter = null;
                }
                if (m_Transform.parent == m_SeatedOn.Seat)
                {
                    m_Transform.SetParent(m_PreviousParent);
                }
                var body = GetComponent<Rigidbody>();
                if (body != null)
                {
                    body.isKinematic = m_WasKinematic;
                }
                m_SeatedOn = null;
            }
            m_PreviousParent = null;
            base.AbilityStopped();
        }

        // The seat holds the character, so the controller does not move it.
        public override bool Move()
        {
            return false;
        }

        public override string GetDestinationState(int layer)
        {
            if (m_AnimatorMonitor != null && (layer == m_AnimatorMonitor.BaseLayerIndex || layer == m_AnimatorMonitor.UpperLayerIndex))
            {
                return m_SitStateName;
            }
            return string.Empty;
        }
    }
}
