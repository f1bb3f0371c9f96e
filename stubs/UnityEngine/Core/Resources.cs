// Stand-in for Unity's engine core (engine not available here): Resources reads assets the host registers, and text files under <app>/Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] s_TextExtensions = { ".txt", ".csv", ".tsv", ".json", ".bytes", ".xml", ".html", ".htm", ".yaml", ".fnt" };

        static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        // stand-in: the host registers what the project's Resources folders hold (prefabs built in code, assets)
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go && ReferenceEquals(go.m_Transform.m_Parent, null) && !go.m_IsAsset)
            {
                bool was = go.IsLive;
                go.m_IsAsset = true;
                Engine.HierarchyActivityChanged(go, was);
            }
            if (asset is ScriptableObject so && Engine.IndexOfRef(Engine.s_Scriptables, so) < 0)
            {
                Engine.s_Scriptables.Add(so);
            }
            s_Assets[Normalize(path)] = asset;
        }

        internal static void Clear()
        {
            s_Assets.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = Normalize(path);
            if (s_Assets.TryGetValue(key, out Object asset) && asset)
            {
                Object found = Match(asset, systemTypeInstance);
                if (!ReferenceEquals(found, null))
                {
                    return found;
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset text = ReadText(key);
                if (!ReferenceEquals(text, null))
                {
                    s_Assets[key] = text;
                    return text;
                }
            }
            return null;
        }

        static Object Match(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        static TextAsset ReadText(string key)
        {
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", key);
            foreach (string ext in s_TextExtensions)
            {
                string file = basePath + ext;
                if (File.Exists(file))
                {
                    var asset = new TextAsset(File.ReadAllText(file));
                    asset.name = Path.GetFileName(key);
                    return asset;
                }
            }
            return null;
        }

        /// <summary>
        /// Nothing is unloaded in this stub, unlike Unity, which frees loaded assets that nothing
        /// references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return AsyncOperation.Begin(null);
        }
    }
}
