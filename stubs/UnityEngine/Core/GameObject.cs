// Stand-in for Unity's engine core (engine not available here): GameObject with components, activation and lookups.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        internal int m_SceneHandle;
        string m_Tag = "Untagged";

        /// <summary>
        /// Any int is accepted as a layer in this stub, while Unity reports an error for a layer
        /// outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            m_Name = name ?? "";
            m_SceneHandle = SceneManager.CurrentHandleForNewObjects;
            m_Transform = (Transform)Engine.CreateComponent(typeof(Transform), this);
            m_Components.Add(m_Transform);
            Engine.Register(this);
            m_Transform.OnAttached();
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            if (components == null)
            {
                return;
            }
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        // used by Instantiate: no transform, not registered yet
        internal GameObject(GameObject source)
        {
            m_Name = source.m_Name;
            m_Tag = source.m_Tag;
            layer = source.layer;
            hideFlags = source.hideFlags;
            m_ActiveSelf = source.m_ActiveSelf;
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored as the tag here, with null or empty becoming "Untagged",
            // whereas Unity rejects a tag that is not defined in its tag list.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag)
        {
            // Only a plain string comparison is made in this stub, so an undefined tag simply
            // gives false, where Unity also logs an error for it.
            return m_Tag == tag;
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return ActiveIn(false); }
        }

        // active in hierarchy and part of a scene (not a registered prefab/asset): scripts run only there
        internal bool IsLive
        {
            get { return ActiveIn(true); }
        }

        bool ActiveIn(bool live)
        {
            GameObject go = this;
            while (!ReferenceEquals(go, null))
            {
                if (!go.m_ActiveSelf || go.m_Destroyed || live && go.m_IsAsset)
                {
                    return false;
                }
                Transform p = go.m_Transform == null ? null : go.m_Transform.m_Parent;
                go = ReferenceEquals(p, null) ? null : p.m_GameObject;
            }
            return true;
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value)
            {
                return;
            }
            bool was = IsLive;
            m_ActiveSelf = value;
            Engine.HierarchyActivityChanged(this, was);
        }

        internal void SetSceneRecursive(int handle)
        {
            m_SceneHandle = handle;
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.SetSceneRecursive(handle);
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed)
            {
                return null;
            }
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + componentType + "' is not a component type that can be added to '" + name + "'.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_Transform))
                {
                    return m_Transform;
                }
                var replacement = (Transform)Engine.CreateComponent(componentType, this);
                Transform old = m_Transform;
                replacement.TakeOver(old);
                m_Components[Engine.IndexOfRef(m_Components, old)] = replacement;
                old.m_Destroyed = true;
                m_Transform = replacement;
                replacement.OnAttached();
                return replacement;
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && !ReferenceEquals(GetComponent(componentType), null))
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because it doesn't allow multiple instances of the same type.");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && ReferenceEquals(GetComponent(t), null))
                    {
                        AddComponent(t);
                    }
                }
            }
            var c = Engine.CreateComponent(componentType, this);
            m_Components.Add(c);
            c.OnAttached();
            if (c is MonoBehaviour mb)
            {
                Engine.AddBehaviour(mb);
                if (IsLive && !mb.m_Destroyed)
                {
                    Engine.Awaken(mb);
                }
            }
            return c;
        }

        public Component GetComponent(Type type)
        {
            if (type == null)
            {
                return null;
            }
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T t)
                {
                    results.Add(t);
                }
            }
        }

        internal void CollectComponents(Type type, List<Component> list)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    list.Add(c);
                }
            }
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            Component c = GetComponent(type);
            if (!ReferenceEquals(c, null))
            {
                return c;
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                c = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (!ReferenceEquals(c, null))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            var list = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, list);
            foreach (Component c in list)
            {
                results.Add((T)(object)c);
            }
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectComponents(type, list);
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.CollectInChildren(type, includeInactive, list);
            }
        }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (includeInactive || go.activeInHierarchy)
                {
                    Component c = go.GetComponent(type);
                    if (!ReferenceEquals(c, null))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T), false);
        }

        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (includeInactive || t.m_GameObject.activeInHierarchy)
                {
                    t.m_GameObject.CollectComponents(type, list);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (Component c in GetComponentsInParent(typeof(T), includeInactive))
            {
                list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        // ---- messages ----

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = IsLive && Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver && IsLive)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- static lookups ----

        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.IsLive && MatchesPath(go, parts, rooted))
                {
                    return go;
                }
            }
            return null;
        }

        static bool MatchesPath(GameObject go, string[] parts, bool rooted)
        {
            Transform t = go.m_Transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (ReferenceEquals(t, null) || t.m_GameObject.m_Name != parts[i])
                {
                    return false;
                }
                t = t.m_Parent;
            }
            return !rooted || ReferenceEquals(t, null);
        }

        /// <summary>
        /// A tag that no live object carries gives an empty array in this stub, unlike Unity, which
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.m_Tag == tag && go.IsLive)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
