// Stand-in for the Unity engine (UnityEngine.Object): instance ids, destroyed-is-null, Destroy, Instantiate (hierarchy clone) and Find*.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private int _instanceId;
        private string _name;

        /// <summary>Set once the object is destroyed: it then compares equal to null.</summary>
        internal bool _destroyed;

        public Object()
        {
            AssignId();
        }

        /// <summary>Gives an object built without its constructor (assets read from JSON) its instance id.</summary>
        internal void AssignId()
        {
            _instanceId = ++_nextId;
            Registry[_instanceId] = new WeakReference<Object>(this);
        }

        /// <summary>Live objects by instance id (read back by JsonUtility's {"instanceID": n}).</summary>
        internal static readonly Dictionary<int, WeakReference<Object>> Registry = new Dictionary<int, WeakReference<Object>>();

        #region Identity
        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public int GetInstanceID() => _instanceId;

        public override string ToString() => $"{name} ({GetType().FullName})";

        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && !IsAlive(this));
        public override int GetHashCode() => _instanceId;

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o._destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = IsAlive(a), aliveB = IsAlive(b);
            if (!aliveA || !aliveB)
            {
                return aliveA == aliveB;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object exists) => IsAlive(exists);
        #endregion

        #region Destroy
        /// <summary>Destroys the object at the end of the frame, or once t scaled seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsAlive(obj))
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        /// <summary>Destroys at once with OnDisable/OnDestroy; overridden by GameObject and Component.</summary>
        internal virtual void DestroyNow()
        {
            _destroyed = true;
        }

        /// <summary>Keeps the object's root GameObject over scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject._dontDestroyOnLoad = true;
            }
        }
        #endregion

        #region Instantiate
        /// <summary>Clones a GameObject hierarchy (or an asset); a component original returns the clone's component.</summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, true, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, true, position, rotation);
        }
        #endregion

        #region Find
        /// <summary>Live components (or GameObjects) of type T on objects active in hierarchy, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T), false).Cast<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => (T)FindAll(typeof(T), false).FirstOrDefault();

        /// <summary>Scene objects of the type (inactive ones too when includeInactive); never assets.</summary>
        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject go in GameObject.All.ToArray())
            {
                if (go._destroyed || go.IsAsset || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }
        #endregion
    }
}
