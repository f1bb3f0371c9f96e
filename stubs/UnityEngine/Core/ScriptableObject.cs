// Stand-in for Unity's engine core (engine not available here): ScriptableObject assets created at run time.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + type + " couldn't be created because it is not a ScriptableObject type.");
                return null;
            }
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Created(so);
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        internal static void Created(ScriptableObject so)
        {
            Engine.s_Scriptables.Add(so);
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
        }
    }
}
