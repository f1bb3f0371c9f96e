using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Opsive.ThirdPersonController.Abilities;

namespace Opsive.ThirdPersonController
{
    /// <summary>
    /// A seat: a chair, a bench, a ride seat or a torture device. The Sit ability places its
    /// character on SitPosition and registers as the Sitter (see SitObjectBase). When the player
    /// sits down, the seat trophies are checked, and SitEvent fires: at once when
    /// SitEventInstantON is set (the seat's trigger sets it), otherwise when the player stands up.
    /// </summary>
    public class SitObject : SitObjectBase
    {
        private static readonly List<SitObject> s_Seats = new List<SitObject>();

        public UnityEvent SitEvent = new UnityEvent();
        public bool SitEventInstantON;

        private Sit m_LastSitter;
        private bool m_EventPending;

        private void OnEnable()
        {
            if (!s_Seats.Contains(this))
            {
                s_Seats.Add(this);
            }
        }

        private void OnDisable()
        {
            s_Seats.Remove(this);
        }

        private void Update()
        {
            Sit sitter = isSitting() ? Sitter : null;
            if (sitter == m_LastSitter)
            {
                return;
            }
            Sit left = m_LastSitter;
            m_LastSitter = sitter;
            if (left != null && m_EventPending)
            {
                m_EventPending = false;
                SitEvent.Invoke();
            }
            if (sitter != null && sitter.CompareTag("Player"))
            {
                OnPlayerSat();
            }
        }

        private void OnPlayerSat()
        {
            if (TrophyManager.Instance != null)
            {
                TrophyManager.Instance.SitAreaCheckAll(this);
            }
            if (SitEventInstantON)
            {
                SitEvent.Invoke();
            }
            else
            {
                m_EventPending = true;
            }
        }

        /// <summary>
        /// The nearest enabled seat within radius that nobody sits on, or null.
        /// </summary>
        public static SitObject FindFreeSeat(Vector3 position, float radius)
        {
            SitObject best = null;
            float bestDist = radius;
            for (int i = 0; i < s_Seats.Count; i++)
            {
                SitObject s = s_Seats[i];
                if (s == null || s.isSitting())
                {
                    continue;
                }
                float d = Vector3.Distance(position, s.Seat.position);
                if (d <= bestDist)
                {
                    best = s;
                    bestDist = d;
                }
            }
            return best;
        }
    }
}
