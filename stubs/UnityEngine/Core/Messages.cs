// Stand-in for Unity's engine core (engine not available here): finds and calls script messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Named = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> s_NoArgs = new Dictionary<(Type, string), MethodInfo>();

        // methods with this name on the type and its bases (most derived first), up to UnityEngine.Object
        internal static MethodInfo[] Named(Type type, string name)
        {
            var key = (type, name);
            if (s_Named.TryGetValue(key, out MethodInfo[] found))
            {
                return found;
            }
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1)
                    {
                        list.Add(m);
                    }
                }
            }
            found = list.ToArray();
            s_Named[key] = found;
            return found;
        }

        internal static MethodInfo NoArgs(Type type, string name)
        {
            var key = (type, name);
            if (s_NoArgs.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            foreach (MethodInfo m in Named(type, name))
            {
                if (m.GetParameters().Length == 0)
                {
                    found = m;
                    break;
                }
            }
            s_NoArgs[key] = found;
            return found;
        }

        // lifecycle message without argument; false when the class has no such method
        internal static bool Call(Object target, string name)
        {
            MethodInfo m = NoArgs(target.GetType(), name);
            if (m == null)
            {
                return false;
            }
            Invoke(target, m, null);
            return true;
        }

        internal static object Invoke(Object target, MethodInfo m, object[] args)
        {
            object result;
            try
            {
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException ?? e);
                return null;
            }
            catch (Exception e)
            {
                Engine.Report(e);
                return null;
            }
            if (result is IEnumerator routine && target is MonoBehaviour mb)
            {
                Coroutines.Start(mb, routine);
            }
            return result;
        }

        // picks the overload for an optional argument: one parameter accepting the value, else none
        internal static MethodInfo Pick(Type type, string name, object value, out object[] args)
        {
            MethodInfo zero = null, one = null;
            object[] oneArgs = null;
            foreach (MethodInfo m in Named(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    if (zero == null)
                    {
                        zero = m;
                    }
                }
                else if (one == null && value == null && ps[0].HasDefaultValue)
                {
                    one = m;
                    oneArgs = new[] { ps[0].DefaultValue };
                }
                else if (one == null && TryArg(ps[0].ParameterType, value, out object arg))
                {
                    one = m;
                    oneArgs = new[] { arg };
                }
            }
            if (value != null && one != null || zero == null && one != null)
            {
                args = oneArgs;
                return one;
            }
            args = null;
            return zero;
        }

        static bool TryArg(Type p, object value, out object arg)
        {
            arg = null;
            if (p.IsByRef || p.IsPointer)
            {
                return false;
            }
            if (value == null)
            {
                arg = p.IsValueType ? Activator.CreateInstance(p) : null;
                return true;
            }
            if (p.IsInstanceOfType(value))
            {
                arg = value;
                return true;
            }
            if (value is IConvertible && (p.IsPrimitive || p.IsEnum))
            {
                try
                {
                    arg = p.IsEnum ? Enum.ToObject(p, value) : Convert.ChangeType(value, p);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        // SendMessage on one GameObject: every MonoBehaviour that has the method; true if any had it
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed)
                {
                    continue;
                }
                MethodInfo m = Pick(c.GetType(), name, value, out object[] args);
                if (m != null)
                {
                    received = true;
                    Invoke(c, m, args);
                }
            }
            return received;
        }

        internal static IEnumerator CallForCoroutine(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Pick(mb.GetType(), name, value, out object[] args);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                return null;
            }
            try
            {
                return (IEnumerator)m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException ?? e);
            }
            return null;
        }
    }
}
