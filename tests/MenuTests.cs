/*
 * Drives the main menu from the keyboard. Each test boots, builds the menu scene with OpenMenu,
 * presses or holds UI actions, then asserts which panels are active and what is selected. It also
 * checks what reached prefs, the audio engine, the screen and the scene manager. OpenMenu builds
 * the canvas inactive and activates it only once every field and listener is wired, so the
 * PanelManager and panels wake fully set up. Each panel keeps a PreviousPanel link, which the
 * tests expect Cancel to return to, and button listeners call the manager's navigation methods.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using Rewired.Integration.UnityUI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs B1-B4 and B6: the main menu's panels, difficulty, settings, credits and exit, driven by UI
/// actions pressed on the keyboard.
/// </summary>
public class MenuTests : GameTest
{
    #region Scene
    /// <summary>
    /// The handles tests assert on, returned by OpenMenu.
    /// </summary>
    private sealed class Menu
    {
        public PanelManager Manager;
        public RewiredStandaloneInputModule Module;
        public MmTextButton[] Difficulties;
        public SettingsMenu Settings;
        public MmTabToggle Tab;
        public CreditsPanel CreditsPanel;
        public TextMeshProUGUI BackText;
    }

    private static Keyboard Keys => ReInput.controllers.Keyboard;

    /// <summary>
    /// A value of -1 is used for down on Vertical and left on Horizontal.
    /// </summary>
    private static void Press(string action, float value = 1f) => Tap(Keys, action, value);

    private static void Down(int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Press(UIActions.Vertical, -1f);
        }
    }

    /// <summary>
    /// Holds the action for the given time, then releases it and runs one frame so the release is
    /// seen.
    /// </summary>
    private static void Hold(string action, float seconds)
    {
        Keys.SetActionValue(action, 1f);
        Seconds(seconds);
        Keys.SetActionValue(action, 0f);
        Frames(1);
    }

    private static GameObject Ui(string name, Transform parent, float y = 0f)
    {
        var go = new GameObject(name);
        // The RectTransform is added before parenting so the object is a UI element when it joins
        // the canvas.
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent);
        // Buttons are stacked 50 units apart downwards. The bunny positions checked in the tests
        // carry this y.
        go.transform.localPosition = new Vector3(0f, y, 0f);
        return go;
    }

    private static TextMeshProUGUI Label(string name, Transform parent, float y = 0f)
    {
        var label = Ui(name, parent, y).AddComponent<TextMeshProUGUI>();
        label.text = name;
        return label;
    }

    private static UiPanel Panel(string name, Transform parent, UiPanel previous, bool active = false)
    {
        var panel = Ui(name, parent).AddComponent<UiPanel>();
        panel.PreviousPanel = previous;
        panel.SelectFirstChild = true;
        // Panels start inactive unless asked otherwise, so only the first panel is shown at
        // startup.
        panel.gameObject.SetActive(active);
        return panel;
    }

    private static MmTextButton Button(string text, UiPanel panel, float y, UnityAction onClick)
    {
        var button = Label(text, panel.transform, y).gameObject.AddComponent<MmTextButton>();
        button.onClick.AddListener(onClick);
        return button;
    }

    private static T Control<T>(string name, UiPanel panel, float y) where T : Selectable => Ui(name, panel.transform, y).AddComponent<T>();

    private static MmSelectableOption Option(string name, UiPanel panel, float y)
    {
        var option = Control<MmSelectableOption>(name, panel, y);
        option.LabelText = Label(name + " Label", option.transform);
        option.OptionText = Label(name + " Value", option.transform);
        // Empty arrays, so options and sliders have no extra images to recolour.
        option.Components = new Image[0];
        return option;
    }

    /// <summary>
    /// Builds the main-menu scene after the boot (its Prefs object started, so its first-run defaults
    /// are in): the EventSystem with the Rewired module, then the canvas with the PanelManager, its
    /// labels and overlay, and the panels with their controls, wired as the scene wires them (the
    /// credits roll on its own object, which stays active beside its panel); runs two frames.
    /// </summary>
    private static Menu OpenMenu(bool firstPlay = false)
    {
        // Set before the canvas wakes, so the manager sees the first-play flag on startup.
        GameManager.Instance.FirstPlay = firstPlay;
        var systemObject = new GameObject("EventSystem");
        // The event system stays inactive while its Rewired module is added, so both wake
        // together.
        systemObject.SetActive(false);
        var eventSystem = systemObject.AddComponent<EventSystem>();
        var menu = new Menu { Module = systemObject.AddComponent<RewiredStandaloneInputModule>() };
        systemObject.SetActive(true);

        var root = new GameObject("Canvas");
        root.SetActive(false);
        var manager = menu.Manager = root.AddComponent<PanelManager>();
        manager.UiBunnyLeft = Ui("Bunny Left", root.transform).transform;
        manager.UiBunnyRight = Ui("Bunny Right", root.transform).transform;
        manager.BackLabel = Ui("Back Label", root.transform).AddComponent<CanvasGroup>();
        menu.BackText = manager.BackLabel.gameObject.AddComponent<TextMeshProUGUI>();
        manager.BackLabel.gameObject.AddComponent<LocalizationText>().Key = "keyBack";
        manager.OkLabel = Ui("Ok Label", root.transform).AddComponent<CanvasGroup>();
        manager.PunchTime = 0.2f;
        manager.ArcImages = new List<Image>();
        manager.ArcImagesTr = new List<Transform>();
        manager.ControllerRecommended = Ui("Controller Recommended", root.transform).AddComponent<CanvasGroup>();
        manager.whiteBackground = Ui("White Background", root.transform).AddComponent<Image>();
        manager.controllerRecommendedText = Label("Controller Recommended Text", manager.ControllerRecommended.transform);

        var main = manager.FirstPanel = Panel("01 Panel Main Menu", root.transform, null, true);
        var modes = Panel("01a Game Modes", root.transform, main);
        var options = Panel("01b Panel Options", root.transform, main);
        var creditsPanel = Panel("02 Credits", root.transform, main);
        var levelSelect = manager.LevelSelectPanel = Panel("03 Level Select", root.transform, modes);
        levelSelect.gameObject.AddComponent<LevelSelect>();
        var characterSelect = manager.CharacterSelectPanel = Panel("04 Character Select", root.transform, levelSelect);

        // Play is selected first, and its listener opens the game-modes panel.
        eventSystem.firstSelectedGameObject = Button("Play", main, 0f, () => manager.NextPanel(modes)).gameObject;
        Button("Options", main, -50f, () => manager.NextPanel(options));
        Button("Credits", main, -100f, () => manager.NextPanel(creditsPanel));
        Button("Exit", main, -150f, manager.ExitGame);

        menu.Difficulties = new MmTextButton[3];
        for (int i = 0; i < 3; i++)
        {
            // The for loop shares one variable across iterations, so each closure needs its own
            // copy of the index.
            int difficulty = i;
            menu.Difficulties[i] = Button(((Difficulty)i).ToString(), modes, -50f * i, () =>
            {
                manager.ChangeDifficulty(difficulty);
                manager.NextPanel(levelSelect);
            });
            // Each difficulty button gets a lock for its own difficulty. The B2 test shows it
            // becomes interactable once the previous difficulty's levels are complete.
            menu.Difficulties[i].gameObject.AddComponent<ButtonLock>().Difficulty = (Difficulty)i;
        }

        var settings = menu.Settings = options.gameObject.AddComponent<SettingsMenu>();
        settings.MusicVolume = Control<MmSlider>("Music", options, 0f);
        settings.SFXVolume = Control<MmSlider>("SFX", options, -50f);
        foreach (var slider in new[] { settings.MusicVolume, settings.SFXVolume })
        {
            slider.Text = Label(slider.name + " Label", slider.transform);
            slider.Components = new Image[0];
        }
        settings.DisplayMode = Option("Display Mode", options, -100f);
        // Display-mode values are localized, which is why the language test expects "Windowed
        // (es)".
        settings.DisplayMode.HasLocalizedValues = true;
        settings.Resolution = Option("Resolution", options, -150f);
        settings.Language = Option("Language", options, -200f);
        menu.Tab = Control<MmTabToggle>("Video Tab", options, 50f);
        menu.Tab.TabContent = Ui("Video Page", options.transform);
        menu.Tab.OffText = Ui("Tab Off", menu.Tab.transform).AddComponent<Text>();
        menu.Tab.OnText = Ui("Tab On", menu.Tab.transform).AddComponent<Text>();

        var credits = menu.CreditsPanel = Ui("Credits", root.transform).AddComponent<CreditsPanel>();
        credits.gameObject.AddComponent<CanvasGroup>();
        // Credits handle their own back action. Selecting the panel starts the roll and
        // deselecting it disables the roll.
        creditsPanel.HasCustomBackAction = true;
        creditsPanel.OnPanelSelectedEvent = new UnityEvent();
        creditsPanel.OnPanelSelectedEvent.AddListener(credits.StartPanel);
        creditsPanel.OnPanelDeselectedEvent = new UnityEvent();
        creditsPanel.OnPanelDeselectedEvent.AddListener(credits.Disable);
        credits.ConfirmLabel = manager.OkLabel.gameObject.AddComponent<TextMeshProUGUI>();
        credits.panel = (RectTransform)Ui("Credits Roll", credits.transform).transform;
        (credits.NormalSpeed, credits.AcceleratedSpeed, credits.EndPosition) = (100f, 1000f, 1000f);

        characterSelect.HasCustomBackAction = true;
        var back = manager.CharacterSelectBackButton = Ui("Back Hold", characterSelect.transform).AddComponent<HoldButtonAction>();
        back.ButtonActionName = UIActions.Cancel;
        // The back action needs Cancel held for 0.5 s; the tests hold it for 0.8 s.
        back.ActionTime = 0.5f;
        back.OnAction = new UnityEvent();
        back.OnAction.AddListener(() => manager.PreviousPanel(characterSelect.PreviousPanel));

        root.SetActive(true);
        Frames(2);
        return menu;
    }

    private static string Selected => EventSystem.current.currentSelectedGameObject?.name;

    /// <summary>
    /// FindObjectsOfType skips inactive objects, so this lists only panels currently shown.
    /// </summary>
    private static string[] ActivePanels => Object.FindObjectsOfType<UiPanel>().Select(p => p.name).ToArray();
    #endregion

    #region B1 Panels
    [Theory]
    [InlineData(true, false, "01 Panel Main Menu")]
    [InlineData(false, true, "04 Character Select")]
    public void TheStartPanelFollowsTheGameManagerFlagsOnceAndTheNextMenuLoadOpensTheMainMenu(bool levelSelectInTutorial, bool characterSelect, string panel)
    {
        Boot();
        var gameManager = GameManager.Instance;
        // The first case sets level-select-on-load along with the tutorial and input-block flags;
        // the second asks for character select.
        gameManager.LevelSelectOnSceneLoad = gameManager.GameplayTutorialStage = gameManager.AllPlayersInputBlock = levelSelectInTutorial;
        gameManager.CharacterSelectOnSceneLoad = characterSelect;
        Prefs.Instance.CharacterSelectTutorialPlayed = true;

        var menu = OpenMenu();

        Assert.Equal(new[] { panel }, ActivePanels);
        Assert.Equal(panel, menu.Manager.CurrentActivePanel.name);
        // Opening the menu consumes the one-shot flags, so the next main-menu load shows the main
        // panel.
        Assert.False(gameManager.AllPlayersInputBlock || gameManager.LevelSelectOnSceneLoad);

        gameManager.LoadMainMenu();
        Seconds(2f);
        OpenMenu();
        Assert.Equal(new[] { "01 Panel Main Menu" }, ActivePanels);
    }

    [Fact]
    public void TheFirstStartShowsTheControllerOverlayThenEnablesTheMenuInput()
    {
        Boot();
        var menu = OpenMenu(firstPlay: true);

        Assert.True(menu.Manager.ControllerRecommended.gameObject.activeSelf);
        // While the controller overlay shows, the input module is disabled, so Submit does not
        // navigate.
        Assert.False(menu.Module.enabled);
        Press(UIActions.Submit);
        Assert.Equal(new[] { "01 Panel Main Menu" }, ActivePanels);

        // After 4.1 s the overlay and white background are gone, input is on and FirstPlay is
        // cleared.
        Seconds(4.1f);
        Assert.False(menu.Manager.ControllerRecommended.gameObject.activeSelf || menu.Manager.whiteBackground.gameObject.activeSelf);
        Assert.True(menu.Module.enabled);
        Assert.False(GameManager.Instance.FirstPlay);
        Press(UIActions.Submit);
        Assert.Equal(new[] { "01a Game Modes" }, ActivePanels);
    }

    [Fact]
    public void LevelSelectGoesToCharacterSelectUntilTheTutorialIsPlayedAndToTheIntroUntilItIsWatched()
    {
        Boot();
        Prefs.Instance.IntroCinematicPlayed = true;
        Prefs.Instance.CharacterSelectTutorialPlayed = true;
        var menu = OpenMenu();

        // Play, then the first difficulty. Character select opens in the gameplay tutorial stage
        // with both labels shown.
        Press(UIActions.Submit);
        Press(UIActions.Submit);
        Assert.Equal(new[] { "04 Character Select" }, ActivePanels);
        Assert.True(GameManager.Instance.GameplayTutorialStage);
        Assert.True(menu.Manager.BackLabel.gameObject.activeSelf && menu.Manager.OkLabel.gameObject.activeSelf);

        // Holding Cancel past the 0.5 s action time returns to the main menu with Play selected.
        Hold(UIActions.Cancel, 0.8f);
        Assert.Equal(new[] { "01 Panel Main Menu" }, ActivePanels);
        Assert.Equal("Play", Selected);
        Assert.False(menu.Manager.BackLabel.gameObject.activeSelf);

        // With the intro unwatched, the same two presses load the intro cinematic scene within 2
        // s.
        Prefs.Instance.IntroCinematicPlayed = false;
        Press(UIActions.Submit);
        Press(UIActions.Submit);
        Seconds(2f);
        Assert.Equal("SCN_IntroCinematics", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheBunniesMarkTheSelectedButtonAndCancelGoesBackToItsPanel()
    {
        Boot();
        var menu = OpenMenu();

        // One step down selects Options at y = -50. The bunnies sit at x = -15 and 85 on that row,
        // at z = -10.
        Down();
        Seconds(0.3f);
        Assert.Equal("Options", Selected);
        Assert.Equal(new Vector3(-15f, -50f, -10f), menu.Manager.UiBunnyLeft.localPosition);
        Assert.Equal(new Vector3(85f, -50f, -10f), menu.Manager.UiBunnyRight.localPosition);
        Assert.True(menu.Manager.UiBunnyLeft.gameObject.activeSelf);

        Press(UIActions.Submit);
        Assert.Equal(new[] { "01b Panel Options" }, ActivePanels);
        Assert.True(menu.Manager.BackLabel.gameObject.activeSelf);

        // Cancel returns to the main menu with Options still selected, hiding Back but keeping Ok.
        Press(UIActions.Cancel);
        Assert.Equal(new[] { "01 Panel Main Menu" }, ActivePanels);
        Assert.Equal("Options", Selected);
        Assert.False(menu.Manager.BackLabel.gameObject.activeSelf);
        Assert.True(menu.Manager.OkLabel.gameObject.activeSelf);
    }
    #endregion

    #region B2 Difficulty
    [Fact]
    public void EachDifficultyUnlocksWhenThePreviousIsCompleteAndNormalCanThenBeChosen()
    {
        Boot();
        var menu = OpenMenu();
        var data = DataManager.Instance.Data;
        bool[] Unlocked() => menu.Difficulties.Select(d => d.interactable).ToArray();

        Press(UIActions.Submit);
        // At first only Easy is interactable.
        Assert.Equal(new[] { true, false, false }, Unlocked());

        // Completing every Easy level unlocks Normal, and then completing every Normal level
        // unlocks Hard. Cancel and Submit reopen the panel so the locks are re-checked.
        foreach (var arcs in new[] { data.easyData, data.normalData })
        {
            Press(UIActions.Cancel);
            foreach (var level in arcs.SelectMany(a => a.levels))
            {
                level.isComplete = true;
            }
            Press(UIActions.Submit);
            Assert.Equal(new[] { true, true, arcs == data.normalData }, Unlocked());
        }

        // Down then Submit chooses the second button, Normal.
        Down();
        Press(UIActions.Submit);
        Assert.Equal(Difficulty.Normal, GameManager.Instance.SelectedDifficulty);
    }
    #endregion

    #region B3 Settings
    [Fact]
    public void TheSettingsReachTheAudioTheScreenAndTheTextsAndAreSavedOnClose()
    {
        Boot();
        var menu = OpenMenu();
        Down();
        Press(UIActions.Submit);
        Assert.Equal("Music", Selected);
        Assert.Equal(50f, AkSoundEngine.RtpcValues["Music_Volume"]);
        Assert.Equal("1920 x 1080", menu.Settings.Resolution.OptionText.text);

        // Holding right for 0.5 s raises the music volume from 50 to 75 in the audio engine, but
        // prefs keep 50 until the panel closes.
        Hold(UIActions.Horizontal, 0.5f);
        Assert.Equal(75f, AkSoundEngine.RtpcValues["Music_Volume"], 0);
        Assert.Equal(50, Prefs.Instance.BgmVolume);

        // Up from Music reaches the tab at y = 50, which turns on and shows its page.
        Press(UIActions.Vertical, 1f);
        Assert.True(menu.Tab.isOn && menu.Tab.TabContent.activeSelf);
        Assert.Equal(0f, menu.Tab.OffText.color.a);

        // Three steps down from the tab select Display Mode; right changes it. The next row down
        // is Resolution, where left picks 1600 x 900 windowed.
        Down(3);
        Press(UIActions.Horizontal);
        Down();
        Press(UIActions.Horizontal, -1f);
        Assert.Equal((1600, 900, false), (Screen.width, Screen.height, Screen.fullScreen));

        Down();
        // On Language, right switches to Spanish, and the Back label and display-mode value are
        // re-translated.
        Press(UIActions.Horizontal);
        Assert.Equal("Back (es)", menu.BackText.text);
        Assert.Equal("Windowed (es)", menu.Settings.DisplayMode.OptionText.text);

        // Closing the panel saves the volume and language to prefs.
        Press(UIActions.Cancel);
        Assert.Equal((75, Language.Español), (Prefs.Instance.BgmVolume, Prefs.Instance.Language));
    }
    #endregion

    #region B4 Credits
    [Fact]
    public void TheCreditsRollFasterWhileSubmitIsHeldEndOnTheFirstPanelAndCancelReturnsAtOnceOnlyWhileTheyRoll()
    {
        Boot();
        var menu = OpenMenu();
        var roll = menu.CreditsPanel.panel;
        Down(2);
        Press(UIActions.Submit);
        // While the credits roll, the Ok label reads "Speed Up".
        Assert.Equal("Speed Up", menu.CreditsPanel.ConfirmLabel.text);

        Seconds(1f);
        Assert.InRange(roll.localPosition.y, 90f, 130f);
        Hold(UIActions.Submit, 0.5f);
        Assert.InRange(roll.localPosition.y, 580f, 650f);

        // The roll reaches its end, returns to the main menu, resets to 0 and restores the
        // "Confirm" label.
        Seconds(4f);
        Assert.Equal(new[] { "01 Panel Main Menu" }, ActivePanels);
        Assert.Equal(0f, roll.localPosition.y);
        Assert.Equal("Confirm", menu.CreditsPanel.ConfirmLabel.text);

        // Mid-roll, one Cancel returns at once with the roll reset. The second Cancel, on the main
        // menu, leaves it there.
        Press(UIActions.Submit);
        Seconds(1f);
        Press(UIActions.Cancel);
        Press(UIActions.Cancel);
        Assert.Equal(new[] { "01 Panel Main Menu" }, ActivePanels);
        Assert.Equal(0f, roll.localPosition.y);
    }
    #endregion

    #region B6 Exit
    [Fact]
    public void ExitQuitsTheGame()
    {
        Boot();
        OpenMenu();

        // Three steps down select Exit, the fourth main-menu button.
        Down(3);
        Press(UIActions.Submit);

        Assert.True(Application.QuitRequested);
    }
    #endregion
}
