// Stand-in for Unity's UI event system (UnityEngine.EventSystems: UIBehaviour, BaseInputModule, EventSystem): keeps the selection, sends select/deselect and input events to handlers, runs its input module each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of every UI component: Unity's messages as overridable methods.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        #region Unity messages

        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        #endregion

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    /// <summary>Turns input into events for the event system on the same object.</summary>
    public abstract class BaseInputModule : UIBehaviour
    {
        /// <summary>Called by the event system once per frame while the module is enabled.</summary>
        public abstract void Process();
    }

    /// <summary>
    /// Holds the selected object. The most recently enabled event system is <see cref="current"/>;
    /// only it runs its input module.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        [SerializeField] private GameObject _firstSelected;
        [SerializeField] private bool _sendNavigationEvents = true;
        private GameObject _currentSelected;
        private bool _selecting;

        #region Properties

        public static EventSystem current
        {
            get { return _systems.Count > 0 ? _systems[_systems.Count - 1] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return _currentSelected; }
        }

        /// <summary>Selected when the event system starts with nothing selected.</summary>
        public GameObject firstSelectedGameObject
        {
            get { return _firstSelected; }
            set { _firstSelected = value; }
        }

        /// <summary>When false the input module sends no move, submit or cancel events.</summary>
        public bool sendNavigationEvents
        {
            get { return _sendNavigationEvents; }
            set { _sendNavigationEvents = value; }
        }

        #endregion

        #region Selection

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        /// <summary>
        /// Sends OnDeselect to the old object's handlers, then OnSelect to the new one's. A call made
        /// from inside those handlers is refused, as in Unity.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (_selecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }

            if (selected == _currentSelected)
            {
                return;
            }

            _selecting = true;
            try
            {
                Execute<IDeselectHandler>(_currentSelected, h => h.OnDeselect(pointer));
                _currentSelected = selected;
                Execute<ISelectHandler>(selected, h => h.OnSelect(pointer));
            }
            finally
            {
                _selecting = false;
            }
        }

        /// <summary>
        /// Calls <paramref name="call"/> on every active and enabled component of <paramref name="target"/>
        /// that implements <typeparamref name="T"/>.
        /// </summary>
        internal static void Execute<T>(GameObject target, Action<T> call) where T : class
        {
            if (target == null)
            {
                return;
            }

            foreach (var behaviour in target.GetComponents<MonoBehaviour>())
            {
                if (behaviour is T handler && behaviour.isActiveAndEnabled)
                {
                    call(handler);
                }
            }
        }

        #endregion

        #region Unity messages

        protected override void OnEnable()
        {
            base.OnEnable();
            _systems.Add(this);
        }

        protected override void OnDisable()
        {
            _systems.Remove(this);
            base.OnDisable();
        }

        /// <summary>Selects the first-selected object only when nothing is selected yet, as the input module does when it activates.</summary>
        protected override void Start()
        {
            base.Start();
            if (_firstSelected != null && _currentSelected == null)
            {
                SetSelectedGameObject(_firstSelected);
            }
        }

        protected virtual void Update()
        {
            if (current != this)
            {
                return;
            }

            foreach (var module in GetComponents<BaseInputModule>())
            {
                if (module.IsActive())
                {
                    module.Process();
                    return;
                }
            }
        }

        #endregion
    }
}
