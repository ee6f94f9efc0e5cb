/*
 * Tests the dialogue box and the scripts that own it. A generic builder assembles the box with its
 * controller, buttons and text on an inactive object and lets each test set the owner's keys and
 * references before activating it. Helpers open the box by calling EnableInput after half a second
 * and advance it with keyboard submits; one line takes two presses, one to finish the typing and
 * one to move on. The tests check typing progress and which Prefs flags, wave pause and input
 * blocks each owner sets while it runs and clears at the end. They also check saved character
 * unlocks and scene changes.
 */
using System;
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job F2: the dialogue box and its owners (arc, character select, level select, end cinematic,
/// Fennotro, gameplay tutorial).
/// </summary>
public class DialogueTests : GameTest
{
    #region Scene
    /// <summary>
    /// A dialogue box as the scenes hold it: CanvasGroup, Animator, DialogueController with its
    /// buttons and CustomText, and the owning dialogue script, set up while inactive.
    /// </summary>
    private static T Dialogue<T>(Action<T> setup) where T : MonoBehaviour
    {
        var box = new GameObject("Dialogue");
        box.SetActive(false);
        box.AddComponent<CanvasGroup>();
        box.AddComponent<Animator>();
        var controller = box.AddComponent<DialogueController>();
        controller.Buttons = new GameObject("Buttons");
        controller.Buttons.transform.SetParent(box.transform);
        var text = new GameObject("Text");
        text.transform.SetParent(box.transform);
        text.AddComponent<TextMeshProUGUI>();
        controller.text = text.AddComponent<CustomText>();
        var owner = box.AddComponent<T>();
        // setup runs while the box is inactive, so the owner already has its keys and references
        // when it first starts.
        setup(owner);
        box.SetActive(true);
        return owner;
    }

    /// <summary>
    /// The level pieces the dialogues touch: the LevelManager's players (asleep: the dialogues only
    /// set their InputBlocked) and the WaveManager (both kept from starting: level data is not part
    /// of these jobs).
    /// </summary>
    private static PlayerBase[] Level(int playerCount)
    {
        var level = new GameObject("Level");
        level.AddComponent<LevelManager>().enabled = false;
        level.AddComponent<WaveManager>().enabled = false;
        for (int i = 0; i < playerCount; i++)
        {
            var player = new GameObject("Player");
            player.SetActive(false);
            // Players are added through the LevelManager's own list, and the returned array is a
            // copy of it.
            LevelManager.Instance.PlayersBase.Add(player.AddComponent<PlayerBase>());
        }
        return LevelManager.Instance.PlayersBase.ToArray();
    }

    /// <summary>
    /// The character-select screen: the grid built from the save with a plain character element
    /// prefab, one player slot and the relics text.
    /// </summary>
    private static CharacterSelect CharacterSelectScreen()
    {
        var element = new GameObject("Character Element");
        element.SetActive(false);
        element.AddComponent<CanvasGroup>();
        element.AddComponent<Animator>();
        var button = element.AddComponent<CharacterButton>();
        button.CharacterImage = element.AddComponent<Image>();
        button.SelectedGo = new GameObject("Selected");
        button.SelectedGo.transform.SetParent(element.transform);
        // Both prefabs are registered under these resource paths for the character select screen
        // to load when it activates.
        Resources.AddAsset("Prefabs/UI/Character Element", element);
        var particles = new GameObject("Unlock Particles");
        particles.SetActive(false);
        Resources.AddAsset("Prefabs/UI/Unlock Particles", particles);

        var screen = new GameObject("Character Select");
        screen.SetActive(false);
        var select = screen.AddComponent<CharacterSelect>();
        // CharacterGrid is read with GetComponent right after adding CharacterSelect, so adding
        // CharacterSelect must bring the grid along, or grid would be null here.
        var grid = screen.GetComponent<CharacterGrid>();
        grid.Grid = new GameObject("Grid").AddComponent<GridLayoutGroup>();
        grid.Grid.constraintCount = 6;
        grid.CharacterElementPrefab = element;
        var slot = new GameObject("Slot");
        slot.transform.SetParent(screen.transform);
        var playerSlot = slot.AddComponent<PlayerCharacterSlot>();
        playerSlot.CharacterImage = slot.AddComponent<Image>();
        playerSlot.CharacterName = new GameObject("Name").AddComponent<TextMeshProUGUI>();
        playerSlot.Outline = new GameObject("Outline").AddComponent<PlayerOutline>();
        select.PlayerSlots = new() { playerSlot };
        select.RelicsText = new GameObject("Relics").AddComponent<TextMeshProUGUI>();
        select.UnlockParticles = particles;
        screen.SetActive(true);
        return select;
    }

    /// <summary>
    /// The box's opening animation plays, then calls EnableInput as its animation event.
    /// </summary>
    private static void Open(MonoBehaviour dialogue)
    {
        // Half a second for the opening animation before input is enabled.
        Seconds(0.5f);
        dialogue.GetComponent<DialogueController>().EnableInput();
    }

    private static void Submit()
    {
        Tap(ReInput.controllers.Keyboard, "UISubmit");
    }

    /// <summary>
    /// One line: a press shows it typing, a second completes it.
    /// </summary>
    private static void Line()
    {
        Submit();
        Submit();
    }

    private static string Text(MonoBehaviour dialogue)
    {
        return dialogue.GetComponent<DialogueController>().text.GetComponent<TextMeshProUGUI>().text;
    }
    #endregion

    #region F2 Dialogues
    [Fact]
    public void SubmitCompletesTheTypedLineThenAdvancesAndTheLastLineEndsTheDialogue()
    {
        Boot();
        var dialogue = Dialogue<DialogueFennotroUnlock>(d => d.CharacterSelectDialogueKeys = new[] { "keyFennotroUnlock", "keyEndDialogue01" });
        var controller = dialogue.GetComponent<DialogueController>();
        var text = controller.text.GetComponent<TextMeshProUGUI>();
        Assert.True(GameManager.Instance.AllPlayersInputBlock);

        Open(dialogue);
        // The first submit starts the first line typing; after two frames the full text is set but
        // only part of it shows, and four more frames reveal more letters but still not all.
        Submit();
        Frames(2);
        Assert.Equal(LocalizationManager.Instance.GetText("keyFennotroUnlock", null), text.text);
        int shown = text.maxVisibleCharacters;
        Frames(4);
        Assert.InRange(shown, 1, text.maxVisibleCharacters - 1);
        Assert.InRange(text.maxVisibleCharacters, shown + 1, text.text.Length - 1);

        // A submit while typing reveals the whole line at once without moving on to the next key.
        Submit();
        Assert.Equal(text.text.Length, text.maxVisibleCharacters);
        Assert.Equal(LocalizationManager.Instance.GetText("keyFennotroUnlock", null), text.text);

        Submit();
        Assert.Equal(LocalizationManager.Instance.GetText("keyEndDialogue01", null), text.text);
        Assert.True(GameManager.Instance.AllPlayersInputBlock);

        // The last line is finished and closed, which sets the end animation, hides the buttons
        // and lifts the input block.
        Line();
        Assert.True(controller._anim.GetBool("DialogueEnd"));
        Assert.False(controller.Buttons.activeSelf);
        Assert.False(GameManager.Instance.AllPlayersInputBlock);
    }

    [Fact]
    public void ANewLineSetWhileOneIsTypingIsRevealedAloneAndOnlyItsEndEndsTheTyping()
    {
        Boot();
        var text = Dialogue<DialogueFennotroUnlock>(d => d.CharacterSelectDialogueKeys = new[] { "keyFennotroUnlock" })
            .GetComponent<DialogueController>().text;
        // A 20-letter line is replaced after three frames by a 40-letter one; the reveal restarts
        // for the new text, and the first line's finish must not end it.
        text.SetText(new string('a', 20));
        Frames(3);
        text.SetText(new string('b', 40));

        // At 0.8 s, between 21 and 39 letters show; by 1.5 s all 40 show and typing has ended.
        Seconds(0.8f);
        Assert.False(text.IsEnded);
        Assert.InRange(text.GetComponent<TextMeshProUGUI>().maxVisibleCharacters, 21, 39);
        Seconds(0.7f);
        Assert.True(text.IsEnded);
        Assert.Equal(40, text.GetComponent<TextMeshProUGUI>().maxVisibleCharacters);
    }

    [Fact]
    public void TheArcDialoguePlaysTheFirstTimeOnlyHoldingTheWavesAndPlayersUntilItEnds()
    {
        Boot();
        var players = Level(2);
        // The first-time flag lets the arc 2 dialogue play; closing clears it, so the second box
        // built below switches itself off.
        Prefs.Instance.FirstTimePlayingArc02 = true;
        Dialogue<DialogueArc>(d => { d.ArcNumber = 2; d.CharacterSelectDialogueKeys = new[] { "keyArc2Dialogue01" }; });
        // Over a second so the box's start-up has paused the waves and blocked both players.
        Seconds(1.1f);
        Assert.True(WaveManager.Instance.IsPaused);
        Assert.True(GameManager.Instance.AllPlayersInputBlock);
        Assert.All(players, p => Assert.True(p.InputBlocked));

        // One line typed and finished, then a submit closes the single-line dialogue.
        Line();
        Submit();

        Assert.False(Prefs.Instance.FirstTimePlayingArc02);
        Assert.False(WaveManager.Instance.IsPaused);
        Assert.False(GameManager.Instance.AllPlayersInputBlock);
        Assert.All(players, p => Assert.False(p.InputBlocked));

        var again = Dialogue<DialogueArc>(d => { d.ArcNumber = 2; d.CharacterSelectDialogueKeys = new[] { "keyArc2Dialogue01" }; });
        Frames(1);
        Assert.False(again.gameObject.activeSelf);
        Assert.False(GameManager.Instance.AllPlayersInputBlock);
    }

    [Fact]
    public void TheCharacterSelectTutorialUnlocksThreeCharactersAndSavesThem()
    {
        Boot();
        var select = CharacterSelectScreen();
        var dialogue = Dialogue<DialogueCharacterSelect>(d =>
        {
            d.CharacterGrid = select.CharacterGrid;
            d.CharSelectPanel = new GameObject("Panel").AddComponent<RectTransform>();
            d.RelicsPanel = new GameObject("Relics Panel");
            // Seven keys: four full lines and one more submit reach the fifth, and after 4.1 s the
            // three characters that follow the first in the grid are expected saved as unlocked
            // along with Monica.
            d.CharacterSelectDialogueKeys = Enumerable.Range(1, 7).Select(i => $"keyCharSelectDialogue{i}").ToArray();
        });
        Open(dialogue);

        for (int i = 0; i < 4; i++)
        {
            Line();
        }
        Submit();
        Seconds(4.1f);

        // Skips the first grid entry and takes the next three, which are the characters expected
        // to have been unlocked.
        var unlocked = select.CharacterGrid.AllCharacters.Skip(1).Take(3).Select(c => c.Character.CharacterId).ToArray();
        var saved = new WindowsMacFileManager().LoadFile().characterData.Where(c => c.IsUnlocked).Select(c => c.CharacterId);
        Assert.Equal(new[] { CharacterId.Monica }.Concat(unlocked).OrderBy(id => id), saved.OrderBy(id => id));
        Assert.True(Prefs.Instance.CharacterSelectTutorialPlayed);
        Assert.Equal(LocalizationManager.Instance.GetText("keyCharSelectDialogue5", null), Text(dialogue));
    }

    [Fact]
    public void TheLevelSelectTutorialSetsItsFlagAtTheEnd()
    {
        Boot();
        var events = new GameObject("EventSystem");
        events.AddComponent<EventSystem>();
        var dialogue = Dialogue<DialogueLevelSelect>(d => d.CharacterSelectDialogueKeys = new[] { "keyLevelSelectDialogue01" });
        Open(dialogue);

        Line();
        // The flag stays false once the line is read; only the closing submit sets it.
        Assert.False(Prefs.Instance.LevelSelectTutorialPlayed);
        Submit();

        Assert.True(Prefs.Instance.LevelSelectTutorialPlayed);
        Assert.False(GameManager.Instance.AllPlayersInputBlock);
    }

    [Fact]
    public void TheEndCinematicDialogueReturnsToTheMainMenuAndRecordsTheEnding()
    {
        Boot();
        var players = Level(1);
        var dialogue = Dialogue<DialogueEndCinematics>(d => d.CharacterSelectDialogueKeys = new[] { "keyEndDialogue01" });
        // 0.6 s is enough for the dialogue to block the single player before it is opened.
        Seconds(0.6f);
        Assert.True(players[0].InputBlocked);
        Open(dialogue);

        Line();
        Submit();
        // Closing sets the end animation; the main menu load and the ending flag follow within two
        // seconds.
        Assert.True(dialogue.GetComponent<Animator>().GetBool("DialogueEnd"));
        Seconds(2f);

        Assert.Equal(SceneHelper.MainMenu, SceneManager.GetActiveScene().name);
        Assert.True(Prefs.Instance.EndingWatched);
    }

    [Fact]
    public void TheTutorialDialogueHoldsThePlayersUntilPlayAndReopensAfterTheLevel()
    {
        Boot();
        var players = Level(1);
        var panels = new GameObject[4];
        var dialogue = Dialogue<DialogueTutorial>(d =>
        {
            d.CharacterSelectDialogueKeys = Enumerable.Range(1, 6).Select(i => $"keyTutorialDialogue{i}").ToArray();
            for (int i = 0; i < panels.Length; i++)
            {
                panels[i] = new GameObject("Panel");
                panels[i].SetActive(false);
            }
            panels[3].AddComponent<CanvasGroup>();
            (d.TutorialPanel, d.FirstTutorialAnimation, d.LastTutorialAnimation, d.KeyboardPanel) = (panels[0], panels[1], panels[2], panels[3]);
        });
        var controller = dialogue.GetComponent<DialogueController>();
        Seconds(1.1f);
        Assert.True(WaveManager.Instance.IsPaused && GameManager.Instance.AllPlayersInputBlock && players[0].InputBlocked);

        // Three lines and a submit into the fourth show the keyboard panel while the controller
        // blocks input; after 1.1 s, a submit lets the player play and swaps the keyboard panel
        // for the tutorial panel and first animation.
        for (int i = 0; i < 3; i++)
        {
            Line();
        }
        Submit();
        Assert.True(dialogue.KeyboardPanel.activeSelf && controller.BlockedInput);
        Seconds(1.1f);
        Submit();
        Assert.False(GameManager.Instance.AllPlayersInputBlock || players[0].InputBlocked);
        Assert.True(dialogue.TutorialPanel.activeSelf && dialogue.FirstTutorialAnimation.activeSelf);
        Assert.False(dialogue.KeyboardPanel.activeSelf);

        // Finishing the level saves TutorialPlayed, blocks input again and hides the tutorial
        // panel as the dialogue resumes.
        GameManager.Instance.OnLevelComplete();
        Assert.True(Prefs.Instance.TutorialPlayed && GameManager.Instance.AllPlayersInputBlock);
        Assert.False(dialogue.TutorialPanel.activeSelf);
        // A submit and one more line reach the sixth and last key; the final submit closes the
        // dialogue and frees the player.
        Submit();
        Line();
        Assert.Equal(LocalizationManager.Instance.GetText("keyTutorialDialogue6", null), Text(dialogue));
        Submit();

        Assert.False(GameManager.Instance.AllPlayersInputBlock);
        Assert.False(players[0].InputBlocked);
    }
    #endregion
}
