// Stand-in for the Unity engine (message dispatch): finds Unity messages by reflection, cached per type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        internal const string Awake = "Awake";
        internal const string OnEnable = "OnEnable";
        internal const string OnDisable = "OnDisable";
        internal const string Start = "Start";
        internal const string Update = "Update";
        internal const string FixedUpdate = "FixedUpdate";
        internal const string LateUpdate = "LateUpdate";
        internal const string OnDestroy = "OnDestroy";

        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, bool), MethodInfo> _cache = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>The most derived method of that name (no parameter, or one when oneParameter), any access.</summary>
        internal static MethodInfo Find(Type type, string name, bool oneParameter)
        {
            if (_cache.TryGetValue((type, name, oneParameter), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (n == 0 || (oneParameter && n == 1)))
                    {
                        found = m;
                        if (n == 0)
                        {
                            break;
                        }
                    }
                }
            }
            _cache[(type, name, oneParameter)] = found;
            return found;
        }

        /// <summary>Sends a parameterless message if the component's type has it; returns what it returned.</summary>
        internal static object Send(Component target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, false);
            return m == null ? null : Call(target, m, null);
        }

        /// <summary>Calls a message; an exception is logged and the loop goes on, as in Unity.</summary>
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
