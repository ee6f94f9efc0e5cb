/*
 * Drives one controller slot on the split controls screen, where the player using a joystick picks
 * a control layout. OnSlotEnabled binds the joystick and player, restores any layout saved in
 * ControlsManager for that joystick, and shows it. Update then reads the player's UIHorizontal
 * input to cycle through layouts, and each change is shown and saved back to ControlsManager.
 * ChangeLayout chooses which layout object to show from the controller family in the joystick's
 * hardware name and the chosen layout type. OnSlotDisabled unbinds and hides the slot.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;

public class SplitControlSlot : MonoBehaviour
{
  public int Id;
  [SerializeField]
  public List<ControlLayout> Layouts;

  /// <summary>
  /// Name lists used to match a joystick's hardware name to a controller family; an entry matches
  /// when it contains the hardware name.
  /// </summary>
  private readonly string[] _msControlNames =
  {
    "Xbox 360 Controller",
    "Xbox One Controller",
    "XInput Gamepad"
  };

  private readonly string[] _sonyControlNames =
  {
    "Sony DualShock 2",
    "Sony DualShock 3",
    "Sony DualShock 4",
    "Wireless Controller"
  };

  private readonly string[] _nintendoControlNames =
  {
    "Nintendo Pro Controller",
    "Nintendo Joy-Con (Dual)",
    "Nintendo Joy-Con (L)",
    "Nintendo Joy-Con (R)"
  };

  private readonly string _steamController = "Steam Controller";

  /// <summary>
  /// These are set while the slot is enabled and cleared to null when it is disabled.
  /// </summary>
  public Joystick SlotJoystick { get; private set; }
  public Player AssignedPlayer { get; private set; }
  public ControlLayout CurrentLayout { get; private set; }
  public int LayoutIndex { get; private set; }

  /// <summary>
  /// Starts from the first layout unless a saved non-keyboard entry exists for this joystick. That
  /// entry's layout type must be present in Layouts, because a -1 index from FindIndex would fail.
  /// </summary>
  public void OnSlotEnabled(Joystick joystick, Player player, bool wasConnected = false)
  {
    Debug.LogWarning("[Slot]: Assigning slot " + name + " to player " + player.id + " with joystick " +
                     joystick.name);
    if (wasConnected)
    {
      // A joystick that has just connected is added to the player before the slot is bound.
      player.controllers.AddController(ControllerType.Joystick, joystick.id,
        false);
    }

    LayoutIndex = 0;
    CurrentLayout = Layouts[LayoutIndex];
    gameObject.SetActive(true);
    SlotJoystick = joystick;
    AssignedPlayer = player;
    if (ControlsManager.Instance.SplitPlayerControls.Any())
    {
      foreach (var entry in ControlsManager.Instance.SplitPlayerControls)
      {
        if (SlotJoystick.id == entry.JoystickId && !entry.IsKeyboard)
        {
          LayoutIndex = Layouts.FindIndex(l => l.LayoutType == entry.LayoutType);
          CurrentLayout = Layouts[LayoutIndex];
          break;
        }
      }
    }

    ChangeLayout();
  }

  public void OnSlotDisabled(Joystick joystick = null, bool wasDisconnected = false)
  {
    // Resets to the first layout, so the next enable starts there.
    LayoutIndex = 0;
    CurrentLayout = Layouts[0];
    if (wasDisconnected && joystick != null)
    {
      // The controller is removed through AssignedPlayer before that reference is cleared below.
      AssignedPlayer.controllers.RemoveController(ControllerType.Joystick, joystick.id);
    }

    gameObject.SetActive(false);
    SlotJoystick = null;
    AssignedPlayer = null;
    // Keyboard selection is enabled only when no joysticks remain connected.
    SplitControlSelect.Instance.EnableKeyboard(ReInput.controllers.joystickCount <= 0 ? true : false);
  }

  public void Update()
  {
    if (AssignedPlayer == null)
    {
      return;
    }

    ChangeLayoutInputs();
  }

  /// <summary>
  /// UIHorizontal cycles layouts with wrap-around in both directions, e.g. with 3 layouts, back from 0
  /// goes to 2 and forward from 2 goes to 0.
  /// </summary>
  public void ChangeLayoutInputs()
  {
    // The negative direction is checked first, so at most one step happens per frame.
    if (AssignedPlayer.GetNegativeButtonDown(RewiredConsts.Action.UIHorizontal))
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
    else if (AssignedPlayer.GetButtonDown(RewiredConsts.Action.UIHorizontal))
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

  /// <summary>
  /// Applies LayoutIndex after cycling, updates the shown object and saves the choice under this
  /// joystick and player.
  /// </summary>
  public void OnLayoutChanged()
  {
    CurrentLayout = Layouts[LayoutIndex];
    ChangeLayout();
    ControlsManager.Instance.SaveOrRemoveSplitLayout(CurrentLayout, SlotJoystick.id, AssignedPlayer.id);
  }

  /// <summary>
  /// Shows object 1 for Split and SplitJoy and object 0 otherwise on Microsoft, Steam and Nintendo
  /// controllers, and object 3 or 2 on Sony ones; a joystick named Sony DualShock 4 in SplitJoy
  /// shows Layouts[3]. Unknown hardware leaves the shown objects as they are.
  /// </summary>
  private void ChangeLayout()
  {
    // Microsoft Controllers
    if (_msControlNames.Any(n => n.Contains(SlotJoystick.hardwareName)))
    {
      switch (CurrentLayout.LayoutType)
      {
        case LayoutType.Split:
          SetControllerLayout(1);
          break;
        case LayoutType.SplitJoy:
          SetControllerLayout(1);
          break;
        default:
          SetControllerLayout(0);
          break;
      }

      return;
    }

    // Families are tried in the order Microsoft, Steam, Sony, Nintendo, and the first match
    // decides.
    if (_steamController.Contains(SlotJoystick.hardwareName))
    {
      switch (CurrentLayout.LayoutType)
      {
        case LayoutType.Split:
          SetControllerLayout(1);
          break;
        case LayoutType.SplitJoy:
          SetControllerLayout(1);
          break;
        default:
          SetControllerLayout(0);
          break;
      }

      return;
    }

    // Sony Controllers
    if (_sonyControlNames.Any(n => n.Contains(SlotJoystick.hardwareName)))
    {
      switch (CurrentLayout.LayoutType)
      {
        case LayoutType.Split:
          SetControllerLayout(3);
          break;
        case LayoutType.SplitJoy:
          SetControllerLayout(3);
          break;
        default:
          SetControllerLayout(2);
          break;
      }

      return;
    }

    // Nintendo Controllers
    if (_nintendoControlNames.Any(n => n.Contains(SlotJoystick.hardwareName)))
    {
      switch (CurrentLayout.LayoutType)
      {
        case LayoutType.Split:
          SetControllerLayout(1);
          break;
        case LayoutType.SplitJoy:
          SetControllerLayout(1);
          break;
        default:
          SetControllerLayout(0);
          break;
      }

      return;
    }
  }

  /// <summary>
  /// Activates only the object at layoutNum and hides the rest; an index past the end of Layouts
  /// hides them all.
  /// </summary>
  public void SetControllerLayout(int layoutNum)
  {
    for (int i = 0; i < Layouts.Count; i++)
    {
      if (i == layoutNum)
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

/// <summary>
/// Saved layout choice. Controller slots look it up by JoystickId with IsKeyboard false, and the
/// keyboard slot looks it up by PlayerId with IsKeyboard true.
/// </summary>
[System.Serializable]
public class SplitInfo
{
  public LayoutType LayoutType { get; set; }
  public int JoystickId { get; set; }
  public int PlayerId { get; set; }
  public bool IsKeyboard { get; set; }

  public SplitInfo(LayoutType layout, int joystickId, int playerId, bool isKeyboard)
  {
    LayoutType = layout;
    JoystickId = joystickId;
    PlayerId = playerId;
    IsKeyboard = isKeyboard;
  }
}

/// <summary>
/// A layout a slot offers and the object shown while it is chosen.
/// </summary>
[System.Serializable]
public class ControlLayout
{
  public LayoutType LayoutType;
  public GameObject LayoutGO;
}
