// Stand-in for Unity's engine core (engine not available here): Object.Instantiate, copying a hierarchy and remapping references into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_HoldsRefs = new Dictionary<Type, bool>();
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        sealed class Context
        {
            internal readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            internal readonly Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            // Unity throws an ArgumentException for a null original, while this stub only logs the
            // error and returns null, so a caller's code after the call still runs.
            if (!original)
            {
                Debug.LogError("The Object you want to instantiate is null.");
                return null;
            }
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null) && original is Component comp)
            {
                source = comp.m_GameObject;
            }
            if (ReferenceEquals(source, null))
            {
                return CloneAsset(original);
            }

            var ctx = new Context();
            var pairs = new List<(Component from, Component to)>();
            var created = new List<GameObject>();
            GameObject root = CopyTree(source, null, ctx, pairs, created);
            root.m_Name = source.m_Name + "(Clone)";
            foreach ((Component from, Component to) in pairs)
            {
                RemapFields(to, ctx);
            }

            Transform rt = root.m_Transform;
            if (parent && !parent.m_GameObject.m_Destroyed)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                root.SetSceneRecursive(parent.m_GameObject.m_SceneHandle);
            }
            else
            {
                root.SetSceneRecursive(SceneManagement.SceneManager.CurrentHandleForNewObjects);
            }
            if (hasPose)
            {
                rt.rotation = rotation;
                rt.position = position;
            }
            else if (!ReferenceEquals(rt.m_Parent, null) && worldStays)
            {
                Transform st = source.m_Transform;
                Vector3 ls = st.lossyScale;
                Vector3 ps = rt.m_Parent.lossyScale;
                rt.m_LocalScale = new Vector3(ps.x == 0f ? 0f : ls.x / ps.x, ps.y == 0f ? 0f : ls.y / ps.y, ps.z == 0f ? 0f : ls.z / ps.z);
                rt.rotation = st.rotation;
                rt.position = st.position;
            }

            foreach (GameObject go in created)
            {
                Engine.Register(go);
            }
            foreach ((Component from, Component to) in pairs)
            {
                to.OnAttached();
                if (to is MonoBehaviour mb)
                {
                    Engine.AddBehaviour(mb);
                }
            }
            Engine.HierarchyActivityChanged(root, false);
            return original is Component ? (Object)ctx.map[original] : root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Context ctx, List<(Component, Component)> pairs, List<GameObject> created)
        {
            var go = new GameObject(src);
            created.Add(go);
            ctx.map[src] = go;
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed)
                {
                    continue;
                }
                var copy = (Component)c.ShallowCopy();
                copy.m_GameObject = go;
                if (copy is MonoBehaviour mb)
                {
                    ResetUnserialized(mb);
                    mb.m_Awoken = false;
                    mb.m_Started = false;
                    mb.m_EnableCalled = false;
                }
                if (copy is Transform t)
                {
                    t.m_Parent = parent;
                    t.m_Children = new List<Transform>();
                    go.m_Transform = t;
                    if (!ReferenceEquals(parent, null))
                    {
                        parent.m_Children.Add(t);
                    }
                }
                go.m_Components.Add(copy);
                ctx.map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (!child.m_GameObject.m_Destroyed)
                {
                    CopyTree(child.m_GameObject, go.m_Transform, ctx, pairs, created);
                }
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Unserialized = new Dictionary<Type, FieldInfo[]>();

        // Unity copies a script's serialized fields only; the rest start as a new instance has them.
        static void ResetUnserialized(MonoBehaviour copy)
        {
            Type type = copy.GetType();
            if (!s_Unserialized.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && !IsEngineCore(t); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(FieldFlags))
                    {
                        if (!f.IsStatic && !IsSerialized(f))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                s_Unserialized[type] = fields;
            }
            if (fields.Length == 0)
            {
                return;
            }
            object fresh = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in fields)
            {
                f.SetValue(copy, f.GetValue(fresh));
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            // Unity serializes no array or list whose elements are themselves arrays or lists, but
            // nested ones such as int[][] pass this check, so a cloned script keeps them where
            // Unity would reset them.
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"));
        }

        static Object CloneAsset(Object original)
        {
            // Every field of the asset is copied, including ones Unity would not serialize; Unity
            // gives those the values a new instance has.
            Object copy = original.ShallowCopy();
            copy.m_Name = original.m_Name + "(Clone)";
            RemapFields(copy, new Context());
            if (copy is ScriptableObject so)
            {
                ScriptableObject.Created(so);
            }
            return copy;
        }

        static bool IsEngineCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(GameObject) || t == typeof(object);
        }

        // instance fields that may hold references, of the type and its bases (engine core classes excluded)
        static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fields))
            {
                return fields;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineCore(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(FieldFlags))
                {
                    if (HoldsRefs(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        static bool HoldsRefs(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t.IsPointer || t == typeof(string) || t == typeof(decimal))
            {
                return false;
            }
            if (!t.IsValueType)
            {
                return true;
            }
            if (s_HoldsRefs.TryGetValue(t, out bool holds))
            {
                return holds;
            }
            s_HoldsRefs[t] = false;
            holds = false;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.FieldType != t && HoldsRefs(f.FieldType))
                {
                    holds = true;
                    break;
                }
            }
            s_HoldsRefs[t] = holds;
            return holds;
        }

        static void RemapFields(object target, Context ctx)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                object value = f.GetValue(target);
                if (value == null)
                {
                    continue;
                }
                object copy = Copy(value, ctx);
                if (!ReferenceEquals(copy, value) || f.FieldType.IsValueType)
                {
                    f.SetValue(target, copy);
                }
            }
        }

        // Unity objects inside the copied hierarchy map to their copies; arrays, lists and [Serializable] classes are copied
        static object Copy(object value, Context ctx)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object uo)
            {
                return ctx.map.TryGetValue(uo, out object mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            if (!HoldsRefs(t) && !t.IsArray)
            {
                return value;
            }
            if (!t.IsValueType && ctx.copies.TryGetValue(value, out object done))
            {
                return done;
            }
            if (value is Delegate d)
            {
                return CopyDelegate(d, ctx);
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                ctx.copies[value] = copy;
                Type element = t.GetElementType();
                if (HoldsRefs(element))
                {
                    if (array.Rank == 1)
                    {
                        for (int i = 0; i < copy.Length; i++)
                        {
                            copy.SetValue(Copy(copy.GetValue(i), ctx), i);
                        }
                    }
                    else
                    {
                        var index = new int[array.Rank];
                        for (int n = 0; n < copy.Length; n++)
                        {
                            int rest = n;
                            for (int r = array.Rank - 1; r >= 0; r--)
                            {
                                int len = array.GetLength(r);
                                index[r] = rest % len + array.GetLowerBound(r);
                                rest /= len;
                            }
                            copy.SetValue(Copy(copy.GetValue(index), ctx), index);
                        }
                    }
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var source = (IList)value;
                var copy = (IList)Activator.CreateInstance(t, source.Count);
                ctx.copies[value] = copy;
                foreach (object item in source)
                {
                    copy.Add(Copy(item, ctx));
                }
                return copy;
            }
            if (t.IsGenericType && t.Assembly == typeof(object).Assembly)
            {
                Type def = t.GetGenericTypeDefinition();
                if (def == typeof(Dictionary<,>) || def == typeof(HashSet<>) || def == typeof(Queue<>))
                {
                    Type arg = def == typeof(Dictionary<,>)
                        ? typeof(IDictionary<,>).MakeGenericType(t.GetGenericArguments())
                        : typeof(IEnumerable<>).MakeGenericType(t.GetGenericArguments());
                    ConstructorInfo ctor = t.GetConstructor(new[] { arg });
                    if (ctor != null)
                    {
                        object copy = ctor.Invoke(new[] { value });
                        ctx.copies[value] = copy;
                        return copy;
                    }
                }
                return value;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                object copy = t.IsValueType ? value : s_MemberwiseClone.Invoke(value, null);
                if (!t.IsValueType)
                {
                    ctx.copies[value] = copy;
                }
                RemapFields(copy, ctx);
                return copy;
            }
            return value;
        }

        static Delegate CopyDelegate(Delegate d, Context ctx)
        {
            Delegate result = null;
            bool changed = false;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate next = part;
                if (part.Target is Object target && ctx.map.TryGetValue(target, out object mapped))
                {
                    next = Delegate.CreateDelegate(part.GetType(), mapped, part.Method);
                    changed = true;
                }
                result = Delegate.Combine(result, next);
            }
            return changed ? result : d;
        }
    }
}
