/*
 * Extends MmButton with overlay images that are switched on every selection-state change, on top
 * of Button's own transition.
 */
using Assets.TaldeVanTools.UI.Components.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.TaldeVanTools.UI.Components
{
    [AddComponentMenu("TaldeVanUI/TaldeVan Image Button", 2)]
    public class MmImageButton : MmButton
    {
        public Image HighlightImage;
        public Image PressedImage;
        public Image DisabledImage;

        /// <summary>
        /// All three images must be assigned. Each overlay's GameObject is shown or hidden to match
        /// the hovered, pressed and non-interactable states.
        /// </summary>
        public virtual void ImageTransitions()
        {
            HighlightImage.gameObject.SetActive(IsHighlighted());
            PressedImage.gameObject.SetActive(IsPressed());
            DisabledImage.gameObject.SetActive(!IsInteractable());
        }


        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            base.DoStateTransition(state, instant);
            ImageTransitions();
        }
    }
}
