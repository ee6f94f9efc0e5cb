/*
 * Drives the intro and true-ending cinematic managers, the letter-by-letter text component and the
 * gameplay tutorial by building their GameObjects by hand. Time is advanced with Frames and
 * Seconds, and the tests check scene changes, Prefs and GameManager flags, text visibility and
 * tutorial stage state. Components go onto inactive objects, and the objects are activated only
 * after their fields are set, so Unity's start-up callbacks see a complete setup. The tutorial
 * test walks player 0 between stations at fixed x positions. After each step it asserts which
 * timeline plays, which holder is active and which station carries the highlight material.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using Xunit;

/// <summary>
/// Jobs F3 and F4: the intro and true-ending cinematics, letter-by-letter text and the gameplay
/// tutorial.
/// </summary>
public class CinematicTutorialTests : GameTest
{
    #region Scene
    /// <summary>
    /// The tutorial level: two players (the first, on the returned pad, plays) and the WaveManager
    /// (kept from starting: waves are job E1), paused as the tutorial dialogue leaves it.
    /// </summary>
    private static Joystick TutorialLevel()
    {
        Boot();
        var pad = LevelScene.Join(CharacterId.Monica);
        LevelScene.Join(CharacterId.Magali);
        LevelScene.Build();
        // Disabled so waves never start on their own, while WaveManager.Instance still exists for
        // the tutorial and the test to read and change IsPaused.
        new GameObject("Wave Manager").AddComponent<WaveManager>().enabled = false;
        WaveManager.Instance.IsPaused = true;
        return pad;
    }

    /// <summary>The tutorial as the level holds it: title, director, five timelines with their holders, the stations.</summary>
    private static Tutorial BuildTutorial(Interactable coal, Interactable stone, Interactable workshop, Interactable altar, Cannon cannon)
    {
        var tutorialObject = new GameObject("Tutorial");
        tutorialObject.SetActive(false);
        var tutorial = tutorialObject.AddComponent<Tutorial>();
        tutorial.TutorialTitle = new GameObject("Title").AddComponent<TextMeshPro>();
        tutorial.NumberOfObjects = 1;
        tutorial.PlayableDirector = tutorialObject.AddComponent<PlayableDirector>();
        // Timelines and holders share an index: stages 0 to 3 are checked while the stations are
        // worked, and holder 4 is checked once the cannon is ready.
        tutorial.TutorialAnimations = Enumerable.Range(0, 5).Select(_ => ScriptableObject.CreateInstance<TimelineAsset>()).ToArray();
        tutorial.AnimationsHolder = Enumerable.Range(0, 5).Select(i => new GameObject("Animation " + i)).ToArray();
        (tutorial.HighlightMaterial, tutorial.DefaultMaterial) = (new Material(), new Material());
        (tutorial.CoalStorage, tutorial.StoneStorage, tutorial.WorkShops, tutorial.Altars) = (coal, stone, new[] { workshop }, new[] { altar });
        tutorial.Cannons = new[] { cannon };
        tutorialObject.SetActive(true);
        return tutorial;
    }

    /// <summary>
    /// Player 0 uses the station at position x with the given pad.
    /// </summary>
    private static void Use(Joystick pad, float x) => Use(LevelManager.Instance.PlayersBase[0], pad, x);

    /// <summary>
    /// Id of the item player 0 carries, or null when the player is empty-handed.
    /// </summary>
    private static ItemId? Held => LevelManager.Instance.PlayersBase[0].PlayerInteractions.CurrentItem?.GetComponent<Item>().id;
    #endregion

    #region F3 Cinematics
    [Fact]
    public void TheIntroEndGoesToTheMainMenuWithCharacterSelectNext()
    {
        Boot();
        var intro = new GameObject("Intro Cinematic");
        intro.AddComponent<Animator>();
        var manager = intro.AddComponent<IntroCinematicManager>();
        Frames(1);

        // Calls the end handler directly, as the animation's end would, then waits two seconds for
        // the main menu scene to load.
        manager.IntroCinematicEnd();
        Seconds(2f);

        Assert.Equal(SceneHelper.MainMenu, SceneManager.GetActiveScene().name);
        Assert.True(Prefs.Instance.IntroCinematicPlayed);
        Assert.True(GameManager.Instance.CharacterSelectOnSceneLoad);
        Assert.True(GameManager.Instance.AllPlayersInputBlock);
    }

    [Fact]
    public void TheTrueEndingScrollsTheCreditsFasterWhileSubmitIsHeldThenGoesToTheFennotroDialogue()
    {
        Boot();
        var credits = new GameObject("Credits").AddComponent<RectTransform>();
        credits.gameObject.SetActive(false);
        var cinematic = new GameObject("True End Cinematic");
        cinematic.SetActive(false);
        cinematic.AddComponent<Animator>();
        var manager = cinematic.AddComponent<TrueEndCinematicManager>();
        (manager.CreditsPanel, manager.NormalSpeed, manager.AcceleratedSpeed, manager.EndPosition) = (credits, 100f, 1000f, 200f);
        cinematic.SetActive(true);

        manager.EnableCredits();
        Assert.True(credits.gameObject.activeSelf);
        Assert.Contains(AkSoundEngine.Posted, e => e.EventName == "Play_Music" && e.IsPlaying);
        Seconds(0.5f);
        Assert.InRange(credits.localPosition.y, 48f, 52f);

        var keyboard = ReInput.controllers.Keyboard;
        keyboard.SetActionValue("UISubmit", 1f);
        Seconds(0.1f);
        keyboard.SetActionValue("UISubmit", 0f);
        Frames(1);
        // 0.1 s of held submit at 1000 per second adds about 100 to the roughly 50 already
        // scrolled, so y lands near 150; the range allows for frame timing.
        Assert.InRange(credits.localPosition.y, 130f, 160f);
        float y = credits.localPosition.y;
        Seconds(0.2f);
        // Once submit is released, the speed drops back to 100, so 0.2 s adds about 20 (checked as
        // 18 to 22).
        Assert.InRange(credits.localPosition.y - y, 18f, 22f);
        Assert.False(GameManager.Instance.PlayFennotroDialogue);

        // During this wait y passes the end position of 200; the Fennotro flag is still false at
        // around 170 and is expected set, with the main menu loaded, once the panel is past 200.
        Seconds(2f);
        Assert.True(GameManager.Instance.PlayFennotroDialogue);
        Assert.Equal(SceneHelper.MainMenu, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LetterByLetterRevealsOneLetterAtATimeAndSkipShowsItAll()
    {
        Boot();
        var textObject = new GameObject("Narration");
        textObject.SetActive(false);
        var text = textObject.AddComponent<TextMeshPro>();
        text.text = "Hello";
        var letters = textObject.AddComponent<LetterByLetterCinematic>();
        textObject.SetActive(true);

        var shown = new List<int>();
        // Fifteen frames are more than "Hello" needs, and comparing the distinct values in order
        // to 0 through 5 proves each count was seen and none was skipped.
        for (int i = 0; i < 15; i++)
        {
            Frames(1);
            shown.Add(text.maxVisibleCharacters);
        }
        Assert.Equal(Enumerable.Range(0, 6), shown.Distinct());
        Assert.True(letters.IsEnded);

        letters.SetText("Goodbye");
        Frames(3);
        // After three frames, part of the seven letters of "Goodbye" shows, so SkipText is checked
        // mid-reveal and must jump straight to 7.
        Assert.InRange(text.maxVisibleCharacters, 1, 6);
        letters.SkipText();
        Assert.Equal(7, text.maxVisibleCharacters);
        Assert.True(letters.IsEnded);
    }
    #endregion

    #region F4 Gameplay tutorial
    [Fact]
    public void TheTutorialStagesFollowTheStationsWorkAndAReadyCannonResumesTheWaves()
    {
        var pad = TutorialLevel();
        // Each station sits at its own x position (coal 4, stone 6, workshop 8, altar 10, cannon
        // 14), and every Use call below picks one by that number.
        var coal = LevelScene.Storage(4f, ItemId.RawFuel).interactable;
        var stone = LevelScene.Storage(6f, ItemId.RawAmmo).interactable;
        var workshop = LevelScene.Factory(8f, new MaterialProduct { Material = ItemId.RawFuel, Product = ItemId.Fuel, manual = true },
            new MaterialProduct { Material = ItemId.RawAmmo, Product = ItemId.BaseAmmo, manual = true }).GetComponent<Interactable>();
        var altar = LevelScene.Factory(10f, new MaterialProduct { Material = ItemId.BaseAmmo, Product = ItemId.DamageAmmo }).GetComponent<Interactable>();
        var cannon = LevelScene.Cannon(14f, LevelScene.TargetArea(16.5f, 1));
        var tutorial = BuildTutorial(coal, stone, workshop, altar, cannon);
        Frames(1);

        void AssertStage(int animation, Interactable highlighted)
        {
            Assert.Same(tutorial.TutorialAnimations[animation], tutorial.PlayableDirector.playableAsset);
            Assert.Equal(PlayState.Playing, tutorial.PlayableDirector.state);
            Assert.Equal(new[] { animation }, Enumerable.Range(0, 5).Where(i => tutorial.AnimationsHolder[i].activeSelf));
            Assert.Same(tutorial.HighlightMaterial, highlighted._spr.material);
        }

        AssertStage(0, coal);
        // The stone storage is used while the coal is highlighted, and player 0 stays
        // empty-handed: a station outside the current stage gives nothing.
        Use(pad, 6f);
        Assert.Null(Held);
        Use(pad, 4f);
        AssertStage(0, workshop);
        Use(pad, 8f);
        // Two seconds for the manual workshop to turn raw fuel into fuel, which moves the tutorial
        // to stage 1 with the stone highlighted.
        Seconds(2f);
        Assert.Equal(ItemId.Fuel, Held);
        AssertStage(1, stone);
        Assert.Equal(LocalizationManager.Instance.GetText("keyBunnies", null), tutorial.TutorialTitle.text);

        // The fuel is put into the cannon before the stone is taken, since player 0 holds one item
        // at a time.
        Use(pad, 14f);
        Use(pad, 6f);
        AssertStage(1, workshop);
        Use(pad, 8f);
        Seconds(2f);
        AssertStage(2, altar);
        Use(pad, 10f);
        // 4.5 s for the altar to turn base ammo into damage ammo, after which stage 3 highlights
        // the cannon.
        Seconds(4.5f);
        AssertStage(3, cannon.interactable);
        // Waves stay paused through stage 3; only loading the cannon with damage ammo releases
        // them.
        Assert.True(WaveManager.Instance.IsPaused);

        Use(pad, 10f);
        Assert.Equal(ItemId.DamageAmmo, Held);
        Use(pad, 14f);

        // A ready cannon ends the tutorial: the waves resume, only holder 4 stays active and the
        // cannon's highlight is reset to the default material.
        Assert.Equal(Cannon.CannonState.Ready, cannon.CurrentState);
        Assert.False(WaveManager.Instance.IsPaused);
        Assert.Equal(new[] { 4 }, Enumerable.Range(0, 5).Where(i => tutorial.AnimationsHolder[i].activeSelf));
        Assert.Same(tutorial.DefaultMaterial, cannon.interactable._spr.material);
    }
    #endregion
}
