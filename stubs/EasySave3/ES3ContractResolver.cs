// Stand-in for Easy Save 3's ES3Types (asset not available here): picks what Unity would serialize (public and [SerializeField] fields) for Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace ES3Types
{
    public class ES3ContractResolver : DefaultContractResolver
    {
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        protected override JsonContract CreateContract(Type objectType)
        {
            JsonContract contract = base.CreateContract(objectType);
            if (ES3ValueTypeConverter.Handles(objectType))
            {
                contract.Converter = new ES3ValueTypeConverter();
            }
            return contract;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            JsonObjectContract contract = base.CreateObjectContract(objectType);
            if (typeof(UnityEngine.Object).IsAssignableFrom(objectType) && !objectType.IsAbstract)
            {
                contract.DefaultCreator = () => CreateUnityObject(objectType);
                contract.DefaultCreatorNonPublic = false;
            }
            return contract;
        }

        // Unity objects can't be made with new: a component goes on a new inactive GameObject (so its
        // Awake does not run; the caller destroys it after copying), a ScriptableObject via CreateInstance.
        public static object CreateUnityObject(Type type)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(type.Name);
                go.SetActive(false);
                return go.AddComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return ScriptableObject.CreateInstance(type);
            }
            return Activator.CreateInstance(type, true);
        }

        // Fields as Unity serializes them: public or [SerializeField], not static, const, readonly or
        // [NonSerialized], from the type and its own bases down to the engine's classes.
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> members = new List<MemberInfo>();
            HashSet<string> names = new HashSet<string>();
            for (Type t = objectType; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    // A field holding a GameObject, component, material or other engine object is
                    // left out of both saving and loading here, while Easy Save 3 saves such
                    // fields as references to the objects.
                    if (!IsSavable(f.FieldType) || !names.Add(f.Name))
                    {
                        continue;
                    }
                    members.Add(f);
                }
            }
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Readable = true;
            property.Writable = true;
            return property;
        }

        private static bool IsEngineType(Type t)
        {
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        // References to scene objects and assets (GameObject, Transform, components, materials...),
        // other engine classes, delegates and untyped fields are left out, as their values can't be written.
        private static bool IsSavable(Type type)
        {
            if (type.IsArray)
            {
                return IsSavable(type.GetElementType());
            }
            if (type.IsGenericType && type != typeof(string))
            {
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (!IsSavable(arg))
                    {
                        return false;
                    }
                }
            }
            if (type == typeof(object) || type.IsInterface || typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            if (type.IsClass)
            {
                for (Type b = type; b != null; b = b.BaseType)
                {
                    if (IsEngineType(b))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    // Writes engine value types by their plain components only: x,y,z,w (vectors, quaternions, rects
    // with width/height), r,g,b,a (colours), center/size (bounds) or value (layer masks).
    public class ES3ValueTypeConverter : JsonConverter
    {
        private static readonly string[][] Groups =
        {
            new[] { "x", "y", "z", "w", "width", "height" },
            new[] { "r", "g", "b", "a" },
            new[] { "center", "size" },
            new[] { "value" }
        };

        public static bool Handles(Type type)
        {
            return type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.Namespace == "UnityEngine" && Members(type).Count > 0;
        }

        private static List<MemberInfo> Members(Type type)
        {
            foreach (string[] group in Groups)
            {
                List<MemberInfo> found = new List<MemberInfo>();
                foreach (string name in group)
                {
                    FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Public);
                    PropertyInfo p = f == null ? type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public) : null;
                    if (f != null && !f.IsInitOnly)
                    {
                        found.Add(f);
                    }
                    else if (p != null && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                    {
                        found.Add(p);
                    }
                }
                if (found.Count > 0)
                {
                    return found;
                }
            }
            return new List<MemberInfo>();
        }

        public override bool CanConvert(Type objectType)
        {
            return Handles(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            foreach (MemberInfo m in Members(value.GetType()))
            {
                writer.WritePropertyName(m.Name);
                serializer.Serialize(writer, m is FieldInfo f ? f.GetValue(value) : ((PropertyInfo)m).GetValue(value));
            }
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            Type type = Nullable.GetUnderlyingType(objectType) ?? objectType;
            if (reader.TokenType == JsonToken.Null)
            {
                return objectType == type ? Activator.CreateInstance(type) : null;
            }
            Newtonsoft.Json.Linq.JObject obj = Newtonsoft.Json.Linq.JObject.Load(reader);
            object boxed = Activator.CreateInstance(type);
            foreach (MemberInfo m in Members(type))
            {
                Newtonsoft.Json.Linq.JToken token = obj[m.Name];
                if (token == null)
                {
                    continue;
                }
                if (m is FieldInfo f)
                {
                    f.SetValue(boxed, token.ToObject(f.FieldType, serializer));
                }
                else
                {
                    PropertyInfo p = (PropertyInfo)m;
                    p.SetValue(boxed, token.ToObject(p.PropertyType, serializer));
                }
            }
            return boxed;
        }
    }
}
