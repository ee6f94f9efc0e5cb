/*
 * Restricts keyboard and gamepad navigation so focus never moves onto a neighbour that cannot be
 * interacted with. Each of the four FindSelectableOn overrides asks the base Selectable for the
 * neighbour in that direction. It keeps that neighbour only when IsInteractable is true, and
 * otherwise returns null so the current selection stays where it is. The select, deselect and
 * pointer overrides only forward to the base class.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.TaldeVanTools.UI.Components
{
    public class MmSelectable : Selectable
    {
        /// <summary>
        /// A missing neighbour and a non-interactable one both yield null, so navigation stops at a
        /// disabled element rather than jumping past it.
        /// </summary>
        public override Selectable FindSelectableOnUp()
        {
            var selectable = base.FindSelectableOnUp();

            if (selectable == null)
            {
                return null;
            }

            return selectable.IsInteractable() ? selectable : null;
        }

        public override Selectable FindSelectableOnDown()
        {
            var selectable = base.FindSelectableOnDown();
            
            if (selectable == null)
            {
                return null;
            }

            return selectable.IsInteractable() ? selectable : null;            
        }

        public override Selectable FindSelectableOnLeft()
        {
            var selectable = base.FindSelectableOnLeft();
            
            if (selectable == null)
            {
                return null;
            }
            
            return selectable.IsInteractable() ? selectable : null;  
        }

        public override Selectable FindSelectableOnRight()
        {
            var selectable = base.FindSelectableOnRight();

            if (selectable == null)
            {
                return null;
            }
            
            return selectable.IsInteractable() ? selectable : null;              
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
        }
    }
}
