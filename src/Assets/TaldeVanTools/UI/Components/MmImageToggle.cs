/*
 * The Toggle counterpart of MmButton. It has the same submit block on
 * GameManager.Instance.AllPlayersInputBlock, the same left-click-only pointer handling and the
 * same navigation sound hook. It adds highlight and disabled overlays, which are refreshed on each
 * selection-state change. There is no pressed overlay.
 */
using Assets.TaldeVanTools.UI.Components.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.TaldeVanTools.UI.Components
{
    [AddComponentMenu("TaldeVanUI/TaldeVan Image Toggle", 3)]
    public class MmImageToggle : Toggle
    {
        public Image HighlightImage;
        public Image DisabledImage;

        public bool IsHighlighted()
        {
            return currentSelectionState == SelectionState.Highlighted;
        }

        public override void OnSubmit(BaseEventData eventData)
        {
            // A blocked submit leaves isOn unchanged, since Toggle flips its value only in
            // base.OnSubmit.
            if (!IsActive() || !IsInteractable() || GameManager.Instance.AllPlayersInputBlock)
                return;

            base.OnSubmit(eventData);
        }

        public override void OnPointerClick(PointerEventData pointerEventData)
        {
            // Only the left button toggles; the input-block flag is not checked for clicks.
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
        /// Both images must be assigned. The highlight overlay is visible only in the Highlighted
        /// state, and the disabled overlay whenever the toggle is not interactable.
        /// </summary>
        public void ImageTransitions()
        {
            HighlightImage.gameObject.SetActive(IsHighlighted());
            DisabledImage.gameObject.SetActive(!IsInteractable());
        }

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            base.DoStateTransition(state, instant);
            ImageTransitions();
        }
    }
}
