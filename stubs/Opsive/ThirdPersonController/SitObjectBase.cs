// Stand-in for the Opsive Third Person Controller kit's seat hook: the base the game's SitObject derives from, so the kit's Sit ability can hold a seat.
using UnityEngine;
using Opsive.ThirdPersonController.Abilities;

namespace Opsive.ThirdPersonController
{
    public class SitObjectBase : MonoBehaviour
    {
        [Tooltip("Where the seated character is placed and parented; this object's own transform when empty")]
        public Transform SitPosition;

        [System.NonSerialized] private Sit m_Sitter;

        // The Sit ability seated here, or null.
        public Sit Sitter
        {
            get { return m_Sitter != null ? m_Sitter : null; }
            internal set { m_Sitter = value; }
        }

        public Transform Seat
        {
            get { return SitPosition != null ? SitPosition : transform; }
        }

        public virtual bool isSitting()
        {
            return m_Sitter != null && m_Sitter.IsActive;
        }
    }
}
