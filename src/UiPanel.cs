using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

// 1.UiPanel.cs - This Component must be attached to every Panel (used by PanelManager.cs)
// Assigns the previous panel, child UI element used for selection, and back action.
// Also contains calls to Select() and Deselect() methods.

public class UiPanel : MonoBehaviour
{
  [Header("When the user presses back (B, X, Backspace)")]
  public UiPanel PreviousPanel; // specifies which panel the PanelManager will go to when told to go back

  [Header("Highlight the first selectable child UI element (button, toggle...)")]
  public bool SelectFirstChild; // if true, PanelManager will attempt to select the first child ui element

  [Header("If true, PanelManager won't get the B input to return")]
  [Header("Instead, a custom back action has to be implemented")]
  public bool HasCustomBackAction; // if true, PanelManager won't get back command. need to implement custom action

  [Header("If assigned, the Event System will highlight this element")]
  public Selectable HighlightUiElement; // designate ui element for selection after this panel is defaulted to

  [Header("Action when panel is SELECTED (can be null)")]
  public UnityEvent OnPanelSelectedEvent; // Action to be performed when a panel is SELECTED

  [Header("Action when panel is DESELECTED (can be null)")]
  public UnityEvent OnPanelDeselectedEvent; // Action to take when panel is DESELECTED

  //use this method to highlight the first child object of the assigned panel (usually a button or a dropdown)
  public void OnPanelSelected()
  {
    // perform any actions assigned to this panel
    if (OnPanelSelectedEvent != null)
      OnPanelSelectedEvent.Invoke();

    // if HighlightUiElement is assigned, highlight it instead of the first child UI element
    if (HighlightUiElement != null)
    {
      // An explicit highlight always wins, even if SelectFirstChild is also set.
      EventSystem.current.SetSelectedGameObject(HighlightUiElement.gameObject);
    }
    else if (SelectFirstChild == true && HighlightUiElement == null)
    {
      // Highlight the first child Button, Toggle, Dropdown, etc that is allowed to be selected
      {
        Selectable element = GetFirstChild();
        if (element != null)
          EventSystem.current.SetSelectedGameObject(element.gameObject);
      }
    }
  }

  public void OnPanelDeselected()
  {
    if (OnPanelDeselectedEvent != null)
      OnPanelDeselectedEvent.Invoke();
  }

  //these are helper methods below.
  private Selectable GetFirstChild()
  {
    // The search includes this object and inactive children are skipped, so the first active
    // Selectable in hierarchy order is chosen.
    var selectables = GetComponentsInChildren<Selectable>();
    if (!selectables.Any()) return null;
    else return selectables[0];
  }
}
