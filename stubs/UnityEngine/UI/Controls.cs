// Stand-in for Unity's UI controls (UnityEngine.UI: Button, Toggle, ToggleGroup, Slider): click/submit, on/off with groups, clamped value, each raising its event.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Invokes onClick on a left click or a submit while active and interactable.</summary>
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }

        private void Press()
        {
            if (IsActive() && IsInteractable())
            {
                _onClick.Invoke();
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Press();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }

    /// <summary>
    /// On/off switch raising onValueChanged on each change. In a <see cref="ToggleGroup"/>, turning one on
    /// turns the others off, and the one that is on cannot be turned off unless the group allows it.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleGroup _group;
        [SerializeField] private ToggleEvent _onValueChanged = new ToggleEvent();

        #region Properties

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (!value && _isOn && _group != null && !_group.allowSwitchOff && IsActive())
                {
                    return;
                }

                Set(value);
            }
        }

        public ToggleEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        #endregion

        #region Behaviour

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_group != null)
            {
                _group.Register(this);
            }
        }

        protected override void OnDisable()
        {
            if (_group != null)
            {
                _group.Unregister(this);
            }

            base.OnDisable();
        }

        /// <summary>Changes the value, turns the group's others off when on, and raises onValueChanged.</summary>
        internal void Set(bool value)
        {
            if (_isOn == value)
            {
                return;
            }

            _isOn = value;
            if (value && _group != null)
            {
                _group.NotifyToggleOn(this);
            }

            _onValueChanged.Invoke(value);
        }

        private void InternalToggle()
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                InternalToggle();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }

        #endregion
    }

    /// <summary>Keeps at most one of its enabled toggles on.</summary>
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool _allowSwitchOff;
        private readonly List<Toggle> _toggles = new List<Toggle>();

        /// <summary>Whether the toggle that is on may be turned off, leaving none on.</summary>
        public bool allowSwitchOff
        {
            get { return _allowSwitchOff; }
            set { _allowSwitchOff = value; }
        }

        internal void Register(Toggle toggle)
        {
            if (!_toggles.Contains(toggle))
            {
                _toggles.Add(toggle);
            }
        }

        internal void Unregister(Toggle toggle)
        {
            _toggles.Remove(toggle);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in _toggles.ToArray())
            {
                if (other != toggle)
                {
                    other.Set(false);
                }
            }
        }
    }

    /// <summary>
    /// Value clamped to minValue..maxValue (rounded when wholeNumbers), raising onValueChanged on change.
    /// Left/right moves step it by a tenth of the range (1 with whole numbers); up/down navigate.
    /// </summary>
    public class Slider : Selectable, IDragHandler
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private bool _wholeNumbers;
        [SerializeField] private float _value;
        [SerializeField] private SliderEvent _onValueChanged = new SliderEvent();

        #region Properties

        public float value
        {
            get { return _value; }
            set { Set(value); }
        }

        #endregion

        #region Behaviour

        private void Set(float input)
        {
            var clamped = Mathf.Clamp(input, _minValue, _maxValue);
            if (_wholeNumbers)
            {
                clamped = (float)Math.Round(clamped);
            }

            if (clamped == _value)
            {
                return;
            }

            _value = clamped;
            _onValueChanged.Invoke(clamped);
        }

        /// <summary>There are no pointer positions in the stand-in, so a drag leaves the value.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public override void OnMove(AxisEventData eventData)
        {
            var horizontal = eventData.moveDir == MoveDirection.Left || eventData.moveDir == MoveDirection.Right;
            if (!horizontal || !IsActive() || !IsInteractable())
            {
                base.OnMove(eventData);
                return;
            }

            var step = _wholeNumbers ? 1f : (_maxValue - _minValue) * 0.1f;
            Set(eventData.moveDir == MoveDirection.Left ? _value - step : _value + step);
        }

        #endregion
    }
}
