/*
 * Builds the character select panel by hand and drives it with Rewired keyboard and pad input. The
 * tests check joining, grid movement, ready and cancel, starting a level, and unlocking
 * characters. OpenCharacterSelect wires every inspector field while the panel is inactive and only
 * then activates it, so CharacterSelect and its CharacterGrid start up with all references in
 * place. Prefab stores templates through Resources.AddAsset, outside the scene. Booting goes
 * through ControllerTests.BootWithPads, which returns the connected pads.
 */
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using KeyboardLayout = RewiredConsts.Layout.Keyboard;

/// <summary>
/// Jobs C3-C4: joining, moving over the grid, locking in and starting; unlocking characters with relics.
/// </summary>
public class CharacterSelectTests : GameTest
{
    #region Scene
    /// <summary>
    /// The character select panel as the main menu holds it, then activated: a grid (six columns unless
    /// given) built from the element prefab, four player slots each with an outline and unlocker, the ready
    /// and unlock panels.
    /// </summary>
    private static CharacterSelect OpenCharacterSelect(int columns = 6)
    {
        // Stays inactive until fully wired. The CharacterGrid is read from the panel right after
        // CharacterSelect is added, so it comes with that component.
        var panel = new GameObject("Character Select Panel");
        panel.SetActive(false);
        var select = panel.AddComponent<CharacterSelect>();
        var grid = panel.GetComponent<CharacterGrid>();
        grid.Grid = UI<GridLayoutGroup>(panel, "Grid");
        // The column count decides each character's row and column; the layout tests use 4 and 7.
        grid.Grid.constraintCount = columns;
        grid.CharacterElementPrefab = Prefab("Character Element", go =>
        {
            go.AddComponent<Animator>();
            go.AddComponent<CanvasGroup>();
            var button = go.AddComponent<CharacterButton>();
            button.CharacterImage = UI<Image>(go, "Portrait");
            button.SelectedGo = UI<Image>(go, "Selected").gameObject;
        });
        select.UnlockParticles = Prefab("Unlock Particles", go => { });
        select.ReadyPanel = UI<CanvasGroup>(panel, "Ready Panel").GetComponent<RectTransform>();
        select.ReadyPanel.gameObject.SetActive(false);
        select.StartButton = UI<Button>(panel, "Start Button").gameObject;
        select.RelicsText = UI<TextMeshProUGUI>(panel, "Relics");
        var bar = UI<UnlockBar>(panel, "Unlock Panel");
        bar.gameObject.AddComponent<Animator>();
        bar.Bar = UI<Image>(bar.gameObject, "Bar");
        select.UnlockCharacterPanel = bar.gameObject;
        select.UnlockCharacterPanel.SetActive(false);
        // Four slots, whose outlines all share one UnlockBar through their CharacterUnlocker. Each
        // outline starts hidden.
        select.PlayerSlots = Enumerable.Range(0, 4).Select(i =>
        {
            var slot = UI<PlayerCharacterSlot>(panel, "Player Slot " + i);
            slot.gameObject.AddComponent<Animator>();
            slot.CharacterImage = UI<Image>(slot.gameObject, "Portrait");
            slot.CharacterName = UI<TextMeshProUGUI>(slot.gameObject, "Name");
            slot.Outline = UI<PlayerOutline>(panel, "Outline " + i);
            slot.Outline.gameObject.AddComponent<Animator>();
            slot.Outline.gameObject.AddComponent<CharacterUnlocker>().UnlockBar = bar;
            slot.Outline.gameObject.SetActive(false);
            return slot;
        }).ToList();
        panel.SetActive(true);
        return select;
    }

