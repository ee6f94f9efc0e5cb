/*
 * Keyboard counterpart of the controller slot, driven by Rewired's system player. It restores a
 * saved keyboard layout on enable, cycles layouts with UIHorizontal and wraps around at both ends,
 * shows the object at LayoutIndex and saves each change to ControlsManager.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;

public class SplitKeyboardSlot : MonoBehaviour
{
  public int Id;
  [SerializeField]
  public List<ControlLayout> Layouts;

  public ControlLayout CurrentLayout { get; private set; }
  public int LayoutIndex { get; private set; }

  /// <summary>
  /// Keeps the current LayoutIndex, which OnSlotDisabled resets to 0, unless a saved keyboard entry
  /// for the system player overrides it.
  /// </summary>
  public void OnSlotEnabled()
  {
    CurrentLayout = Layouts[LayoutIndex];
    gameObject.SetActive(true);
    if (ControlsManager.Instance.SplitPlayerControls.Any())
    {
      foreach (var entry in ControlsManager.Instance.SplitPlayerControls)
      {
        if (ReInput.players.SystemPlayer.id == entry.PlayerId && entry.IsKeyboard)
        {
          LayoutIndex = Layouts.FindIndex(l => l.LayoutType == entry.LayoutType);
          CurrentLayout = Layouts[LayoutIndex];
          break;
        }
      }
    }

    ChangeLayout();
  }

  /// <summary>
  /// The joystick arguments are not used; disabling only resets to the first layout and hides the
  /// slot.
  /// </summary>
  public void OnSlotDisabled(Joystick joystick, bool wasDisconnected)
  {
    LayoutIndex = 0;
    CurrentLayout = Layouts[0];
    gameObject.SetActive(false);
  }

  /// <summary>
  /// Reads input on every frame while the slot is active, with no player check.
  /// </summary>
  public void Update()
  {
    ChangeLayoutInputs();
  }

  public void ChangeLayoutInputs()
  {
    if (ReInput.players.SystemPlayer.GetNegativeButtonDown(RewiredConsts.Action.UIHorizontal))
    {
      if (LayoutIndex <= 0)
      {
        LayoutIndex = Layouts.Count - 1;
      }
      else
      {
        LayoutIndex -= 1;
      }

      OnLayoutChanged();
    }
    else if (ReInput.players.SystemPlayer.GetButtonDown(RewiredConsts.Action.UIHorizontal))
    {
      if (LayoutIndex >= Layouts.Count - 1)
      {
        LayoutIndex = 0;
      }
      else
      {
        LayoutIndex += 1;
      }

      OnLayoutChanged();
    }
  }

  public void OnLayoutChanged()
  {
    CurrentLayout = Layouts[LayoutIndex];
    ChangeLayout();
    ControlsManager.Instance.SaveOrRemoveSplitLayout(CurrentLayout, ReInput.players.SystemPlayer.id);
  }

  /// <summary>
  /// Unlike the controller slot, this slot shows the object at LayoutIndex itself.
  /// </summary>
  private void ChangeLayout()
  {
    for (int i = 0; i < Layouts.Count; i++)
    {
      if (i == LayoutIndex)
      {
        Layouts[i].LayoutGO.SetActive(true);
      }
      else
      {
        Layouts[i].LayoutGO.SetActive(false);
      }
    }
  }
}
