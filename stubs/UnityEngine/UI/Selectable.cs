// Stand-in for Unity's UI (UnityEngine.UI.Selectable, Navigation): interactable flag, selection states and navigation to neighbours.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>How a selectable finds its neighbours.</summary>
    [Serializable]
    public struct Navigation
    {
        [Flags]
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            /// <summary>Both axes, by position.</summary>
            Automatic = 3,
            /// <summary>The selectOn* fields.</summary>
            Explicit = 4
        }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }

    /// <summary>
    /// Base of the UI controls. Selected (through the event system) or pointed at is
    /// <see cref="SelectionState.Highlighted"/>; <see cref="DoStateTransition"/> runs on each change.
    /// </summary>
    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition
        {
            None,
            ColorTint
        }

        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            Disabled
        }

        /// <summary>Enabled selectables, the candidates of automatic navigation.</summary>
        private static readonly List<Selectable> _enabled = new List<Selectable>();

        [SerializeField] private Navigation _navigation = new Navigation { mode = Navigation.Mode.Automatic };
        [SerializeField] private Transition _transition = Transition.ColorTint;
        [SerializeField] private bool _interactable = true;
        private bool _hasSelection;
        private bool _isPointerInside;
        private bool _isPointerDown;

        #region Properties

        public Navigation navigation
        {
            get { return _navigation; }
            set { _navigation = value; }
        }

        /// <summary>Kept only; nothing is drawn.</summary>
        public Transition transition
        {
            get { return _transition; }
            set { _transition = value; }
        }

        /// <summary>Turning it off deselects the control if it is the selected one.</summary>
        public bool interactable
        {
            get { return _interactable; }
            set
            {
                if (_interactable == value)
                {
                    return;
                }

                _interactable = value;
                var system = EventSystem.current;
                if (!value && system != null && system.currentSelectedGameObject == gameObject)
                {
                    system.SetSelectedGameObject(null);
                }

                DoStateTransition(currentSelectionState, false);
            }
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable())
                {
                    return SelectionState.Disabled;
                }

                if (_isPointerDown)
                {
                    return SelectionState.Pressed;
                }

                // Selection gives Highlighted here, while Unity returns Selected for the selected
                // control and Highlighted only for a pointer over it.
                return _hasSelection || _isPointerInside ? SelectionState.Highlighted : SelectionState.Normal;
            }
        }

        public bool IsInteractable()
        {
            // Only the control's own flag counts here; Unity also returns false when an enclosing
            // CanvasGroup disallows interaction.
            return _interactable;
        }

        protected bool IsPressed()
        {
            // True while pressed even after the pointer leaves; Unity's IsPressed also requires
            // the pointer to be inside.
            return IsActive() && _isPointerDown;
        }

        #endregion

        #region Unity messages

        protected override void OnEnable()
        {
            base.OnEnable();
            _enabled.Add(this);
            var system = EventSystem.current;
            _hasSelection = system != null && system.currentSelectedGameObject == gameObject;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            _enabled.Remove(this);
            _hasSelection = false;
            _isPointerInside = false;
            _isPointerDown = false;
            DoStateTransition(currentSelectionState, true);
            base.OnDisable();
        }

        #endregion

        #region States

        /// <summary>Shows a state; the stand-in draws nothing. Subclasses add their own visuals.</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
        }

        private void EvaluateAndTransitionToSelectionState()
        {
            if (IsActive())
            {
                DoStateTransition(currentSelectionState, false);
            }
        }

        public virtual void Select()
        {
            var system = EventSystem.current;
            if (system != null)
            {
                // A call from inside a select or deselect handler reaches the event system here,
                // which logs an error; Unity's Select returns quietly while the event system is
                // already selecting.
                system.SetSelectedGameObject(gameObject);
            }
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            _hasSelection = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            _hasSelection = false;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            _isPointerInside = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            _isPointerInside = false;
            EvaluateAndTransitionToSelectionState();
        }

        /// <summary>A left press selects the control and shows it pressed until released.</summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            if (IsInteractable() && _navigation.mode != Navigation.Mode.None)
            {
                // Select sends fresh event data here, while Unity passes the pointer event on to
                // SetSelectedGameObject.
                Select();
            }

            _isPointerDown = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            _isPointerDown = false;
            EvaluateAndTransitionToSelectionState();
        }

        #endregion

        #region Navigation

        /// <summary>Selects the neighbour in the event's direction, if there is an active one.</summary>
        public virtual void OnMove(AxisEventData eventData)
        {
            switch (eventData.moveDir)
            {
                case MoveDirection.Left:
                    Navigate(FindSelectableOnLeft());
                    break;
                case MoveDirection.Right:
                    Navigate(FindSelectableOnRight());
                    break;
                case MoveDirection.Up:
                    Navigate(FindSelectableOnUp());
                    break;
                case MoveDirection.Down:
                    Navigate(FindSelectableOnDown());
                    break;
            }
        }

        private static void Navigate(Selectable target)
        {
            if (target != null && target.IsActive())
            {
                target.Select();
            }
        }

        public virtual Selectable FindSelectableOnLeft()
        {
            // In all four finders the direction is fixed in world space here; Unity rotates it by
            // the control's transform.rotation.
            return FindOnAxis(_navigation.selectOnLeft, Navigation.Mode.Horizontal, Vector3.left);
        }

        public virtual Selectable FindSelectableOnRight()
        {
            return FindOnAxis(_navigation.selectOnRight, Navigation.Mode.Horizontal, Vector3.right);
        }

        public virtual Selectable FindSelectableOnUp()
        {
            return FindOnAxis(_navigation.selectOnUp, Navigation.Mode.Vertical, Vector3.up);
        }

        public virtual Selectable FindSelectableOnDown()
        {
            return FindOnAxis(_navigation.selectOnDown, Navigation.Mode.Vertical, Vector3.down);
        }

        /// <summary>The explicit neighbour in Explicit mode, else the nearest one by position when the mode covers the axis.</summary>
        private Selectable FindOnAxis(Selectable explicitTarget, Navigation.Mode axis, Vector3 direction)
        {
            if (_navigation.mode == Navigation.Mode.Explicit)
            {
                return explicitTarget;
            }

            return (_navigation.mode & axis) != 0 ? FindSelectable(direction) : null;
        }

        /// <summary>
        /// The enabled, interactable, navigable selectable lying towards <paramref name="direction"/>
        /// from this one's position, favouring near and well-aligned ones (score: distance along the
        /// direction over squared distance).
        /// </summary>
        private Selectable FindSelectable(Vector3 direction)
        {
            // Distances run between transform positions here, while Unity measures from this
            // control's rect edge facing the direction to the other controls' rect centres.
            var origin = transform.position;
            Selectable best = null;
            var bestScore = 0f;
            foreach (var other in _enabled)
            {
                if (other == this || !other.IsInteractable() || other._navigation.mode == Navigation.Mode.None)
                {
                    continue;
                }

                var offset = other.transform.position - origin;
                var along = Vector3.Dot(direction, offset);
                if (along <= 0f)
                {
                    continue;
                }

                var score = along / offset.sqrMagnitude;
                if (score > bestScore)
                {
                    bestScore = score;
                    best = other;
                }
            }

            return best;
        }

        #endregion
    }
}
