/*
 * Toggle whose optional ToggleContent image is shown or hidden to match isOn each time the
 * selection state transitions. Submit and click do nothing while the toggle is inactive or not
 * interactable, and clicks with any button but the left one are dropped. Hovering and selecting
 * call PlayNavigateSound, an empty virtual hook for subclasses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.TaldeVanTools.UI.Components
{
    [AddComponentMenu("TaldeVanUI/TaldeVan Toggle", 3)]
    public class MmToggle : Toggle
    {
        public Image ToggleContent;

        public bool IsHighlighted()
        {
            // True only in the Highlighted state; any other selection state gives false.
            return currentSelectionState == SelectionState.Highlighted;
        }

        public override void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }

            base.OnSubmit(eventData);
        }

        public override void OnPointerClick(PointerEventData pointerEventData)
        {
            // Right and middle clicks return before the base handler, so they never flip isOn.
            if (pointerEventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (!IsActive() || !IsInteractable())
            {
                return;
            }

            base.OnPointerClick(pointerEventData);
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            PlayNavigateSound();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            PlayNavigateSound();
        }

        protected virtual void PlayNavigateSound()
        {
        }

        protected virtual void PlaySubmitSound()
        {
        }

        /// <summary>
        /// Turns the toggle content on or off, based on the state of the toggle button ("isOn")
        /// </summary>
        public void ToggleContentOnOff()
        {
            if (ToggleContent != null)
            {
                ToggleContent.gameObject.SetActive(isOn);
            }
        }

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            // Runs after the base visual transition, so the content image is re-synced on every
            // state change such as hover, press or deselect.
            base.DoStateTransition(state, instant);

            ToggleContentOnOff();
        }
    }
}
