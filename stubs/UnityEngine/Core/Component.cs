// Stand-in for Unity's engine core (engine not available here): Component and Behaviour.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        /// <summary>
        /// A component made with new outside Engine.CreateComponent takes Engine.s_Constructing,
        /// which CreateComponent sets only while it builds one; Unity instead warns that
        /// MonoBehaviours cannot be created with new.
        /// </summary>
        public Component()
        {
            m_GameObject = Engine.s_Constructing;
        }

        // stand-in hook: called right after the component is attached to its GameObject, before Awake
        protected internal virtual void OnAttached()
        {
        }

        internal override string GetName()
        {
            return ReferenceEquals(m_GameObject, null) ? m_Name : m_GameObject.m_Name;
        }

        internal override void SetName(string value)
        {
            if (ReferenceEquals(m_GameObject, null))
            {
                m_Name = value ?? "";
            }
            else
            {
                m_GameObject.name = value;
            }
        }

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return ReferenceEquals(m_GameObject, null) ? null : m_GameObject.m_Transform; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get
            {
                if (this is MonoBehaviour mb)
                {
                    return mb.m_EnableCalled && !m_Destroyed;
                }
                return m_Enabled && !m_Destroyed && !ReferenceEquals(m_GameObject, null) && m_GameObject.activeInHierarchy;
            }
        }
    }
}
