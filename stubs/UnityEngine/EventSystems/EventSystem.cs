// Stand-in for UnityEngine.EventSystems.EventSystem: keeps the selection and drag threshold; no pointer hardware here.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        private GameObject m_Selected;
        private bool m_PointerOver;

        public int pixelDragThreshold = 10;
        public GameObject firstSelectedGameObject;

        // The first enabled EventSystem, as in Unity; setting moves the given one to the front.
        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
            set
            {
                s_Systems.Remove(value);
                if (value != null)
                {
                    s_Systems.Insert(0, value);
                }
            }
        }

        public bool alreadySelecting { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Systems.Contains(this))
            {
                s_Systems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            base.OnDisable();
        }

        private void Start()
        {
            if (m_Selected == null && firstSelectedGameObject != null)
            {
                SetSelectedGameObject(firstSelectedGameObject);
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, null);
        }

        /// <summary>
        /// Only stores the object; Unity also sends deselect and select events, and on a nested
        /// call it logs an error instead of returning quietly.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting)
            {
                return;
            }
            alreadySelecting = true;
            m_Selected = selected;
            alreadySelecting = false;
        }

        /// <summary>
        /// Ignores pointerId and answers false, because nothing sets m_PointerOver; Unity checks
        /// what the pointer last hit.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return m_PointerOver;
        }
    }
}
