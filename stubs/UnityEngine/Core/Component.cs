// Stand-in for the Unity engine (UnityEngine.Component/Behaviour/MonoBehaviour): lifecycle state, messages, coroutines and Invoke.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        // Lifecycle state (not copied by Instantiate: declared here).
        internal bool _awoken;
        internal bool _enabledState;
        internal bool _started;

        #region Access
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public override string name
        {
            get => _gameObject.name;
            set => _gameObject.name = value;
        }

        public bool CompareTag(string tag) => _gameObject.CompareTag(tag);

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
        #endregion

        #region Lifecycle
        /// <summary>Whether Update-style messages and Start apply (Behaviours: when enabled).</summary>
        internal virtual bool IsEnabled => true;

        /// <summary>Awake once, then OnEnable if enabled; the object is active in hierarchy.</summary>
        internal void WakeUp()
        {
            if (_destroyed)
            {
                return;
            }
            if (!_awoken)
            {
                _awoken = true;
                Messages.Send(this, Messages.Awake);
            }
            if (IsEnabled && !_enabledState && !_destroyed && _gameObject.activeInHierarchy)
            {
                _enabledState = true;
                Messages.Send(this, Messages.OnEnable);
            }
        }

        internal void Disable()
        {
            if (_enabledState)
            {
                _enabledState = false;
                Messages.Send(this, Messages.OnDisable);
            }
        }

        /// <summary>OnDisable if enabled, OnDestroy if awoken, then the component is gone.</summary>
        internal void Destroyed()
        {
            if (_destroyed)
            {
                return;
            }
            Disable();
            if (this is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Coroutines.CancelInvokes(mb);
            }
            if (_awoken)
            {
                Messages.Send(this, Messages.OnDestroy);
            }
            _destroyed = true;
        }

        internal override void DestroyNow()
        {
            if (this is Transform)
            {
                // Unity's message goes on to say that Destroy should be called on the game object
                // instead; this stub logs only the first sentence.
                Debug.LogError("Can't destroy Transform component of '" + name + "'.");
                return;
            }
            Destroyed();
            _gameObject.Components.Remove(this);
        }
        #endregion
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>Enabling/disabling an awake behaviour on an active object calls OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (!_awoken || _destroyed || !gameObject.activeInHierarchy)
                {
                    return;
                }
                if (value)
                {
                    WakeUp();
                }
                else
                {
                    Disable();
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && !_destroyed && gameObject.activeInHierarchy;

        internal override bool IsEnabled => _enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        #region Coroutines
        /// <summary>Runs the routine to its first yield at once; null (with an error) on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        /// <summary>
        /// Unity also has string-name overloads of StartCoroutine and StopCoroutine, which this
        /// stub does not have.
        /// </summary>
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine);
        public void StopAllCoroutines() => Coroutines.StopAll(this);
        #endregion

        #region Invoke
        /// <summary>Calls the named method (any access) after time scaled seconds.</summary>
        public void Invoke(string methodName, float time) => Coroutines.AddInvoke(this, methodName, time);
        #endregion
    }
}
