// Stand-in for Unity's engine core (engine not available here): the host entry point (Engine.Step/Reset) and the object registry.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Unity has no such class and runs its player loop itself; here no Start, FixedUpdate, Update,
    /// coroutine step or destroy happens until the host calls Step, StepSeconds or Build.
    /// </summary>
    public static class Engine
    {
        internal enum Phase { Fixed, Update, EndOfFrame }

        internal static GameObject s_Constructing;
        static int s_Building;
        internal static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<(Object obj, double time)> s_PendingDestroy = new List<(Object, double)>();
        internal static readonly List<ScriptableObject> s_Scriptables = new List<ScriptableObject>();

        // stand-in: exceptions thrown by scripts during messages, coroutines and invokes (also logged)
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // ---- host entry points ----

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void StepSeconds(float seconds)
        {
            Step(Math.Max(1, (int)Math.Ceiling(seconds / Time.FrameSeconds - 1e-4)));
        }

        static void Frame()
        {
            Time.BeginFrame();

            foreach (MonoBehaviour mb in s_PendingStart.ToArray())
            {
                if (mb.m_Destroyed || mb.m_Started)
                {
                    RemoveRef(s_PendingStart, mb);
                    continue;
                }
                if (mb.m_EnableCalled)
                {
                    mb.m_Started = true;
                    RemoveRef(s_PendingStart, mb);
                    Messages.Call(mb, "Start");
                }
            }
            foreach (AsyncOperation op in s_Operations.ToArray())
            {
                if (op.m_DoneFrame <= Time.frameCount && op.allowSceneActivation)
                {
                    s_Operations.Remove(op);
                    op.Finish();
                }
            }

            int steps = 0;
            double fixedStep = Time.FixedStep;
            int maxSteps = Math.Max(1, (int)Math.Ceiling(Time.maximumDeltaTime / fixedStep - 1e-6));
            while (fixedStep > 0 && Time.s_FixedAccumulator + 1e-6 >= fixedStep && steps < maxSteps)
            {
                Time.s_FixedAccumulator -= fixedStep;
                Time.s_FixedTime += fixedStep;
                Time.s_InFixed = true;
                steps++;
                CallAll("FixedUpdate");
                Coroutines.Run(Phase.Fixed);
                Time.s_InFixed = false;
            }
            if (steps == maxSteps)
            {
                Time.s_FixedAccumulator = Math.Min(Time.s_FixedAccumulator, fixedStep);
            }

            CallAll("Update");
            Invoker.Run();
            Coroutines.Run(Phase.Update);

            CallAll("LateUpdate");

            Coroutines.Run(Phase.EndOfFrame);
            RunDestroys();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_EnableCalled && !mb.m_Destroyed)
                {
                    Messages.Call(mb, message);
                }
            }
        }

        static void RunDestroys()
        {
            if (s_PendingDestroy.Count == 0)
            {
                return;
            }
            var due = new List<Object>();
            s_PendingDestroy.RemoveAll(p =>
            {
                if (p.time <= Time.s_Time + 1e-6)
                {
                    due.Add(p.obj);
                    return true;
                }
                return false;
            });
            foreach (Object o in due)
            {
                DestroyNow(o);
            }
        }

        // stand-in: destroys every object (kept ones too) and clears the engine's state between tests
        public static void Reset()
        {
            s_PendingDestroy.Clear();
            for (int pass = 0; pass < 4 && s_Objects.Count > 0; pass++)
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (!go.m_Destroyed && ReferenceEquals(go.m_Transform.m_Parent, null))
                    {
                        DestroyNow(go);
                    }
                }
                s_Objects.RemoveAll(go => go.m_Destroyed);
            }
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
            }
            s_Objects.Clear();
            foreach (ScriptableObject so in s_Scriptables.ToArray())
            {
                DestroyNow(so);
            }
            s_Scriptables.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_PendingDestroy.Clear();
            s_Operations.Clear();
            Coroutines.Clear();
            Invoker.Clear();
            Resources.Clear();
            Time.Reset();
            SceneManager.Reset();
            PlayerPrefs.Forget();
            Application.ResetStandIn();
            s_Building = 0;
            Exceptions.Clear();
        }

        // stand-in: runs build like a scene load: objects it creates and fields it sets all exist before any
        // Awake/OnEnable; then every active object not yet awake gets Awake and OnEnable
        public static void Build(Action build)
        {
            s_Building++;
            try
            {
                build?.Invoke();
            }
            catch (Exception e)
            {
                Report(e);
            }
            finally
            {
                s_Building--;
            }
            if (s_Building > 0)
            {
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && go.IsLive)
                    {
                        if (!mb.m_Awoken)
                        {
                            Awaken(mb);
                        }
                        else
                        {
                            EnableIfNeeded(mb);
                        }
                    }
                }
            }
        }

        // stand-in: a prefab built by the host; like a prefab asset it is not in a scene, so its scripts never run
        // (no Awake/Update, not found by Find), while its clones made by Instantiate are ordinary scene objects
        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.m_IsAsset = true;
            if (components != null)
            {
                foreach (Type t in components)
                {
                    go.AddComponent(t);
                }
            }
            return go;
        }

        // list lookups by reference: destroyed Unity objects compare equal to each other
        internal static int IndexOfRef<T>(List<T> list, T item) where T : class
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (ReferenceEquals(list[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        internal static bool RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = IndexOfRef(list, item);
            if (i < 0)
            {
                return false;
            }
            list.RemoveAt(i);
            return true;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- registry ----

        internal static Component CreateComponent(Type type, GameObject owner)
        {
            GameObject saved = s_Constructing;
            s_Constructing = owner;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                c.m_GameObject = owner;
                return c;
            }
            finally
            {
                s_Constructing = saved;
            }
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed)
                {
                    yield return go;
                }
            }
        }

        internal static List<GameObject> Roots(int sceneHandle)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in s_Objects)
            {
                if (!go.m_Destroyed && !go.m_IsAsset && go.m_SceneHandle == sceneHandle && ReferenceEquals(go.m_Transform.m_Parent, null))
                {
                    list.Add(go);
                }
            }
            return list;
        }

        internal static void MoveToEnd(GameObject go)
        {
            if (RemoveRef(s_Objects, go))
            {
                s_Objects.Add(go);
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (type == null)
            {
                yield break;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && !type.IsInterface)
            {
                foreach (ScriptableObject so in s_Scriptables.ToArray())
                {
                    if (!so.m_Destroyed && type.IsInstanceOfType(so))
                    {
                        yield return so;
                    }
                }
                if (type != typeof(Object))
                {
                    yield break;
                }
            }
            foreach (GameObject go in LiveObjects())
            {
                if (!go.IsLive)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---- lifecycle ----

        internal static void AddBehaviour(MonoBehaviour mb)
        {
            int i = s_Behaviours.Count;
            // Behaviours receive FixedUpdate, Update and LateUpdate in the order they were added,
            // a fixed order that Unity does not promise unless script execution order is set.
            s_Behaviours.Insert(i, mb);
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            // While Build runs, a behaviour added to an active object gets no Awake or OnEnable
            // until Build ends, whereas Unity's AddComponent calls Awake at once on an active
            // object.
            if (mb.m_Awoken || mb.m_Destroyed || s_Building > 0)
            {
                return;
            }
            mb.m_Awoken = true;
            s_PendingStart.Add(mb);
            Messages.Call(mb, "Awake");
            EnableIfNeeded(mb);
        }

        static void EnableIfNeeded(MonoBehaviour mb)
        {
            if (!mb.m_Destroyed && mb.m_Enabled && !mb.m_EnableCalled && mb.m_GameObject.IsLive && s_Building == 0)
            {
                mb.m_EnableCalled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        static void DisableIfNeeded(MonoBehaviour mb)
        {
            if (mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Messages.Call(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.m_Awoken || mb.m_Destroyed)
            {
                return;
            }
            if (mb.m_Enabled)
            {
                EnableIfNeeded(mb);
            }
            else
            {
                DisableIfNeeded(mb);
            }
        }

        internal static void HierarchyActivityChanged(GameObject go, bool wasActive)
        {
            bool now = go.IsLive;
            if (now && !wasActive)
            {
                Activate(go);
            }
            else if (!now && wasActive)
            {
                Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.IsLive)
                {
                    return;
                }
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    if (!mb.m_Awoken)
                    {
                        Awaken(mb);
                    }
                    else
                    {
                        EnableIfNeeded(mb);
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.IsLive)
                {
                    Activate(child.m_GameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    DisableIfNeeded(mb);
                    Coroutines.StopAll(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf && !child.m_GameObject.IsLive)
                {
                    Deactivate(child.m_GameObject);
                }
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroy.Add((obj, Time.s_Time + Math.Max(0f, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    if (go.IsLive)
                    {
                        go.m_ActiveSelf = false;
                        Deactivate(go);
                    }
                    DestroyTree(go);
                    Transform parent = go.m_Transform.m_Parent;
                    if (!ReferenceEquals(parent, null))
                    {
                        RemoveRef(parent.m_Children, go.m_Transform);
                    }
                    break;
                case Transform t:
                    if (ReferenceEquals(t.m_GameObject, null) || ReferenceEquals(t.m_GameObject.m_Transform, t))
                    {
                        Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                        return;
                    }
                    t.m_Destroyed = true;
                    break;
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        DisableIfNeeded(mb);
                        Coroutines.StopAll(mb);
                        Invoker.Cancel(mb, null);
                        if (mb.m_Awoken)
                        {
                            Messages.Call(mb, "OnDestroy");
                        }
                    }
                    c.m_Destroyed = true;
                    if (!ReferenceEquals(c.m_GameObject, null))
                    {
                        RemoveRef(c.m_GameObject.m_Components, c);
                    }
                    break;
                case ScriptableObject so:
                    so.m_Destroyed = true;
                    Messages.Call(so, "OnDisable");
                    Messages.Call(so, "OnDestroy");
                    RemoveRef(s_Scriptables, so);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    Coroutines.StopAll(mb);
                    Invoker.Cancel(mb, null);
                    if (mb.m_Awoken)
                    {
                        Messages.Call(mb, "OnDestroy");
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyTree(child.m_GameObject);
            }
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            RemoveRef(s_Objects, go);
        }
    }
}
