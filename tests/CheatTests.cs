using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// Job F5: cheat codes from the Cheat Settings, read by CheatManager.Update.
/// </summary>
public class CheatTests : GameTest
{
    #region Scene
    /// <summary>
    /// The cheat manager as the boot scene holds it, with the Cheat Settings asset.
    /// </summary>
    private static CheatCodeSettings BuildCheatManager()
    {
        var managerObject = new GameObject("Cheat Manager");
        managerObject.SetActive(false);
        var manager = managerObject.AddComponent<CheatManager>();
        manager.CheatsActivated = true;
        manager.CheatSettingsFile = Resources.Load<CheatCodeSettings>("Settings/Cheat Settings");
        managerObject.SetActive(true);
        return manager.CheatSettingsFile;
    }

    /// <summary>
    /// Loads the scene and builds its cheat actions object, each code's OnCheatActivated calling the
    /// action the code is named after (the scene's wiring).
    /// </summary>
    private static void LoadSceneWithActions<T>(string scene, List<CheatCode> codes) where T : MonoBehaviour
    {
        LoadingManager.Instance.LoadScene(scene);
        Seconds(2f);
        var actions = new GameObject("Cheat Actions").AddComponent<T>();
        foreach (var code in codes)
        {
            code.OnCheatActivated.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), actions, code.Name));
        }
    }

    private static LevelData[] SavedLevels(ArcId arc, Difficulty difficulty)
    {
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
        Frames(1);
        Tap(pad, "A");
    }
    #endregion

    [Fact]
    public void InTheMainMenuAnFKeyOnTheSystemPlayerUnlocksAndSavesEveryLevel()
    {
        Boot();
        var settings = BuildCheatManager();
        LoadSceneWithActions<CheatActionsMainMenu>(SceneHelper.MainMenu, settings.MainMenuCheatCodes);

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
        Boot();
        Prefs.Instance.TutorialPlayed = true;
        Prefs.Instance.LevelSelectTutorialPlayed = true;
        GameManager.Instance.SetLevel("SCN_L01_I00", ArcId.Arc1, 0, 1);
        var settings = BuildCheatManager();
        LoadSceneWithActions<CheatActionsGameplay>("SCN_L01_I00", settings.GameplayCheatCodes);

        PadCombo();

        var levels = SavedLevels(ArcId.Arc1, Difficulty.Easy);
        Assert.True(levels[0].isComplete && levels[1].isUnlocked);
        Assert.False(levels[2].isUnlocked);
    }

    [Fact]
    public void WhileCheatsAreOffNoCodeRuns()
    {
        Boot();
        var settings = BuildCheatManager();
        LoadSceneWithActions<CheatActionsMainMenu>(SceneHelper.MainMenu, settings.MainMenuCheatCodes);
        UnityEngine.Object.FindObjectOfType<CheatManager>().CheatsActivated = false;

        Tap(ReInput.controllers.Keyboard, "F1");
        PadCombo();

        Assert.False(SavedLevels(ArcId.Arc1, Difficulty.Easy)[1].isUnlocked);
        Assert.False(Prefs.Instance.TutorialPlayed);
    }
}
