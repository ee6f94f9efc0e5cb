// Stand-in for the Unity engine (Object.Instantiate): clones a GameObject hierarchy with its components' field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Copies every instance field of the components (any access, up to Component). References to parts of the
    /// cloned hierarchy are remapped to the clone's parts; arrays and lists are new, with remapped elements;
    /// [Serializable] plain objects are copied deeply; UnityEvents get copies of their listeners (a listener on a
    /// cloned part is bound to its clone); delegates are not copied (Unity does not serialize them).
    /// </summary>
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, Type), FieldInfo[]> _fields = new Dictionary<(Type, Type), FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return CloneAsset(original);
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component c)
                {
                    CopyFields(c, pair.Value, c is Transform ? typeof(Transform) : typeof(Component), map);
                }
            }
            Transform src = source.transform, dst = root.transform;
            dst.SetParentRaw(parent);
            if (position.HasValue)
            {
                dst.position = position.Value;
                dst.rotation = rotation.Value;
            }
            else if (worldSpace)
            {
                dst.position = src.position;
                dst.rotation = src.rotation;
            }
            if (root.activeInHierarchy)
            {
                root.Wake();
            }
            return (Object)map[original];
        }

        /// <summary>New GameObjects and components of the same types, registered in the map, nothing woken.</summary>
        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            Transform t = (Transform)Activator.CreateInstance(source.transform.GetType(), true);
            GameObject go = new GameObject(t, source.name) { layer = source.layer, tag = source.tag };
            go.SetActiveRaw(source.activeSelf);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = t;
            foreach (Component c in source.Components.Where(c => !(c is Transform) && !c._destroyed))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.Children)
            {
                CloneTree(child.gameObject, map).transform.SetParentRaw(t);
            }
            return go;
        }

        /// <summary>A ScriptableObject or other asset: a field-for-field copy.</summary>
        private static Object CloneAsset(Object original)
        {
            Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            copy.AssignId();
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy };
            CopyFields(original, copy, typeof(Object), map);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        #region Fields
        private static FieldInfo[] Fields(Type type, Type stop)
        {
            if (!_fields.TryGetValue((type, stop), out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(Flags));
                }
                _fields[(type, stop)] = fields = list.ToArray();
            }
            return fields;
        }

        private static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
        {
            // Every instance field is copied here, including private fields without
            // [SerializeField] and [NonSerialized] ones, whereas Unity's Instantiate copies only
            // serialized fields and leaves the rest as the constructor sets them.
            foreach (FieldInfo f in Fields(from.GetType(), stop))
            {
                if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
            }
        }

        private static object Map(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            // A plain object reached twice stays one shared object in the clone here; Unity
            // serializes plain [Serializable] classes inline, so shared references become separate
            // copies there.
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            switch (value)
            {
                case Object _:
                case Delegate _:
                    return value;
                case Array array:
                    Array newArray = (Array)array.Clone();
                    map[value] = newArray;
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(Map(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList newList = (IList)Activator.CreateInstance(value.GetType(), list.Count);
                    map[value] = newList;
                    foreach (object item in list)
                    {
                        newList.Add(Map(item, map));
                    }
                    return newList;
                case UnityEventBase ev:
                    UnityEventBase newEvent = ev.CloneListeners();
                    map[value] = newEvent;
                    for (int i = 0; i < newEvent._listeners.Count; i++)
                    {
                        Delegate d = newEvent._listeners[i];
                        if (d.Target != null && map.TryGetValue(d.Target, out object target))
                        {
                            newEvent._listeners[i] = Delegate.CreateDelegate(d.GetType(), target, d.Method);
                        }
                    }
                    return newEvent;
            }
            Type type = value.GetType();
            // Objects of non-serializable types or of System namespaces, such as a Dictionary, end
            // up shared by reference with the original; Unity does not serialize them, so its
            // clone keeps the value its own constructor made.
            if (!type.IsSerializable || type.Namespace?.StartsWith("System") == true)
            {
                return value;
            }
            object copy = type.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(type);
            map[value] = copy;
            CopyFields(value, copy, typeof(object), map);
            return copy;
        }
        #endregion
    }
}