    /// <summary>
    /// Each element is a child of parent, with a RectTransform added before the requested
    /// component.
    /// </summary>
    private static T UI<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.AddComponent<RectTransform>();
        return go.AddComponent<T>();
    }

    /// <summary>A prefab held in the asset store (out of the scene), as the inspector references it.</summary>
    private static GameObject Prefab(string name, System.Action<GameObject> build)
    {
        // Kept inactive and registered under Prefabs/ so the template never runs in the scene.
        var go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<RectTransform>();
        build(go);
        Resources.AddAsset("Prefabs/" + name, go);
        return go;
    }

    private static CharacterButton Button(CharacterSelect select, CharacterId id)
    {
        // Cells without a character are blanks and are skipped.
        return select.CharacterGrid.AllCharacters.First(b => b.Character != null && b.Character.CharacterId == id);
    }

    private static string Name(string key) => LocalizationManager.Instance.GetText(key, null);

    private static void Unlock(CharacterId id)
    {
        DataManager.Instance.Data.characterData.First(c => c.CharacterId == id).IsUnlocked = true;
    }
    #endregion

    #region C3 Character select
    [Fact]
    public void PlayersJoinMoveLockInCancelAndStartTheLevel()
    {
        // One pad, plus a split layout saved for the system player, so the keyboard acts as two
        // players through SplitLeft and SplitRight.
        var pad = ControllerTests.BootWithPads(1)[0];
        var keyboard = ReInput.controllers.Keyboard;
        ControlsManager.Instance.SaveOrRemoveSplitLayout(new ControlLayout { LayoutType = LayoutType.Split }, ReInput.players.SystemPlayer.id);
        ControlsManager.Instance.AssignSplitLayouts();
        Unlock(CharacterId.Magali);
        var select = OpenCharacterSelect();
        var slots = select.PlayerSlots;

        // Join order is left keyboard half, pad, right keyboard half. The slots get player ids
        // 9999999, 0 and 8, and slot 1 keeps the pad's controller id.
        foreach (var (controller, layout) in new[] { (keyboard, KeyboardLayout.SplitLeft), ((Controller)pad, -1), (keyboard, KeyboardLayout.SplitRight) })
        {
            Tap(controller, "UISubmit", 1f, layout);
            Seconds(0.2f);
        }
        Assert.Equal(new[] { 9999999, 0, 8 }, slots.Take(3).Select(s => s.Player.id));
        Assert.Equal(pad.id, slots[1].ControllerId);

        // Starting on Monica, right three times passes Cebolinha and Cascao, named ??? while
        // locked, and reaches the unlocked Magali. Down reaches Nimbus, and up returns to Magali.
        foreach (var (action, value, id, name) in new[] { ("UIHorizontal", 1f, CharacterId.Cebolinha, "???"), ("UIHorizontal", 1f, CharacterId.Cascao, "???"),
            ("UIHorizontal", 1f, CharacterId.Magali, Name("keyMagali")), ("UIVertical", 1f, CharacterId.Nimbus, "???"), ("UIVertical", -1f, CharacterId.Magali, Name("keyMagali")) })
        {
            Tap(keyboard, action, value, KeyboardLayout.SplitLeft);
            Assert.Equal((id, name), (slots[0].Outline.CurrentCharacter.Character.CharacterId, slots[0].CharacterName.text));
        }

        // Both keyboard halves lock in; then the right half cancels. After the pad locks in, a
        // second submit from the right half leaves it not ready, and the ready panel stays hidden.
        Tap(keyboard, "UISubmit", 1f, KeyboardLayout.SplitLeft);
        Tap(keyboard, "UISubmit", 1f, KeyboardLayout.SplitRight);
        Assert.True(slots[0].IsReady && slots[2].IsReady);
        Tap(keyboard, "UICancel", 1f, KeyboardLayout.SplitRight);
        Tap(pad, "UISubmit");
        Tap(keyboard, "UISubmit", 1f, KeyboardLayout.SplitRight);
        Assert.Equal((true, false), (slots[1].IsReady, slots[2].IsReady));
        Assert.False(select.ReadyPanel.gameObject.activeSelf);

        // A cancel while not ready unassigns the right half's slot. With every remaining player
        // ready, the ready panel appears.
        Tap(keyboard, "UICancel", 1f, KeyboardLayout.SplitRight);
        Assert.False(slots[2].IsAssigned);
        Assert.True(select.ReadyPanel.gameObject.activeSelf);
        // The pad starts the level. PlayersInfo holds the two ready players in slot order, the
        // keyboard player with controller id -1, and the tutorial opens because it has not been
        // played.
        Tap(pad, "UISubmit");
        Seconds(2f);

        var players = GameManager.Instance.PlayersInfo;
        Assert.Equal(new[] { (CharacterId.Magali, 9999999, 0, -1), (CharacterId.Monica, 0, 1, pad.id) },
            players.Select(p => (p.Character.CharacterId, p.PlayerId, p.SlotIndex, p.ControllerId)));
        Assert.Equal(SceneHelper.Tutorial, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void InAFourColumnGridTheBlanksBeforeFennotroWrapOntoTheNextRow()
    {
        ControllerTests.BootWithPads(0);
        var grid = OpenCharacterSelect(4).CharacterGrid;

        // Cells from index 14 in a four-column grid: Jotalhao at row 3, column 2, then two blanks,
        // then Fennotro at row 4, column 1. CharactersArray is indexed [row, column].
        var cells = grid.AllCharacters.Skip(14).Select(b => (b.Character?.CharacterId, b.Row, b.Column));
        Assert.Equal(new (CharacterId?, int, int)[] { (CharacterId.Jotalhao, 3, 2), (null, 3, 3), (null, 4, 0), (CharacterId.Fennotro, 4, 1) }, cells);
        Assert.Same(grid.AllCharacters.Last(), grid.CharactersArray[4, 1]);
    }

    [Fact]
    public void MovingLeftFromTheFirstCellOfARowEndingInEmptyCellsLandsOnItsLastCharacter()
    {
        ControllerTests.BootWithPads(0);
        var keyboard = ReInput.controllers.Keyboard;
        // Seven columns. Submit joins the keyboard player, and down moves from Monica to Jotalhao.
        // Left from there wraps to Fennotro at row 2, column 3.
        var outline = OpenCharacterSelect(7).PlayerSlots[0].Outline;
        Tap(keyboard, "UISubmit");
        Seconds(0.2f);
        Tap(keyboard, "UIVertical", 1f);
        Assert.Equal(CharacterId.Jotalhao, outline.CurrentCharacter.Character.CharacterId);

        Tap(keyboard, "UIHorizontal", -1f);
        Assert.Equal((CharacterId.Fennotro, 2, 3), (outline.CurrentCharacter.Character.CharacterId, outline.CurrentRow, outline.CurrentColumn));
    }
    #endregion

    #region C4 Unlock with relics
    [Fact]
    public void HoldingOnALockedCharacterUnlocksItOnlyWithEnoughRelics()
    {
        ControllerTests.BootWithPads(0);
        var keyboard = ReInput.controllers.Keyboard;
        var select = OpenCharacterSelect();
        // Bidu sits left of the starting cell. Holding submit for 2 s without enough relics
        // neither unlocks it nor opens the unlock panel.
        var bidu = Button(select, CharacterId.Bidu);
        Tap(keyboard, "UISubmit");
        Seconds(0.2f);
        Tap(keyboard, "UIHorizontal", -1f);
        Assert.Same(bidu, select.PlayerSlots[0].Outline.CurrentCharacter);

        keyboard.SetActionValue("UISubmit", 1f);
        Seconds(2f);
        keyboard.SetActionValue("UISubmit", 0f);
        Assert.False(bidu.Character.IsUnlocked || select.UnlockCharacterPanel.activeSelf);

        var data = DataManager.Instance.Data;
        // Two completed quests raise the relics to 5. Leaving Bidu and coming back makes the
        // unlock panel show. While submit is held, the bar is between 0.6 and 0.7 after 1 s, and
        // Bidu unlocks by 1.6 s.
        data.easyData[0].levels[0].quests[0].isComplete = true;
        data.easyData[0].levels[1].quests[0].isComplete = true;
        DataManager.Instance.SaveGame();
        Tap(keyboard, "UIHorizontal", 1f);
        Tap(keyboard, "UIHorizontal", -1f);
        Assert.True(select.UnlockCharacterPanel.activeSelf);
        keyboard.SetActionValue("UISubmit", 1f);
        Seconds(1f);
        Assert.InRange(select.UnlockCharacterPanel.GetComponent<UnlockBar>().Bar.fillAmount, 0.6f, 0.7f);
        Seconds(0.6f);

        Assert.True(bidu.Character.IsUnlocked && bidu.Interactable);
        Assert.True(new WindowsMacFileManager().LoadFile().characterData.First(c => c.CharacterId == CharacterId.Bidu).IsUnlocked);
        // The unlock is saved to disk. Relics stay at 5 while the next price rises to 10, and the
        // text starts with 5/10.
        Assert.Equal((5, 10), (DataManager.Instance.TotalCoins, DataManager.Instance.CoinsForNextCharacter));
        Assert.StartsWith("5/10", select.RelicsText.text);
        Assert.Equal(Name("keyBidu"), select.PlayerSlots[0].CharacterName.text);
    }

    [Fact]
    public void AfterTheTrueEndTheListedCharactersUnlockOneByOne()
    {
        ControllerTests.BootWithPads(0);
        // Queues characters for the unlock animation before unlocking them all, so the panel
        // reveals them one at a time. Cebolinha shows at open, Cascao within 0.7 s, and all within
        // about 10 s more. Input stays blocked until then, and the queue is afterwards null.
        DataManager.Instance.AddCharactersToUnlockAnimation();
        DataHelper.UnlockAllCharacters();

        var select = OpenCharacterSelect();
        Assert.True(Button(select, CharacterId.Cebolinha).Character.IsUnlocked);
        Assert.False(Button(select, CharacterId.Cascao).Character.IsUnlocked);
        Assert.True(GameManager.Instance.AllPlayersInputBlock);
        Seconds(0.7f);
        Assert.True(Button(select, CharacterId.Cascao).Character.IsUnlocked);
        Assert.False(Button(select, CharacterId.Magali).Character.IsUnlocked);

        Seconds(10f);
        Assert.All(select.CharacterGrid.AllCharacters.Where(b => b.Character != null), b => Assert.True(b.Interactable));
        Assert.False(GameManager.Instance.AllPlayersInputBlock);
        Assert.Null(DataManager.Instance.CharsToUnlockAfterTrueEnd);
    }
    #endregion
}
