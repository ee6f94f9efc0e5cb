/*
 * Checks how pads are handed to Rewired players and how the split-screen panel shares one pad or
 * the keyboard between two players. Each test plugs virtual pads and builds the boot scene with an
 * event system. It then drives the split panel or ControlsManager directly and inspects each
 * player's joysticks and which Default and UIMappings maps are on per layout. Closing the split
 * panel applies the chosen layouts: the owner of a shared device moves to its split-left maps, and
 * a partner player gets the same device on split-right. Reopening the panel undoes this.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using Rewired.Integration.UnityUI;
using RewiredConsts;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Player = Rewired.Player;

/// <summary>
/// Jobs C1-C2: pads handed to players at boot and on plug, and the split screen sharing a pad or the keyboard.
/// </summary>
public class ControllerTests : GameTest
{
    #region Scene
    /// <summary>
    /// Plugs the pads, then builds the boot scene with the ControlsManager on the Game Manager object
    /// (where the scene holds it) and runs its first frame.
    /// </summary>
    internal static List<Joystick> BootWithPads(int pads)
    {
        // Pads are plugged before the boot scene exists, so assignment covers pads already present
        // at start as well as those plugged later.
        var joysticks = Enumerable.Range(0, pads).Select(_ => ReInput.controllers.PlugJoystick("Xbox One Controller")).ToList();
        BootScene.Build();
        // Rewired's UI input module on the EventSystem carries the UI actions (UIHorizontal,
        // UISubmit) the tests tap.
        new GameObject("EventSystem").AddComponent<EventSystem>().gameObject.AddComponent<RewiredStandaloneInputModule>();
        Frames(1);
        return joysticks;
    }

    internal static Player PlayerOf(int id) => ReInput.players.GetPlayer(id);

    /// <summary>Whether the player's Default and UIMappings maps of that type and layout are on.</summary>
    internal static (bool, bool) Maps(Player player, ControllerType type, int layout)
    {
        var maps = player.controllers.maps;
        // Tuple order is (Default on, UIMappings on), the shape the assertions compare against.
        return (maps.IsMapEnabled(type, Category.Default, layout), maps.IsMapEnabled(type, Category.UIMappings, layout));
    }

    /// <summary>The split screen as the main menu holds it (inactive): keyboard panels and four pad slots.</summary>
    private static SplitControlSelect BuildSplitPanel()
    {
        var panel = new GameObject("Split Controls Panel");
        panel.SetActive(false);
        var select = panel.AddComponent<SplitControlSelect>();
        select.KeyboardPanel = Child(panel, "Keyboard Panel");
        select.KeyboardOnlyPanel = Child(panel, "Keyboard Only Panel");
        // Each slot gets one art object per layout in the order None, Split, SplitJoy, so
        // Layouts[1] is the Split art.
        select.KeyboardPanel.AddComponent<SplitKeyboardSlot>().Layouts = Layouts(select.KeyboardPanel);
        select.KeyboardOnlyPanel.AddComponent<SplitKeyboardSlot>().Layouts = Layouts(select.KeyboardOnlyPanel);
        select.ControlSlots = Enumerable.Range(0, 4).Select(i => Child(panel, "Slot " + i).AddComponent<SplitControlSlot>()).ToList();
        select.ControlSlots.ForEach(s => s.Layouts = Layouts(s.gameObject));
        return select;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        // Children start inactive, so only the art that a slot switches on reads as activeSelf in
        // the assertions.
        go.SetActive(false);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>The main menu's panel manager (not started) showing the character select panel.</summary>
    private static void ShowCharacterSelectPanel()
    {
        var panel = new GameObject("Character Select Panel");
        panel.SetActive(false);
        panel.AddComponent<CharacterSelect>();
        var canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        // Assigned by hand on an inactive canvas so the manager's own start-up does not run; the
        // panel it reports as current is the character select one.
        PanelManager.Instance = canvas.AddComponent<PanelManager>();
        PanelManager.Instance.CurrentActivePanel = panel.AddComponent<UiPanel>();
    }

    /// <summary>None, Split and SplitJoy, each with its art object.</summary>
    private static List<ControlLayout> Layouts(GameObject slot)
    {
        return new[] { LayoutType.None, LayoutType.Split, LayoutType.SplitJoy }
            .Select(t => new ControlLayout { LayoutType = t, LayoutGO = Child(slot, t + " Art") }).ToList();
    }
    #endregion

    #region C1 Controllers
    [Fact]
    public void PadsGoToFreePlayersAtBootAndOnPlugAndUnplugFreesThem()
    {
        var pads = BootWithPads(2);
        LoadingManager.Instance.LoadScene(SceneHelper.MainMenu);
        Seconds(2f);

        // At boot, pad 0 goes to player 0 and pad 1 to player 1.
        Assert.Equal(new[] { pads[0] }, PlayerOf(0).controllers.Joysticks);
        Assert.Equal(new[] { pads[1] }, PlayerOf(1).controllers.Joysticks);

        // A pad plugged later goes to the first player without one, here player 2.
        var third = ReInput.controllers.PlugJoystick("Wireless Controller");
        Assert.True(ReInput.controllers.IsJoystickAssignedToPlayer(third.id, 2));

        ReInput.controllers.UnplugJoystick(pads[1]);
        Assert.Equal(0, PlayerOf(1).controllers.joystickCount);
        // After pad 1 is unplugged, a new pad fills the freed player 1, and player 2 keeps its
        // pad.
        var again = ReInput.controllers.PlugJoystick("Xbox One Controller");
        Assert.True(ReInput.controllers.IsJoystickAssignedToPlayer(again.id, 1));
        Assert.Equal(1, PlayerOf(2).controllers.joystickCount);
    }
    #endregion

    #region C2 Split layouts
    [Fact]
    public void TheSplitScreenStoresLayoutsLeavingItSharesThemReopeningRevertsAndANewPadReadsOnItsDefaultLayout()
    {
        var pads = BootWithPads(2);
        var keyboard = ReInput.controllers.Keyboard;
        var system = ReInput.players.SystemPlayer;
        var split = BuildSplitPanel();
        split.gameObject.SetActive(true);
        var slot = split.ControlSlots[0];
        var keyboardSlot = split.KeyboardPanel.GetComponent<SplitKeyboardSlot>();
        Assert.Same(pads[0], slot.SlotJoystick);

        // The pad moves right once and the keyboard left twice; both are expected to end on Split,
        // and both choices are stored, giving a count of 2.
        Tap(pads[0], "UIHorizontal");
        Tap(keyboard, "UIHorizontal", -1f);
        Tap(keyboard, "UIHorizontal", -1f);
        Assert.Equal(LayoutType.Split, slot.CurrentLayout.LayoutType);
        Assert.True(slot.Layouts[1].LayoutGO.activeSelf && !slot.Layouts[0].LayoutGO.activeSelf);
        Assert.Equal(LayoutType.Split, keyboardSlot.CurrentLayout.LayoutType);
        Assert.Equal(2, ControlsManager.Instance.SplitPlayerControls.Count);

        // Closing the panel applies the stored layouts: player 2 becomes pad 0's partner and
        // player 8 the keyboard's partner.
        split.gameObject.SetActive(false);
        var partner = PlayerOf(2);
        Assert.Equal(new[] { pads[0] }, PlayerOf(0).controllers.Joysticks);
        Assert.Equal(new[] { pads[0] }, partner.controllers.Joysticks);
        Assert.Equal(((false, false), (true, true)), (Maps(PlayerOf(0), ControllerType.Joystick, 0), Maps(PlayerOf(0), ControllerType.Joystick, Layout.Joystick.SplitLeft)));
        Assert.Equal((true, true), Maps(partner, ControllerType.Joystick, Layout.Joystick.SplitRight));
        Assert.Equal(((false, false), (true, true)), (Maps(system, ControllerType.Keyboard, 0), Maps(system, ControllerType.Keyboard, Layout.Keyboard.SplitLeft)));
        Assert.Equal((true, true), Maps(PlayerOf(8), ControllerType.Keyboard, Layout.Keyboard.SplitRight));
        // Input sent only through the split-right layout must reach the partner and not the owner,
        // for the pad and for the keyboard alike.
        pads[0].SetActionValue("UISubmit", 1f, Layout.Joystick.SplitRight);
        keyboard.SetActionValue("UISubmit", 1f, Layout.Keyboard.SplitRight);
        Frames(1);
        Assert.Equal((true, false), (partner.GetButton("UISubmit"), PlayerOf(0).GetButton("UISubmit")));
        Assert.Equal((true, false), (PlayerOf(8).GetButton("UISubmit"), system.GetButton("UISubmit")));
        pads[0].SetActionValue("UISubmit", 0f, Layout.Joystick.SplitRight);
        keyboard.SetActionValue("UISubmit", 0f, Layout.Keyboard.SplitRight);
        // Submit is held on the keyboard's default layout before reopening, so the check below
        // shows it reaches the system player again and not player 8.
        keyboard.SetActionValue("UISubmit", 1f);

        // Reopening reverts: the partner loses the pad and player 0's default maps are back on,
        // while the slot still shows Split.
        split.gameObject.SetActive(true);
        Assert.Equal(0, partner.controllers.joystickCount);
        Assert.Equal(((true, true), (false, false)), (Maps(PlayerOf(0), ControllerType.Joystick, 0), Maps(PlayerOf(0), ControllerType.Joystick, Layout.Joystick.SplitLeft)));
        Frames(1);
        Assert.Equal((true, false), (system.GetButton("UISubmit"), PlayerOf(8).GetButton("UISubmit")));
        Assert.Equal(((true, true), (false, false)), (Maps(system, ControllerType.Keyboard, 0), Maps(system, ControllerType.Keyboard, Layout.Keyboard.SplitLeft)));
        Assert.Equal(LayoutType.Split, slot.CurrentLayout.LayoutType);

        // A pad plugged with the panel open goes to the now free player 2 and is read through its
        // default layout 0.
        var fresh = ReInput.controllers.PlugJoystick("Xbox One Controller");
        Assert.Equal(new[] { fresh }, partner.controllers.Joysticks);
        fresh.SetActionValue("UISubmit", 1f, 0);
        Frames(1);
        Assert.True(partner.GetButton("UISubmit"));
    }

    [Fact]
    public void UnpluggingAPadWithoutASlotOrPastAnEmptySlotFreesOnlyItsOwnSlot()
    {
        var pads = BootWithPads(5);
        var split = BuildSplitPanel();
        split.gameObject.SetActive(true);

        // Pad 4 has no slot, since the panel holds four; pads 0 and 1 are then unplugged in turn,
        // and the slots must show only those two emptied and not shifted.
        ReInput.controllers.UnplugJoystick(pads[4]);
        ReInput.controllers.UnplugJoystick(pads[0]);
        ReInput.controllers.UnplugJoystick(pads[1]);
        Assert.Equal(new[] { null, null, pads[2], pads[3] }, split.ControlSlots.Select(s => s.SlotJoystick));
        // Unplugging pads[1] also leaves player 1 without a pad.
        Assert.Equal(0, PlayerOf(1).controllers.joystickCount);
    }

    [Fact]
    public void APadPluggedOnTheCharacterSelectPanelKeepsTheSplitPartnerAndANoneLayoutSharesNoPad()
    {
        var pads = BootWithPads(2);
        LoadingManager.Instance.LoadScene(SceneHelper.MainMenu);
        Seconds(2f);
        ShowCharacterSelectPanel();
        var controls = ControlsManager.Instance;
        // Pad 1 picks None and pad 0 picks Split; only the Split choice is kept, so one entry
        // remains, player 1 keeps pad 1 alone and player 2 shares pad 0.
        controls.SaveOrRemoveSplitLayout(new ControlLayout { LayoutType = LayoutType.None }, pads[1].id, 1);
        controls.SaveOrRemoveSplitLayout(new ControlLayout { LayoutType = LayoutType.Split }, pads[0].id, 0);
        controls.AssignSplitLayouts();
        Assert.Single(controls.SplitPlayerControls);
        Assert.Equal(new[] { pads[1] }, PlayerOf(1).controllers.Joysticks);
        Assert.Equal(new[] { pads[0] }, PlayerOf(2).controllers.Joysticks);

        // With the character select panel showing, a new pad goes to player 3, player 2 keeps the
        // shared pad and player 4 stays empty.
        var third = ReInput.controllers.PlugJoystick("Xbox One Controller");
        Assert.Equal(new[] { third }, PlayerOf(3).controllers.Joysticks);
        Assert.Equal(new[] { pads[0] }, PlayerOf(2).controllers.Joysticks);
        Assert.Equal(0, PlayerOf(4).controllers.joystickCount);
    }
    #endregion
}
