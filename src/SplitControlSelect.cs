/*
 * Assigns connected joysticks to split-control slots while this panel is enabled. On enable it
 * subscribes to Rewired's connect and disconnect events, unassigns the split layouts and fills
 * slots from the joysticks players already own. On disable it empties every slot, unsubscribes and
 * assigns the layouts again. A newly connected joystick goes to the first player without one and
 * the first empty slot, and the keyboard-only panel shows whenever no joystick is connected.
 */
using Rewired;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class SplitControlSelect : MonoBehaviour {
    public GameObject KeyboardPanel;
    public GameObject KeyboardOnlyPanel;
    public List<SplitControlSlot> ControlSlots;

    [Header("Controller: Xbox sprites")]
    public Sprite XboxSprite;

    public Sprite XboxSplitSprite;
    public Sprite XboxSplitJoySprite;

    [Header("Controller: PS4 sprites")]
    public Sprite DualShockSprite;

    public Sprite DualShockSplitSprite;
    public Sprite DualShockSplitJoySprite;

    [Header("Controller: Nintendo sprites")]
    public Sprite ProControllerSprite;

    public Sprite ProControllerSplitSprite;
    public Sprite ProControllerSplitJoySprite;

    [Header("Controller: Steam sprites")]
    public Sprite SteamControllerSprite;

    public Sprite SteamControllerSplitSprite;
    public Sprite SteamControllerSplitJoySprite;

    /// <summary>
    /// Set in OnEnable, so it points to the most recently enabled instance.
    /// </summary>
    public static SplitControlSelect Instance { get; private set; }

    private void Awake()
    {
    }

    private void OnEnable()
    {
        Instance = this;

        ReInput.ControllerConnectedEvent += ControllerConnected;
        ReInput.ControllerPreDisconnectEvent += ControllerPreDisconnected;
        // Each handler added here is removed in OnDisable, so repeated enables do not stack them.
        ReInput.ControllerDisconnectedEvent += ControllerDisconnected;

        EnableControls();
        ControlsManager.Instance.UnassignSplitLayouts();

        EventSystem.current.SetSelectedGameObject(null);
    }

    private void OnDisable()
    {
        foreach (var slot in ControlSlots)
        {
            slot.OnSlotDisabled();
        }

        ReInput.ControllerConnectedEvent -= ControllerConnected;
        ReInput.ControllerPreDisconnectEvent -= ControllerPreDisconnected;
        ReInput.ControllerDisconnectedEvent -= ControllerDisconnected;

        ControlsManager.Instance.AssignSplitLayouts();
    }

    private void EnableControls()
    {
        EnableKeyboard(ReInput.controllers.joystickCount <= 0);
        SetSlots();
    }

    private void ControllerConnected(ControllerStatusChangedEventArgs args)
    {
        var controller = ReInput.controllers.GetController(ControllerType.Joystick, args.controllerId);
        var joy = ReInput.controllers.Joysticks.FirstOrDefault(j => j.id == controller.id);
        // The first player with no joystick takes the new one; if every player already has one,
        // nothing changes.
        var availablePlayer = ReInput.players.Players.FirstOrDefault(p => p.controllers.joystickCount <= 0);

        if (availablePlayer == null)
        {
            return;
        }

        // A slot is free when it has no player; with no free slot the joystick stays out of every
        // slot.
        var availableSlot = ControlSlots.FirstOrDefault(s => s.AssignedPlayer == null);
        if (availableSlot == null)
        {
            return;
        }

        availableSlot.OnSlotEnabled(joy, availablePlayer, true);
        // Refreshes the keyboard panels for the new joystick count.
        EnableKeyboard(ReInput.controllers.joystickCount <= 0);
    }

    private void ControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        // Slots are cleared in ControllerPreDisconnected; this only refreshes the keyboard panels.
        EnableKeyboard(ReInput.controllers.joystickCount <= 0);
    }

    private void ControllerPreDisconnected(ControllerStatusChangedEventArgs args)
    {
        var controller = ReInput.controllers.GetController(ControllerType.Joystick, args.controllerId);
        var joystick = ReInput.controllers.Joysticks.FirstOrDefault(j => j.id == controller.id);
        // Runs before the disconnect so the joystick can still be matched to its slot. Empty
        // slots are skipped, and a joystick no slot holds changes nothing.
        var slot = ControlSlots.FirstOrDefault(sl => sl.SlotJoystick != null && sl.SlotJoystick.id == joystick.id);

        if (slot == null)
        {
            return;
        }

        slot.OnSlotDisabled(joystick, true);
    }


    private void SetSlots()
    {
        // At most one slot is filled per joystick, and joysticks past the slot count are ignored.
        for (var j = 0; j < ReInput.controllers.joystickCount; j++)
        {
            if (j >= ControlSlots.Count)
            {
                break;
            }

            var joy = ReInput.controllers.Joysticks[j];

            var availableSlot = ControlSlots.FirstOrDefault(s => s.AssignedPlayer == null);
            if (availableSlot == null)
            {
                return;
            }

            // Only the first joystickCount players, capped by playerCount, are searched for this
            // joystick's owner.
            for (var i = 0; i < ReInput.controllers.joystickCount; i++)
            {
                if (i >= ReInput.players.playerCount)
                {
                    break;
                }

                var player = ReInput.players.Players[i];
                // Players already shown in a slot are skipped.
                if (ControlSlots.Any(sl => sl.AssignedPlayer != null && sl.AssignedPlayer.id == player.id))
                {
                    continue;
                }
                // Example: with two joysticks and joystick 0 owned by player 1, the first pass
                // skips player 0 and puts player 1 in the first free slot.
                if (ReInput.controllers.IsJoystickAssignedToPlayer(joy.id, player.id))
                {
                    availableSlot.OnSlotEnabled(joy, player);
                    break;
                }
            }
        }
    }

    public void EnableKeyboard(bool isKeyboardOnly)
    {
        // Exactly one of the two keyboard panels is active, and the shown panel's slot is enabled
        // again on every call.
        if (isKeyboardOnly)
        {
            KeyboardPanel.SetActive(false);
            KeyboardOnlyPanel.SetActive(true);
            KeyboardOnlyPanel.GetComponent<SplitKeyboardSlot>().OnSlotEnabled();
        }
        else
        {
            KeyboardOnlyPanel.SetActive(false);
            KeyboardPanel.SetActive(true);
            KeyboardPanel.GetComponent<SplitKeyboardSlot>().OnSlotEnabled();
        }
    }
}
