/*
 * Assigns joysticks to players and shares one pad or the keyboard between two players through
 * split map layouts. A persistent single component records each split choice in
 * SplitPlayerControls through SaveOrRemoveSplitLayout. AssignSplitLayouts applies those entries by
 * moving controllers between players and enabling left and right layouts, and UnassignSplitLayouts
 * gives each pad back to its recorded player with layout 0 restored. Connect and disconnect events
 * hand out or remove pads, but only in the main menu or cinematics scenes and never while the
 * controller panel is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;
using System.Linq.Expressions;
using System.Linq;

public class ControlsManager : MonoBehaviour
{
    private static ControlsManager _instance = null;
    public static ControlsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // The lazily created component is attached to the GameManager's object rather than
                // a new one.
                _instance = GameManager.Instance.gameObject.AddComponent<ControlsManager>();
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    [SerializeField]
    public List<SplitInfo> SplitPlayerControls { get; set; }

    bool IsControllerPanel
    {
        get => PanelManager.Instance != null && PanelManager.Instance.CurrentActivePanel.GetComponent<SplitControlSelect>() != null;
    }

    bool IsCharacterSelectPanel
    {
        get => PanelManager.Instance != null && PanelManager.Instance.CurrentActivePanel.GetComponent<CharacterSelect>() != null;
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            // Destroying the component alone leaves the rest of the duplicate's GameObject in
            // place.
            Destroy(this);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(this.gameObject);

        ReInput.ControllerConnectedEvent += ControllerConnected;
        ReInput.ControllerPreDisconnectEvent += ControllerDisconnected;

        SplitPlayerControls = new List<SplitInfo>();

        // Pads already connected at startup get assigned here, since the connect event only covers
        // later connections.
        AssignAllControllers();
    }

    void ControllerConnected(ControllerStatusChangedEventArgs args)
    {
        if (!SceneHelper.IsMainMenu(SceneManager.GetActiveScene()) && !SceneHelper.IsCinematics(SceneManager.GetActiveScene()))
            return;

        // On the controller split panel, assignment is left to that panel.
        if (IsControllerPanel)
            return;

        foreach (var joystick in ReInput.controllers.Joysticks)
        {
            if (ReInput.controllers.IsJoystickAssigned(joystick))
                continue;

            AddJoystickToPlayer(joystick);
        }

        if (IsCharacterSelectPanel)
        {
            // On character select, existing splits are reapplied, because a new pad may have been
            // added to a player who was part of a split.
            AssignSplitLayouts();
        }
    }

    void ControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        if (!SceneHelper.IsMainMenu(SceneManager.GetActiveScene()) && !SceneHelper.IsCinematics(SceneManager.GetActiveScene()))
            return;

        if (IsControllerPanel || IsCharacterSelectPanel)
            return;

        foreach (var player in ReInput.players.Players)
        {
            if (ReInput.controllers.IsJoystickAssignedToPlayer(args.controllerId, player.id))
            {
                player.controllers.RemoveController(ControllerType.Joystick, args.controllerId);
                Debug.LogWarning("[SplitManager]: Removed joystick " + args.name + "_" + args.controllerId + " from player " + player.name);
                return;
            }
        }
    }

    public void AddJoystickToPlayer(Joystick joystick)
    {
        foreach (var player in ReInput.players.Players)
        {
            // Each pad goes to the first player holding no joystick; if every player already has
            // one, the pad stays unassigned without a message.
            if (player.controllers.joystickCount > 0)
                continue;

            player.controllers.AddController(joystick, false);
            Debug.LogWarning("[SplitManager]: Assigned Joystick " + joystick.hardwareName + "_" + joystick.id + " to player " + player.name);
            return;
        }
    }

    public void AssignAllControllers()
    {
        foreach (var joystick in ReInput.controllers.Joysticks)
        {
            if (ReInput.controllers.IsJoystickAssigned(joystick))
                continue;

            AddJoystickToPlayer(joystick);
        }
    }

    public void SaveOrRemoveSplitLayout(ControlLayout info, int joystickId, int playerId)
    {
        // Entries are keyed by joystick id, and playerId is only stored when the entry is created.
        // For example, pad 3 choosing Split adds (Split, 3, playerId); choosing None later removes
        // that entry.
        var selectedJoystick = SplitPlayerControls.FirstOrDefault(sp => sp.JoystickId == joystickId && sp.IsKeyboard == false);
        
        if(selectedJoystick == null)
        {
            if (info.LayoutType != LayoutType.None)
            {
                SplitPlayerControls.Add(new SplitInfo(info.LayoutType, joystickId, playerId, false));
            }
            return;
        }

        selectedJoystick.LayoutType = info.LayoutType;
        
        if (selectedJoystick.LayoutType == LayoutType.None)
        {
            SplitPlayerControls.Remove(selectedJoystick);
        }
    }

    public void SaveOrRemoveSplitLayout(ControlLayout info, int playerId)
    {
        // Keyboard entries are keyed by player, and a new entry is added even when the layout is
        // None, unlike the joystick overload.
        var selectedKeyboard = SplitPlayerControls.FirstOrDefault(sp => sp.PlayerId == playerId && sp.IsKeyboard == true);

        if(selectedKeyboard == null)
        {
            int id = ReInput.controllers.Keyboard.id;
            SplitPlayerControls.Add(new SplitInfo(info.LayoutType, id, playerId, true));
            return;
        }

        selectedKeyboard.LayoutType = info.LayoutType;

        if (selectedKeyboard.LayoutType == LayoutType.None)
        {
            SplitPlayerControls.Remove(selectedKeyboard);
        }
    }

    public void AssignSplitLayouts()
    {
        Debug.Log("CONTROLMANAGER: REASSIGNING SPLITS");

        if (!SplitPlayerControls.Any())
            return;

        for (int i = 0; i < SplitPlayerControls.Count; i++)
        {
            var split = SplitPlayerControls[i];

            if (split.IsKeyboard)
            {
                Player system = ReInput.players.SystemPlayer;
                Player player = ReInput.players.Players.FirstOrDefault(p => p.id == RewiredConsts.Player.System2);

                // Keyboard splits always pair the system player with the System2 player, which is
                // given the keyboard here.
                player.controllers.AddController(ControllerType.Keyboard, ReInput.controllers.Keyboard.id, false);

                // Layout 0 in map categories 0 and 1 is disabled on both players before the split
                // layouts are enabled, so the two sets of maps are not active together.
                system.controllers.maps.SetMapsEnabled(false, ControllerType.Keyboard, 1, 0);
                player.controllers.maps.SetMapsEnabled(false, ControllerType.Keyboard, 1, 0);

                system.controllers.maps.SetMapsEnabled(false, ControllerType.Keyboard, 0, 0);
                player.controllers.maps.SetMapsEnabled(false, ControllerType.Keyboard, 0, 0);

                // Index 0 gives the system player the left layout and index 1 gives System2 the
                // right one, e.g. Split yields SplitLeft and SplitRight.
                system.controllers.maps.SetMapsEnabled(true, ControllerType.Keyboard, 1, GetLayoutKeyboard(0, split.LayoutType));
                player.controllers.maps.SetMapsEnabled(true, ControllerType.Keyboard, 1, GetLayoutKeyboard(1, split.LayoutType));

                system.controllers.maps.SetMapsEnabled(true, ControllerType.Keyboard, 0, GetLayoutKeyboard(0, split.LayoutType));
                player.controllers.maps.SetMapsEnabled(true, ControllerType.Keyboard, 0, GetLayoutKeyboard(1, split.LayoutType));
            }
            else
            {
                Controller selectedJoystick = ReInput.controllers.GetController(ControllerType.Joystick, split.JoystickId);
                Player selectedPlayer = ReInput.players.Players.FirstOrDefault(p => p.id == split.PlayerId);

                if (selectedPlayer != null)
                {
                    // The partner is the player below id 8 already sharing this pad, else the first
                    // one without a joystick. Without one the loop stops, which also skips any later
                    // splits.
                    Player otherPlayer = ReInput.players.Players.FirstOrDefault(p => p.id != selectedPlayer.id && p.id < 8 && ReInput.controllers.IsJoystickAssignedToPlayer(split.JoystickId, p.id))
                        ?? ReInput.players.Players.FirstOrDefault(p => p.controllers.joystickCount == 0 && p.id < 8);

                    if (otherPlayer == null)
                        return;

                    // Clearing first leaves each player holding only this pad, but it also removes
                    // any keyboard or other controller they had.
                    selectedPlayer.controllers.ClearAllControllers();
                    otherPlayer.controllers.ClearAllControllers();

                    selectedPlayer.controllers.AddController(selectedJoystick, false);
                    otherPlayer.controllers.AddController(selectedJoystick, false);

                    selectedPlayer.controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, 1, 0);
                    otherPlayer.controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, 1, 0);

                    selectedPlayer.controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, 0, 0);
                    otherPlayer.controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, 0, 0);

                    // Every map of both players is turned off here, so only the layouts enabled
                    // next stay active.
                    selectedPlayer.controllers.maps.SetAllMapsEnabled(false);
                    otherPlayer.controllers.maps.SetAllMapsEnabled(false);

                    // For example, if pad 2 is recorded for player 0 with SplitJoy and player 1
                    // has no pad, player 0 gets SplitJoyLeft and player 1 gets SplitJoyRight.
                    selectedPlayer.controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, 1, GetLayout(0, split.LayoutType));
                    otherPlayer.controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, 1, GetLayout(1, split.LayoutType));

                    selectedPlayer.controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, 0, GetLayout(0, split.LayoutType));
                    otherPlayer.controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, 0, GetLayout(1, split.LayoutType));
                }
            }
        }
    }
    public void UnassignSplitLayouts()
    {
        // Entries are kept after undoing them, so AssignSplitLayouts can reapply the same splits
        // later.
        if (!SplitPlayerControls.Any())
            return;

        foreach (var split in SplitPlayerControls)
        {
            //Restore the system player controller's controls. They may have been altered with the reassigned
            if (split.IsKeyboard)
            {
                // The keyboard is taken from every player, including the System2 partner, and the
                // system player is set back to layout 0 in both categories.
                ReInput.controllers.RemoveControllerFromAllPlayers(ControllerType.Keyboard, ReInput.controllers.Keyboard.id, false);
                
                Player player = ReInput.players.SystemPlayer;

                player.controllers.maps.SetMapsEnabled(true, ControllerType.Keyboard, 0, 0);
                player.controllers.maps.SetMapsEnabled(true, ControllerType.Keyboard, 1, 0);

                player.controllers.maps.SetMapsEnabled(false, ControllerType.Keyboard, 0, GetLayoutKeyboard(0, split.LayoutType));
                player.controllers.maps.SetMapsEnabled(false, ControllerType.Keyboard, 1, GetLayoutKeyboard(0, split.LayoutType));

            }
            else
            {
                Joystick selectedJoystick = ReInput.controllers.GetJoystick(split.JoystickId);

                // A split partner loses the pad here and stays without a joystick until
                // AssignAllControllers or a connect event gives it one.
                ReInput.controllers.RemoveJoystickFromAllPlayers(selectedJoystick, false); //Remove the joystick from all players
                
                Player selectedPlayer = ReInput.players.Players.FirstOrDefault(p => p.id == split.PlayerId);
                
                //Restore joystick to that player
                selectedPlayer.controllers.AddController(ControllerType.Joystick, split.JoystickId, true);

                selectedPlayer.controllers.maps.SetAllMapsEnabled(false);

                selectedPlayer.controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, 0, 0);
                selectedPlayer.controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, 1, 0);
            }
        }
    }

    public int GetLayout(int index, LayoutType type)
    {
        // Even indexes give the left layout and odd ones the right, so 0 and 2 map to SplitLeft
        // and 1 maps to SplitRight; None and any other type fall back to Default.
        switch (type)
        {
            case LayoutType.None:
                return RewiredConsts.Layout.Joystick.Default;
            case LayoutType.Split: 
                return index % 2 == 0 ? RewiredConsts.Layout.Joystick.SplitLeft : RewiredConsts.Layout.Joystick.SplitRight;
            case LayoutType.SplitJoy: 
                return index % 2 == 0 ? RewiredConsts.Layout.Joystick.SplitJoyLeft : RewiredConsts.Layout.Joystick.SplitJoyRight;
            default: return RewiredConsts.Layout.Joystick.Default;
        }
    }

    public int GetLayoutKeyboard(int index, LayoutType type)
    {
        // There is no SplitJoy case here, so a SplitJoy choice gives the keyboard its Default
        // layout.
        switch (type)
        {
            case LayoutType.None:
                return RewiredConsts.Layout.Keyboard.Default;
            case LayoutType.Split: 
                return index % 2 == 0 ? RewiredConsts.Layout.Keyboard.SplitLeft : RewiredConsts.Layout.Keyboard.SplitRight;
            default: return RewiredConsts.Layout.Keyboard.Default;
        }
    }
}
