/*
 * Drives the main menu's level select with keyboard UI actions and checks what it shows, selects
 * and stores. BuildMenu assembles a whole menu canvas from bare components: panels chained through
 * PreviousPanel, arc and level buttons, quest lines and a PanelManager. OpenLevelSelect then
 * presses the difficulty button on that canvas. Each level-select test boots, edits the save or
 * Prefs, and only then opens the menu, so the edits are in place when LevelSelect first fills its
 * tiles. Assertions read LevelSelect.Instance and the event system's current selection, while the
 * quest-container test reads only DataManager's save and quest assets.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using Rewired.Integration.UnityUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job B5: the level select opens on the last arc, browses arcs and levels, selects a level, goes back.
/// </summary>
public class LevelSelectTests : GameTest
{
    #region Scene
    private static Controller Keyboard => ReInput.controllers.Keyboard;
    private static LevelSelect Select => LevelSelect.Instance;
    /// <summary>
    /// The object the event system has selected; most assertions compare it with an arc or level
    /// button's object.
    /// </summary>
    private static GameObject Selected => EventSystem.current.currentSelectedGameObject;

    /// <summary>
    /// Creates an object under parent (or at the scene root for a null parent) at world (x, y)
    /// holding T. A RectTransform is added by hand only when T is not a Graphic, because Graphic
    /// components such as Image and TextMeshProUGUI bring their own.
    /// </summary>
    private static T Ui<T>(string name, Transform parent, float x = 0f, float y = 0f) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0f);
        if (!typeof(Graphic).IsAssignableFrom(typeof(T)))
        {
            go.AddComponent<RectTransform>();
        }
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Panels start inactive. PreviousPanel chains them from difficulty to level select to
    /// character select, and the cancel test walks that chain back.
    /// </summary>
    private static UiPanel Panel(string name, Transform parent, UiPanel previous)
    {
        var panel = Ui<UiPanel>(name, parent);
        panel.gameObject.SetActive(false);
        panel.PreviousPanel = previous;
        return panel;
    }

    private static ArcButton Arc(ArcId arc, Transform parent)
    {
        // Arc buttons form a row at y = 200, spaced 100 units apart by arc value. Horizontal
        // navigation lets UIHorizontal step along the row by position.
        var button = Ui<ArcButton>("Arc " + arc, parent, 100f * (int)arc, 200f);
        button.Arc = arc;
        button.navigation = new Navigation { mode = Navigation.Mode.Horizontal };
        button.ArcImage = Ui<Image>("Image", button.transform);
        button.NormalBorder = Ui<Image>("Border", button.transform);
        button.HighlightBorder = Ui<Image>("Highlight", button.transform);
        button.DarkEffect = Ui<Image>("Dark", button.transform);
        return button;
    }

    private static LevelButton Level(int index, Transform parent, UiPanel nextPanel)
    {
        // Level buttons form their own row far below the arcs at y = -1000, so horizontal moves
        // stay inside one row.
        var button = Ui<LevelButton>("Level " + index, parent, 100f * index, -1000f);
        button.navigation = new Navigation { mode = Navigation.Mode.Horizontal };
        button.ScreenshotImage = Ui<Image>("Screenshot", button.transform);
        button.LockedImage = Ui<Image>("Locked", button.transform);
        button.NormalBorder = Ui<Image>("Border", button.transform);
        button.HighlightBorder = Ui<Image>("Highlight", button.transform);
        button.DarkEffect = Ui<Image>("Dark", button.transform);
        // Three relic slots per level, matching the three quest flags the first test reads back on
        // level 0.
        button.Relics = Enumerable.Range(0, 3).Select(i =>
        {
            var relic = Ui<BunnyRelicUI>("Relic " + i, button.transform);
            relic.BunnyRelicBorder = Ui<Image>("Relic Border", relic.transform);
            relic.BunnyRelicComplete = Ui<Image>("Relic Complete", relic.transform);
            return relic;
        }).ToList();
        // Submitting a level calls OnLevelSelected with the character-select panel as the panel to
        // open next.
        button.onClick.AddListener(() => button.OnLevelSelected(nextPanel));
        return button;
    }

    private static QuestUI Quest(int index, Transform parent, Material complete)
    {
        var quest = Ui<QuestUI>("Quest " + index, parent);
        quest.QuestName = Ui<TextMeshProUGUI>("Name", quest.transform);
        quest.QuestDescription = Ui<TextMeshProUGUI>("Description", quest.transform);
        // Each quest gets its own incomplete material but all share one complete material. A test
        // can therefore tell completion by comparing QuestName.fontMaterial with CompleteMaterial.
        quest.IncompleteMaterial = new Material();
        quest.CompleteMaterial = complete;
        return quest;
    }

    /// <summary>
    /// After the boot, builds the main menu's canvas: a difficulty panel whose button (scene wiring:
    /// ChangeDifficulty, then NextPanel) opens the level select (arc buttons, five level buttons, quest
    /// lines, texts), a character-select panel after it, the PanelManager with the arc backgrounds and
    /// the event system with the button as its first selected; runs two frames.
    /// </summary>
    private static List<SpriteRenderer> BuildMenu(Difficulty difficulty = Difficulty.Easy)
    {
        // These flags are set before any menu component exists, so they are already in place when
        // PanelManager and LevelSelect start.
        Prefs.Instance.IntroCinematicPlayed = true;
        Prefs.Instance.TutorialPlayed = true;
        Prefs.Instance.LevelSelectTutorialPlayed = true;
        GameManager.Instance.FirstPlay = false;

        var events = new GameObject("EventSystem");
        var eventSystem = events.AddComponent<EventSystem>();
        // Turns Rewired's UI actions (UISubmit, UIHorizontal, UIVertical, UICancel) into
        // event-system navigation and submits, which every Tap below relies on.
        events.AddComponent<RewiredStandaloneInputModule>();
        var canvas = Ui<Canvas>("Main Menu Canvas", null).transform;

        var difficultyPanel = Panel("02 Panel Difficulty", canvas, null);
        var levelPanel = Panel("03 Panel Level Select", canvas, difficultyPanel);
        levelPanel.HasCustomBackAction = true;
        var characterPanel = Panel("04 Panel Character Select", canvas, levelPanel);
        var button = Ui<Button>("Button " + difficulty, difficultyPanel.transform);
        // Listeners run in the order they were added. The difficulty is set before NextPanel opens
        // the level select, so the select reads that difficulty's save (Normal in the first test).
        button.onClick.AddListener(() => PanelManager.Instance.ChangeDifficulty((int)difficulty));
        button.onClick.AddListener(() => PanelManager.Instance.NextPanel(levelPanel));
        // Selected first, so the first UISubmit in OpenLevelSelect presses this button.
        eventSystem.firstSelectedGameObject = button.gameObject;

        // Added to the still-inactive level panel, so LevelSelect's enable logic waits until
        // NextPanel activates the panel.
        var select = levelPanel.gameObject.AddComponent<LevelSelect>();
        select.LevelSettings = Resources.Load<LevelSettings>("Settings/Level Settings");
        // Arcs are built in ArcId order, so Arcs[1] is Arc2, as the first test expects.
        select.Arcs = new[] { ArcId.Arc1, ArcId.Arc2, ArcId.Arc3, ArcId.Arc4 }.Select(a => Arc(a, levelPanel.transform)).ToList();
        select.Levels = Enumerable.Range(0, 5).Select(i => Level(i, levelPanel.transform, characterPanel)).ToList();
        var complete = new Material();
        select.Quests = Enumerable.Range(0, 3).Select(i => Quest(i, levelPanel.transform, complete)).ToList();
        select.LevelText = Ui<TextMeshProUGUI>("Level Text", levelPanel.transform);

        // The manager object stays inactive while its fields are filled, so Unity runs its Awake
        // and OnEnable only after every reference is set.
        var managerObject = new GameObject("Panel Manager");
        managerObject.SetActive(false);
        var manager = managerObject.AddComponent<PanelManager>();
        manager.FirstPanel = difficultyPanel;
        manager.LevelSelectPanel = levelPanel;
        manager.CharacterSelectPanel = characterPanel;
        manager.BackLabel = Ui<CanvasGroup>("Back Label", canvas);
        manager.OkLabel = Ui<CanvasGroup>("Ok Label", canvas);
        manager.UiBunnyLeft = new GameObject("Bunny Left").transform;
        manager.UiBunnyRight = new GameObject("Bunny Right").transform;
        manager.ControllerRecommended = Ui<CanvasGroup>("Controller Recommended", canvas);
        manager.whiteBackground = Ui<Image>("White Background", canvas);
        manager.controllerRecommendedText = Ui<TextMeshProUGUI>("Controller Recommended Text", canvas);
        // The sky renderer of each of the four arc backgrounds is returned, so tests can read
        // which one is shown from its alpha: 1 for the current arc, 0 for the others.
        var backgrounds = new List<SpriteRenderer>();
        manager.ArcImagesTr = Enumerable.Range(1, 4).Select(i =>
        {
            var arc = new GameObject("Arc " + i + " Background").transform;
            var sprite = new GameObject("Sky");
            sprite.transform.SetParent(arc);
            backgrounds.Add(sprite.AddComponent<SpriteRenderer>());
            return arc;
        }).ToList();
        manager.ArcImages = new List<Image>();
        managerObject.SetActive(true);
        // Two frames let the new components start and the first selection apply.
        Frames(2);
        return backgrounds;
    }

    /// <summary>
    /// Builds the main menu and presses the difficulty button.
    /// </summary>
    private static List<SpriteRenderer> OpenLevelSelect(Difficulty difficulty = Difficulty.Easy)
    {
        var backgrounds = BuildMenu(difficulty);
        // Presses the difficulty button. The 0.6 s wait lets the panel change finish before any
        // assertion runs.
        Tap(Keyboard, "UISubmit");
        Seconds(0.6f);
        return backgrounds;
    }

    /// <summary>
    /// The save's own level objects for an arc at a difficulty. Tests edit them in place before
    /// opening the select, so the select reads the edits.
    /// </summary>
    private static LevelData[] Levels(ArcId arc, Difficulty difficulty = Difficulty.Easy)
    {
        return DataHelper.GetArcData(DataManager.Instance.Data, arc, difficulty).levels;
    }
    #endregion

    #region B5 Level select
    [Fact]
    public void OpeningSelectsTheLastArcAndFillsItsTilesFromTheSaveOfTheDifficulty()
    {
        Boot();
        Prefs.Instance.LastSelectedArc = ArcId.Arc2;
        var levels = Levels(ArcId.Arc2, Difficulty.Normal);
        // Arc2 on Normal: level 0 complete, level 1 unlocked, and quests 0 and 2 of level 0
        // complete. Traced through the assertions below: tiles 0 and 1 interactable, tiles 2 to 4
        // locked, relics true, false, true, and only the second sky visible.
        levels[0].isComplete = levels[1].isUnlocked = true;
        levels[0].quests[0].isComplete = levels[0].quests[2].isComplete = true;

        var backgrounds = OpenLevelSelect(Difficulty.Normal);

        Assert.Same(Select.Arcs[1].gameObject, Selected);
        Assert.True(Select.IsSelectingArc);
        Assert.Equal("Arc 2", Select.LevelText.text);
        Assert.Equal(new[] { true, true, false, false, false }, Select.Levels.Select(l => l.IsInteractable()));
        Assert.Equal(new[] { false, false, true, true, true }, Select.Levels.Select(l => l.LockedImage.gameObject.activeSelf));
        Assert.Equal(new[] { true, false, true }, Select.Levels[0].Relics.Select(r => r.BunnyRelicComplete.gameObject.activeSelf));
        Assert.Equal("SCN_L07_I06", Select.Levels[1].Info.sceneName);
        Assert.Equal(new[] { 0f, 1f, 0f, 0f }, backgrounds.Select(b => b.color.a));
        Assert.All(Select.Quests, q => Assert.False(q.gameObject.activeSelf));
    }

    [Fact]
    public void MovingBetweenArcsRefillsTheTilesAndChangesTheBackground()
    {
        Boot();
        // Only this level gets the flag. The expected row true, false, true, false, false shows
        // tile 0 interactable as well, from the save's own data.
        Levels(ArcId.Arc3)[2].isUnlocked = true;
        var backgrounds = OpenLevelSelect();

        // From the opening arc, Arc1, two right presses reach Arc3.
        Tap(Keyboard, "UIHorizontal");
        Tap(Keyboard, "UIHorizontal");
        Seconds(0.6f);

        Assert.Same(Select.Arcs[2].gameObject, Selected);
        Assert.Equal((ArcId.Arc3, "Arc 3"), (Select.CurrentArc, Select.LevelText.text));
        Assert.Equal(new[] { false, false, true, false }, Select.Arcs.Select(a => a.IsChosen));
        Assert.Equal(new[] { true, false, true, false, false }, Select.Levels.Select(l => l.IsInteractable()));
        Assert.Equal("SCN_L11_I10", Select.Levels[0].Info.sceneName);
        Assert.Equal(new[] { 0f, 0f, 1f, 0f }, backgrounds.Select(b => b.color.a));
        // Browsing alone leaves the stored arc at Arc1; only a submit stores it, as the next test
        // shows.
        Assert.Equal(ArcId.Arc1, Prefs.Instance.LastSelectedArc);
    }

    [Fact]
    public void SubmitConfirmsTheArcStoresItAndSelectsTheLastPlayedLevel()
    {
        Boot();
        Levels(ArcId.Arc2)[3].isUnlocked = true;
        Prefs.Instance.LastSelectedLevel = 3;
        OpenLevelSelect();

        // Right moves to Arc2 and submit confirms it. The last played level, 3, is unlocked there,
        // so it is selected, and every arc except the chosen one gets the dark effect.
        Tap(Keyboard, "UIHorizontal");
        Tap(Keyboard, "UISubmit");

        Assert.Same(Select.Levels[3].gameObject, Selected);
        Assert.True(Select.IsSelectingLevel && !Select.IsSelectingArc);
        Assert.Equal(ArcId.Arc2, Prefs.Instance.LastSelectedArc);
        Assert.Equal(new[] { true, false, true, true }, Select.Arcs.Select(a => a.DarkEffect.gameObject.activeSelf));
        Assert.Equal("Stage 9", Select.LevelText.text);
    }

    [Fact]
    public void DownConfirmsTheArcOnTheFirstUnlockedLevelWhenTheLastPlayedIsLocked()
    {
        Boot();
        // Level 3 of Arc1 is locked here, so confirming the arc falls back to level 0, the first
        // unlocked level.
        Prefs.Instance.LastSelectedLevel = 3;
        OpenLevelSelect();

        // A value of -1 taps UIVertical in its negative direction (down), which also confirms the
        // arc.
        Tap(Keyboard, "UIVertical", -1f);

        Assert.Same(Select.Levels[0].gameObject, Selected);
        Assert.True(Select.IsSelectingLevel);
    }

    [Fact]
    public void MovingBetweenLevelsShowsTheNameAndTheThreeQuestsAndSkipsLockedLevels()
    {
        Boot();
        var level = Levels(ArcId.Arc1)[2];
        level.isUnlocked = true;
        level.quests[1].isComplete = true;
        OpenLevelSelect();
        // Submit confirms Arc1 on level 0. One right press then passes over the locked level 1 and
        // lands on the unlocked level 2.
        Tap(Keyboard, "UISubmit");

        Tap(Keyboard, "UIHorizontal");

        Assert.Same(Select.Levels[2].gameObject, Selected);
        Assert.Equal("Stage 3", Select.LevelText.text);
        Assert.Equal(new[] { "Quest 1", "Quest 2", "Quest 3" }, Select.Quests.Select(q => q.QuestName.text));
        Assert.Equal(new[] { "Quest Level Complete Descr", "Quest Divide Conquer Descr", "Quest No Basic Melee Dmg Descr" },
            Select.Quests.Select(q => q.QuestDescription.text));
        // Only quest 1 was marked complete, so only its name uses the shared complete material.
        Assert.Equal(new[] { false, true, false }, Select.Quests.Select(q => q.QuestName.fontMaterial == q.CompleteMaterial));
        Assert.All(Select.Quests, q => Assert.True(q.gameObject.activeSelf));
    }

    [Fact]
    public void SubmitOnALevelSetsItInTheGameManagerOpensTheNextPanelAndTheReturnHighlightsIt()
    {
        Boot();
        Prefs.Instance.LastSelectedArc = ArcId.Arc2;
        Prefs.Instance.LastSelectedLevel = 1;
        Levels(ArcId.Arc2)[1].isUnlocked = Levels(ArcId.Arc2)[2].isUnlocked = true;
        OpenLevelSelect();
        var levelPanel = PanelManager.Instance.LevelSelectPanel;

        // The first submit confirms Arc2 on the last played level 1; the second submit selects
        // that level.
        Tap(Keyboard, "UISubmit");
        Tap(Keyboard, "UISubmit");

        var game = GameManager.Instance;
        Assert.Equal(("SCN_L07_I06", ArcId.Arc2, 1, 6), (game.SelectedSceneName, game.SelectedArc, game.SelectedLevelIndex, game.SelectedLevelNumber));
        Assert.Same(PanelManager.Instance.CharacterSelectPanel, PanelManager.Instance.CurrentActivePanel);
        Assert.True(PanelManager.Instance.CharacterSelectPanel.gameObject.activeSelf);
        Assert.False(levelPanel.gameObject.activeSelf);
        Assert.True(Select.HighlightLevelOnEnable);

        // Returning from the level with HighlightLevelOnEnable set: the rebuilt menu opens
        // straight on level 1 rather than on the arcs, and one right press reaches the unlocked
        // level 2.
        game.LoadLevelSelect();
        Seconds(2f);
        BuildMenu();
        Assert.Same(Select.Levels[1].gameObject, Selected);
        Tap(Keyboard, "UIHorizontal");
        Assert.Same(Select.Levels[2].gameObject, Selected);
    }

    [Fact]
    public void UpOrCancelGoesBackToTheArcsAndCancelThereToThePreviousPanel()
    {
        Boot();
        OpenLevelSelect();
        Tap(Keyboard, "UISubmit");

        // A UIVertical tap without a value goes up, back to the arcs, and hides the quest lines.
        Tap(Keyboard, "UIVertical");
        Assert.Same(Select.Arcs[0].gameObject, Selected);
        Assert.True(Select.IsSelectingArc && !Select.IsSelectingLevel);
        Assert.All(Select.Quests, q => Assert.False(q.gameObject.activeSelf));

        // Cancel from a level also returns to the arc row instead of leaving the panel.
        Tap(Keyboard, "UISubmit");
        Tap(Keyboard, "UICancel");
        Assert.Same(Select.Arcs[0].gameObject, Selected);
        Assert.True(Select.IsSelectingArc);

        // Cancel on the arc row leaves the panel for its PreviousPanel, the difficulty panel.
        Tap(Keyboard, "UICancel");
        Assert.Same(PanelManager.Instance.FirstPanel, PanelManager.Instance.CurrentActivePanel);
        Assert.True(PanelManager.Instance.FirstPanel.gameObject.activeSelf);
        Assert.False(PanelManager.Instance.LevelSelectPanel.gameObject.activeSelf);
    }
    #endregion

    #region Quest containers
    /// <summary>
    /// For each of Easy, Normal and Hard, the save holds 60 quest slots over 20 levels (the
    /// container check below gives the level indexes). Slots whose index is not a multiple of 3
    /// must match their asset's type and coins; the first slot of each level is not compared. The
    /// assets carry 120 distinct ids in all.
    /// </summary>
    [Fact]
    public void ANewSaveTakesEveryLevelsQuestSlotsFromItsContainerWithIdsFoundAcrossDifficulties()
    {
        Boot();
        var data = DataManager.Instance;

        foreach (var difficulty in new[] { Difficulty.Easy, Difficulty.Normal, Difficulty.Hard })
        {
            var quests = DataHelper.GetAllDifficultyQuests(DataHelper.GetAllArcsData(data.Data, difficulty));
            Assert.Equal(60, quests.Length);
            // With i % 3 != 0 the loop keeps the second and third slot of each level, for example
            // indexes 1, 2, 4, 5 and so on.
            foreach (var slot in quests.Where((q, i) => i % 3 != 0))
            {
                var asset = DataHelper.GetQuestAssetById(slot.id, data.QuestAssets);
                Assert.Equal((slot.type, slot.coins), (asset.Type, asset.Coins));
            }
            // One quest container per level index, 0 to 19, for each difficulty.
            Assert.Equal(Enumerable.Range(0, 20), data.GetQuests(difficulty).Select(c => c.LevelIndex).OrderBy(i => i));
        }
        Assert.Equal(120, data.QuestAssets.Select(q => q.Id).Distinct().Count());
    }
    #endregion
}
