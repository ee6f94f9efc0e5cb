// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and UnityEvents holding runtime listeners and the persistent calls an asset stores.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Common part: an ordered list of listeners (a delegate type per event arity).</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        internal List<Delegate> _listeners = new List<Delegate>();

        protected void Add(Delegate call) => Listeners.Add(call);

        public void RemoveAllListeners() => Listeners.Clear();

        /// <summary>Snapshot of the listeners, so a listener may add or remove listeners while being invoked.</summary>
        protected Delegate[] Calls => Listeners.ToArray();

        // Lazily created: events built by JsonUtility or Instantiate skip the field initializer.
        private List<Delegate> Listeners => _listeners ??= new List<Delegate>();

        /// <summary>Copy with the same listeners (used by Instantiate).</summary>
        internal UnityEventBase CloneListeners()
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy._listeners = new List<Delegate>(Listeners);
            return copy;
        }
    }

    /// <summary>A call stored in an asset: a method with no argument, found by name on the target.</summary>
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] private Object m_Target;
        [SerializeField] private string m_TargetAssemblyTypeName;
        [SerializeField] private string m_MethodName;

        /// <summary>A GameObject target (a prefab asset) stands for its component of the named type.</summary>
        internal void Invoke()
        {
            Type type = Type.GetType(m_TargetAssemblyTypeName ?? "");
            Object target = m_Target is GameObject go && type != null ? go.GetComponent(type) : m_Target;
            MethodInfo method = target == null ? null : target.GetType().GetMethod(m_MethodName, Type.EmptyTypes);
            method?.Invoke(target, null);
        }
    }

    [Serializable]
    internal class PersistentCallGroup
    {
        [SerializeField] internal List<PersistentCall> m_Calls = new List<PersistentCall>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [SerializeField] private PersistentCallGroup m_PersistentCalls;

        public void AddListener(UnityAction call) => Add(call);

        /// <summary>The persistent calls first, then the runtime listeners.</summary>
        public void Invoke()
        {
            m_PersistentCalls?.m_Calls?.ForEach(c => c.Invoke());
            foreach (Delegate d in Calls)
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls)
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in Calls)
            {
                ((UnityAction<T0, T1>)d)(arg0, arg1);
            }
        }
    }
}
