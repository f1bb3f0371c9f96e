// Stand-in for the Opsive Third Person Controller kit's Scheduler: runs delayed actions from its Update, one instance per scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public class ScheduledEvent
    {
        public float EndTime { get; internal set; }
        public Action Callback { get; internal set; }
        public bool Active { get; internal set; }
    }

    public class Scheduler : MonoBehaviour
    {
        private static Scheduler s_Instance;
        [NonSerialized] private List<ScheduledEvent> m_Events;

        private List<ScheduledEvent> Events
        {
            get { return m_Events ?? (m_Events = new List<ScheduledEvent>()); }
        }

        // The scene's Scheduler, or a new one on its own GameObject when the scene has none.
        private static Scheduler Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType<Scheduler>();
                    if (s_Instance == null)
                    {
                        s_Instance = new GameObject("Scheduler").AddComponent<Scheduler>();
                    }
                }
                return s_Instance;
            }
        }

        protected virtual void Awake()
        {
            m_Events = new List<ScheduledEvent>();
            if (s_Instance == null)
            {
                s_Instance = this;
            }
        }

        protected virtual void OnDestroy()
        {
            if (ReferenceEquals(s_Instance, this))
            {
                s_Instance = null;
            }
        }

        public static ScheduledEvent Schedule(float delay, Action callback)
        {
            var e = new ScheduledEvent { EndTime = Time.time + delay, Callback = callback, Active = true };
            Instance.Events.Add(e);
            return e;
        }

        public static void Cancel(ScheduledEvent scheduledEvent)
        {
            if (scheduledEvent == null)
            {
                return;
            }
            scheduledEvent.Active = false;
            if (s_Instance != null)
            {
                s_Instance.Events.Remove(scheduledEvent);
            }
        }

        protected virtual void Update()
        {
            var due = Events.FindAll(e => !e.Active || e.EndTime <= Time.time);
            foreach (var e in due)
            {
                Events.Remove(e);
                if (e.Active)
                {
                    e.Active = false;
                    e.Callback?.Invoke();
                }
            }
        }
    }
}
