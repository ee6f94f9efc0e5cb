// Stand-in for the Unity engine (UnityEngine.GameObject): components, active state with Awake/OnEnable/OnDisable, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        /// <summary>Every live GameObject (scene objects and asset-store objects), in creation order.</summary>
        internal static readonly List<GameObject> All = new List<GameObject>();

        internal readonly List<Component> Components = new List<Component>();
        private Transform _transform;
        private bool _activeSelf = true;
        internal bool _dontDestroyOnLoad;

        /// <summary>Set on the root of an object handed to Resources.AddAsset: it leaves the scene.</summary>
        internal bool _isAsset;

        #region Construction
        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
            All.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        /// <summary>Builds an object without waking anything (Instantiate fills it, then wakes it).</summary>
        internal GameObject(Transform transform, string name)
        {
            this.name = name;
            _transform = transform;
            Attach(transform);
            All.Add(this);
        }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            Components.Add(c);
            EngineLoop.Register(c);
        }
        #endregion

        #region State
        public Transform transform => _transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept as the layer in this stub, unlike Unity, which accepts only layers 0 to
        /// 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken as a tag, and CompareTag just compares strings in this stub, unlike
        /// Unity, which rejects a tag not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) => this.tag == tag;
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = _transform.parent;
                return _activeSelf && !_destroyed && (parent == null ? !_isAsset : parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>True for objects in the asset store (prefabs): out of the scene.</summary>
        internal bool IsAsset => _transform.root.gameObject._isAsset;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            List<GameObject> active = ActiveParts();
            _activeSelf = value;
            ActiveChanged(active);
        }

        /// <summary>Sets activeSelf with no messages (the asset store).</summary>
        internal void SetActiveRaw(bool value) => _activeSelf = value;

        /// <summary>The parts of this hierarchy active in hierarchy (taken before a change).</summary>
        internal List<GameObject> ActiveParts() => SelfAndDescendants().Where(g => g.activeInHierarchy).ToList();

        /// <summary>After a change: OnDisable (and coroutines stopped) on the parts no longer active, or Awake/OnEnable on all.</summary>
        internal void ActiveChanged(List<GameObject> wereActive)
        {
            if (wereActive.Count > 0 && !activeInHierarchy)
            {
                foreach (GameObject go in wereActive)
                {
                    go.Deactivated();
                }
            }
            else if (wereActive.Count == 0 && activeInHierarchy)
            {
                Wake();
            }
        }

        /// <summary>Awake then OnEnable, per component, down the hierarchy, for every part now active.</summary>
        internal void Wake()
        {
            foreach (GameObject go in SelfAndDescendants().ToList())
            {
                foreach (Component c in go.Components.ToArray())
                {
                    if (!go.activeInHierarchy)
                    {
                        break;
                    }
                    c.WakeUp();
                }
            }
        }

        private void Deactivated()
        {
            foreach (Component c in Components.ToArray())
            {
                c.Disable();
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                }
            }
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in _transform.Children.ToArray())
            {
                foreach (GameObject go in child.gameObject.SelfAndDescendants())
                {
                    yield return go;
                }
            }
        }
        #endregion

        #region Components
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the [RequireComponent] types first (a type requiring itself is added once); a Transform subtype replaces the Transform.</summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && !t.IsAbstract && t != componentType && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            if (c is Transform t2)
            {
                ReplaceTransform(t2);
                return c;
            }
            Attach(c);
            if (activeInHierarchy)
            {
                c.WakeUp();
            }
            return c;
        }

        /// <summary>Swaps in a Transform subtype (RectTransform), keeping parent, children, sibling order and pose.</summary>
        internal void ReplaceTransform(Transform replacement)
        {
            Transform old = _transform;
            replacement.CopyPoseFrom(old);
            replacement._gameObject = this;
            Components[Components.IndexOf(old)] = replacement;
            EngineLoop.Register(replacement);
            _transform = replacement;
            old._destroyed = true;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => Components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => Components.Where(c => !c._destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Branch(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Every ancestor is searched in this stub, active or not, unlike Unity, where this
            // overload skips components on inactive objects.
            for (Transform t = _transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        /// <summary>This object and its descendants, skipping inactive ones unless includeInactive (a prefab counts as active).</summary>
        private IEnumerable<GameObject> Branch(bool includeInactive)
        {
            bool active = IsAsset ? _activeSelf : activeInHierarchy;
            return SelfAndDescendants().Where(go => includeInactive || (active && go.ActiveBelow(this)));
        }

        /// <summary>Whether this object and its parents up to (and with) top are activeSelf.</summary>
        private bool ActiveBelow(GameObject top)
        {
            for (Transform t = _transform; ; t = t.parent)
            {
                if (!t.gameObject._activeSelf)
                {
                    return false;
                }
                if (t.gameObject == top)
                {
                    return true;
                }
            }
        }
        #endregion

        #region Messages
        /// <summary>Calls the named method (0 or 1 parameter, any access) on every MonoBehaviour of an active object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in Components.ToArray())
                {
                    if (c is MonoBehaviour && !c._destroyed)
                    {
                        MethodInfo m = Messages.Find(c.GetType(), methodName, true);
                        if (m != null)
                        {
                            received = true;
                            Messages.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                        }
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }
        #endregion

        #region Destroy
        internal override void DestroyNow()
        {
            if (_destroyed)
            {
                return;
            }
            List<GameObject> parts = SelfAndDescendants().ToList();
            foreach (GameObject go in ActiveParts())
            {
                go.Deactivated();
            }
            foreach (GameObject go in parts)
            {
                foreach (Component c in go.Components.ToArray())
                {
                    c.Destroyed();
                }
            }
            _transform.SetParentRaw(null);
            foreach (GameObject go in parts)
            {
                go._destroyed = true;
                All.Remove(go);
            }
        }
        #endregion
    }
}
