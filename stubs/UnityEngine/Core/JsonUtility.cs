// Stand-in for the Unity engine (UnityEngine.JsonUtility): Unity's serialization rules on Newtonsoft.Json tokens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Public fields and [SerializeField] fields (also [field: SerializeField] backing fields), no properties, no
    /// [NonSerialized]/readonly fields; nested types must be [Serializable]; enums as numbers; null class values
    /// written as default objects; engine objects written as {"instanceID": n} and read back by id (or, as in the
    /// asset files, from a Resources path string).
    /// </summary>
    public static class JsonUtility
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        #region API
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            StringWriter sw = new StringWriter();
            using (JsonTextWriter writer = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
            {
                WriteFields(obj).WriteTo(writer);
            }
            return sw.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            // Here an instance is made for any type, MonoBehaviour and ScriptableObject included.
            // Unity's FromJson throws an ArgumentException for those types and fills them only
            // through FromJsonOverwrite.
            object obj = Create(type);
            Populate(obj, JObject.Parse(json));
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Populate(objectToOverwrite, JObject.Parse(json));
        }
        #endregion

        #region Fields
        /// <summary>The serialized fields of a type, base class fields first.</summary>
        private static FieldInfo[] Fields(Type type)
        {
            if (!_fields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    list.InsertRange(0, t.GetFields(Flags).Where(IsSerialized));
                }
                _fields[type] = fields = list.ToArray();
            }
            return fields;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            bool marked = f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField));
            return marked && !f.IsInitOnly && IsSerializable(f.FieldType, true);
        }

        private static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            Type element = ElementType(t);
            if (element != null)
            {
                return allowCollection && IsSerializable(element, false);
            }
            bool system = t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
            return t.IsSerializable && !system && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t);
        }

        /// <summary>Element type of an array or List&lt;T&gt;, else null.</summary>
        private static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetElementType();
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        /// <summary>A plain object through its parameterless constructor when it has one, else without constructor.</summary>
        private static object Create(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            object obj = RuntimeHelpers.GetUninitializedObject(type);
            (obj as Object)?.AssignId();
            return obj;
        }
        #endregion

        #region Writing
        private static JObject WriteFields(object obj)
        {
            JObject o = new JObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                o[f.Name] = Write(f.GetValue(obj), f.FieldType);
            }
            return o;
        }

        private static JToken Write(object value, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object uo = value as Object;
                return new JObject { ["instanceID"] = Object.IsAlive(uo) ? uo.GetInstanceID() : 0 };
            }
            if (type == typeof(string))
            {
                return new JValue((string)value ?? "");
            }
            if (type.IsEnum)
            {
                return new JValue(Convert.ToInt64(value));
            }
            if (type.IsPrimitive)
            {
                return new JValue(value);
            }
            Type element = ElementType(type);
            if (element != null)
            {
                JArray a = new JArray();
                foreach (object item in (IEnumerable)value ?? Array.Empty<object>())
                {
                    a.Add(Write(item, element));
                }
                return a;
            }
            return WriteFields(value ?? Create(type));
        }
        #endregion

        #region Reading
        private static void Populate(object obj, JObject json)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (json.TryGetValue(f.Name, out JToken token))
                {
                    f.SetValue(obj, Read(token, f.FieldType, f.GetValue(obj)));
                }
            }
        }

        private static object Read(JToken token, Type type, object existing)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return ReadReference(token, type);
            }
            if (type == typeof(string))
            {
                return token.Type == JTokenType.Null ? null : token.Value<string>();
            }
            if (type.IsEnum)
            {
                return token.Type == JTokenType.String ? Enum.Parse(type, token.Value<string>()) : Enum.ToObject(type, token.Value<long>());
            }
            if (type.IsPrimitive)
            {
                return token.ToObject(type);
            }
            Type element = ElementType(type);
            if (element != null)
            {
                List<object> items = token is JArray a ? a.Select(t => Read(t, element, null)).ToList() : new List<object>();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(type);
                items.ForEach(i => list.Add(i));
                return list;
            }
            if (!(token is JObject jo))
            {
                return existing;
            }
            object obj = existing ?? Create(type);
            Populate(obj, jo);
            return obj;
        }

        /// <summary>{"instanceID": n} of a live object, or a Resources path string (asset files).</summary>
        private static Object ReadReference(JToken token, Type type)
        {
            // Unity's JsonUtility has no such lookup: a string given where an object reference is
            // expected loads nothing from Resources there.
            if (token.Type == JTokenType.String)
            {
                return Resources.Load(token.Value<string>(), type);
            }
            int id = token is JObject o ? o.Value<int?>("instanceID") ?? 0 : 0;
            return id != 0 && Object.Registry.TryGetValue(id, out WeakReference<Object> w) && w.TryGetTarget(out Object found)
                && Object.IsAlive(found) && type.IsInstanceOfType(found) ? found : null;
        }
        #endregion
    }
}
