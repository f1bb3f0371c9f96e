/*
 * Holds one sleeper at a time. SleepStart saves the character's parent and world pose, parents it
 * to Bed and snaps it there. SleepEnd works only for that same character: it restores the parent
 * and stands the character at GetUpPosition or at the saved pose, then frees the bed.
 */
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    /// <summary>
    /// A bed. SleepTrigger hands it to the Sleep ability, which lays its character down with
    /// SleepStart and gets it up again with SleepEnd. One sleeper at a time.
    /// </summary>
    public class SleepObject : MonoBehaviour
    {
        [Tooltip("Where the sleeper lies (parented while asleep); this object when empty")]
        public Transform SleepPosition;
        [Tooltip("Where the sleeper stands after getting up; the place it came from when empty")]
        public Transform GetUpPosition;

        private GameObject m_Sleeper;
        private Transform m_PrevParent;
        private Vector3 m_PrevPosition;
        private Quaternion m_PrevRotation;

        public GameObject Sleeper
        {
            // Unity's overloaded null check makes a destroyed sleeper come back as a real null.
            get { return m_Sleeper != null ? m_Sleeper : null; }
        }

        public Transform Bed
        {
            get { return SleepPosition != null ? SleepPosition : transform; }
        }

        public bool isSleeping()
        {
            // A sleeper that is inactive in the hierarchy no longer holds the bed, so another
            // character may take it.
            return Sleeper != null && m_Sleeper.activeInHierarchy;
        }

        // False when someone else already sleeps here.
        public bool SleepStart(GameObject character)
        {
            if (character == null || (isSleeping() && m_Sleeper != character))
            {
                return false;
            }
            // A repeated call by the current sleeper keeps the first saved parent and pose,
            // instead of saving the bed's own.
            if (m_Sleeper != character)
            {
                m_Sleeper = character;
                Transform t = character.transform;
                m_PrevParent = t.parent;
                m_PrevPosition = t.position;
                m_PrevRotation = t.rotation;
                t.SetParent(Bed);
                t.SetPositionAndRotation(Bed.position, Bed.rotation);
            }
            return true;
        }

        public void SleepEnd(GameObject character)
        {
            if (character == null || m_Sleeper != character)
            {
                return;
            }
            Transform t = character.transform;
            // Reparents only if the character is still under Bed. If it was moved to another
            // parent meanwhile, that parent is kept.
            if (t.parent == Bed)
            {
                t.SetParent(m_PrevParent);
            }
            if (GetUpPosition != null)
            {
                t.SetPositionAndRotation(GetUpPosition.position, GetUpPosition.rotation);
            }
            else
            {
                // The saved values are world space, so the character goes back to the exact place
                // it lay down from, even if its old parent has moved since.
                t.SetPositionAndRotation(m_PrevPosition, m_PrevRotation);
            }
            m_Sleeper = null;
            m_PrevParent = null;
        }
    }
}
