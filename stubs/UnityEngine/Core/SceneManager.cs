// Stand-in for Unity's engine core (engine not available here): scenes by name; the host builds a scene's objects through SceneManager.SceneBuilder.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene : IEquatable<Scene>
    {
        readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public string name { get { return SceneManager.Info(m_Handle)?.name; } }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.Roots(m_Handle).ToArray();
        }

        public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        internal sealed class Record
        {
            internal string name;
        }

        internal const int DontDestroyHandle = -1;
        static readonly Dictionary<int, Record> s_Scenes = new Dictionary<int, Record>();
        static readonly List<int> s_Loaded = new List<int>();
        static int s_Active;
        static int s_NextHandle;
        static int s_Building;

        // stand-in: called with the scene name after the old scene is unloaded, so the host can create the new scene's objects
        public static Action<string> SceneBuilder;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager()
        {
            Reset();
        }

        internal static Record Info(int handle)
        {
            return s_Scenes.TryGetValue(handle, out Record r) ? r : null;
        }

        internal static int CurrentHandleForNewObjects
        {
            get { return s_Building != 0 ? s_Building : s_Active; }
        }

        internal static void Reset()
        {
            s_Scenes.Clear();
            s_Loaded.Clear();
            s_Scenes[DontDestroyHandle] = new Record { name = "DontDestroyOnLoad" };
            s_NextHandle = 0;
            s_Building = 0;
            s_Active = NewScene("");
            SceneBuilder = null;
            sceneLoaded = null;
        }

        static int NewScene(string name)
        {
            int handle = ++s_NextHandle;
            s_Scenes[handle] = new Record { name = name };
            s_Loaded.Add(handle);
            return handle;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_Active);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// In this stub, any scene name gets a new scene. The old objects are destroyed, the new
        /// scene is built and sceneLoaded is raised, all before LoadScene returns. Unity finishes
        /// the load in the next frame, and it logs an error for a scene that is not in the build
        /// settings.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (int h in s_Loaded.ToArray())
                {
                    foreach (GameObject go in Engine.Roots(h))
                    {
                        if (!go.m_DontDestroyOnLoad)
                        {
                            Engine.DestroyNow(go);
                        }
                    }
                    s_Loaded.Remove(h);
                }
            }
            int handle = NewScene(sceneName);
            if (mode == LoadSceneMode.Single)
            {
                s_Active = handle;
            }
            int saved = s_Building;
            s_Building = handle;
            try
            {
                Engine.Build(() => SceneBuilder?.Invoke(sceneName));
            }
            finally
            {
                s_Building = saved;
            }
            var scene = new Scene(handle);
            Raise(() => sceneLoaded?.Invoke(scene, mode));
        }

        static void Raise(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }
    }
}
