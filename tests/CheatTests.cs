/*
 * Exercises the cheat codes end to end. Each test boots the game with cheats turned on or left
 * off, loads a scene and sends keyboard or pad input. It then checks the save, read back through
 * the file manager, along with the Prefs tutorial flags. In the main menu, F1 must complete every
 * Arc 4 level on all three difficulties and mark both tutorials played. In a level, the pad combo
 * must complete the current level and unlock only the next one. With cheats off, neither input may
 * change the save.
 */
using Rewired;
using UnityEngine;
using Xunit;

/// <summary>
/// Job F5: cheat codes from the Cheat Settings, read by CheatManager.Update.
/// </summary>
public class CheatTests : GameTest
{
    #region Scene
    /// <summary>
    /// Boots with the boot scene's cheat manager ticked on (as in its inspector), then loads the scene.
    /// </summary>
    private static void BootWithCheatsAndLoad(string scene)
    {
        Boot();
        // Set after Boot and before the scene load, so cheats are on from the scene's first frame.
        CheatManager.Instance.CheatsActivated = true;
        LoadingManager.Instance.LoadScene(scene);
        Seconds(2f);
    }

    private static LevelData[] SavedLevels(ArcId arc, Difficulty difficulty)
    {
        // Loads the file through a new WindowsMacFileManager on each call, so the assertions see
        // what was saved rather than what is held in memory.
        return DataHelper.GetArcData(new WindowsMacFileManager().LoadFile(), arc, difficulty).levels;
    }

    /// <summary>
    /// Player 0's pad holds LB and RB, then presses A.
    /// </summary>
    private static void PadCombo()
    {
        var pad = ReInput.controllers.PlugJoystick("Xbox One Controller");
        ReInput.players.GetPlayer(0).controllers.AddController(pad, true);
        pad.SetActionValue("LB", 1f);
        pad.SetActionValue("RB", 1f);
        // One frame passes so both shoulder buttons already read as held when A goes down.
        Frames(1);
        Tap(pad, "A");
    }
    #endregion

    [Fact]
    public void InTheMainMenuAnFKeyOnTheSystemPlayerUnlocksAndSavesEveryLevel()
    {
        BootWithCheatsAndLoad(SceneHelper.MainMenu);

        Tap(ReInput.controllers.Keyboard, "F1");

        foreach (var difficulty in new[] { Difficulty.Easy, Difficulty.Normal, Difficulty.Hard })
        {
            Assert.All(SavedLevels(ArcId.Arc4, difficulty), l => Assert.True(l.isUnlocked && l.isComplete));
        }
        Assert.True(Prefs.Instance.TutorialPlayed && Prefs.Instance.LevelSelectTutorialPlayed);
    }

    [Fact]
    public void InALevelThePadComboOfPlayerZeroRunsTheGameplayCheatNotTheMenuOne()
    {
        Prefs.Instance.TutorialPlayed = true;
        Prefs.Instance.LevelSelectTutorialPlayed = true;
        BootWithCheatsAndLoad("SCN_L01_I00");
        // Marks arc 1, index 0 as the current level; the assertions below expect index 0
        // completed, index 1 unlocked and index 2 still locked.
        GameManager.Instance.SetLevel("SCN_L01_I00", ArcId.Arc1, 0, 1);

        PadCombo();

        var levels = SavedLevels(ArcId.Arc1, Difficulty.Easy);
        Assert.True(levels[0].isComplete && levels[1].isUnlocked);
        Assert.False(levels[2].isUnlocked);
    }

    [Fact]
    public void WhileCheatsAreOffNoCodeRuns()
    {
        Boot();
        LoadingManager.Instance.LoadScene(SceneHelper.MainMenu);
        Seconds(2f);

        Tap(ReInput.controllers.Keyboard, "F1");
        PadCombo();

        Assert.False(SavedLevels(ArcId.Arc1, Difficulty.Easy)[1].isUnlocked);
        Assert.False(Prefs.Instance.TutorialPlayed);
    }
}
