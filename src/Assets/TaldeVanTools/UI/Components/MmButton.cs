/*
 * A Button variant that drops keyboard or controller submits while a global input-block flag is
 * set, and ignores every mouse button except the left. It also calls a navigation hook when the
 * pointer enters or the button is selected. The sound hooks are empty virtual methods for
 * subclasses to fill. After the checks, everything else is left to Unity's Button.
 */
using Assets.TaldeVanTools.UI.Components.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.TaldeVanTools.UI.Components
{
    
    [AddComponentMenu("TaldeVanUI/TaldeVan Button", 1)]
    public class MmButton : Button
    {
        protected MmButton()
        { }

        /// <summary>
        /// Reads the protected selection state from Selectable. It is true only in the Highlighted
        /// state, and false while Pressed, Selected or Disabled.
        /// </summary>
        public bool IsHighlighted()
        {
            return currentSelectionState == SelectionState.Highlighted;
        }

        public override void OnSubmit(BaseEventData eventData)
        {
            // Submit is also dropped while GameManager.Instance.AllPlayersInputBlock is set;
            // pointer clicks below do not check that flag.
            if (!IsActive() || !IsInteractable() || GameManager.Instance.AllPlayersInputBlock)
                return;

            base.OnSubmit(eventData);
        }

        public override void OnPointerClick(PointerEventData pointerEventData)
        {
            // Right and middle clicks return before any state check.
            if (pointerEventData.button != PointerEventData.InputButton.Left)
                return;

            if (!IsActive() || !IsInteractable())
                return;

            base.OnPointerClick(pointerEventData);
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            PlayNavigateSound();
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            PlayNavigateSound();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
        }
  
        protected virtual void PlayNavigateSound()
        {
        }

        protected virtual void PlaySubmitSound()
        {
        }
    }
}
