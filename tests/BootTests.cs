/*
 * Drives the boot, save, prefs and scene-change flow through the game's singletons (DataManager,
 * Prefs, GameManager, LoadingManager). Results are checked both in memory and in the save file
 * read back with WindowsMacFileManager. Each test starts with Boot(); ResetWorld(false) followed
 * by another Boot() plays a second launch over the same save and prefs. SavedLevels reads the file
 * on disk, so assertions made through it pass only once the game has written the save. Scene loads
 * take time, so tests advance it with Seconds before checking the active scene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Jobs A1-A4: boot, first-run prefs, a cleared level and the scene changes.
/// </summary>
public class BootTests : GameTest
{
    #region Helpers
    /// <summary>
    /// Boots as the start does and loads the main menu through the LoadingManager.
    /// </summary>
    private static void BootToMainMenu()
    {
        // The main menu is loaded through LoadingManager rather than directly. Two seconds covers
        // the 1.1 s load plus the fade-out that LoadSceneShowsATipBlocksInputLoadsAndUnblocks
        // times.
        Boot();
        LoadingManager.Instance.LoadScene(SceneHelper.MainMenu);
        Seconds(2f);
    }

    /// <summary>
    /// Reads a fresh copy of the save from disk, so a caller sees only what was saved, not unsaved
    /// in-memory changes. Levels index from 0, so levels[1] is the arc's second level.
    /// </summary>
    private static LevelData[] SavedLevels(ArcId arc, Difficulty difficulty)
    {
        return DataHelper.GetArcData(new WindowsMacFileManager().LoadFile(), arc, difficulty).levels;
    }
    #endregion

    #region A1 Boot
    [Fact]
    public void FirstBootCreatesTheSaveFromTheDatabaseAndASecondBootReadsItBack()
    {
        Boot();

        var data = DataManager.Instance.Data;
        Assert.True(File.Exists(new WindowsMacFileManager().FilePath));
        // Sixteen characters come from the database, and only Monica starts unlocked.
        Assert.Equal(16, data.characterData.Length);
        Assert.Equal(new[] { CharacterId.Monica }, data.characterData.Where(c => c.IsUnlocked).Select(c => c.CharacterId));
        // Every difficulty holds the same four arcs, each with five levels, and only the first
        // level is unlocked.
        foreach (var arcs in new[] { data.easyData, data.normalData, data.hardData })
        {
            Assert.Equal(new[] { ArcId.Arc1, ArcId.Arc2, ArcId.Arc3, ArcId.Arc4 }, arcs.Select(a => a.id));
            Assert.All(arcs, a => Assert.Equal(new[] { true, false, false, false, false }, a.levels.Select(l => l.isUnlocked)));
        }

        // The change is saved and the world reset, so the second Boot must read Bidu's unlock back
        // from the file instead of rebuilding the data from the database.
        data.characterData.First(c => c.CharacterId == CharacterId.Bidu).IsUnlocked = true;
        DataManager.Instance.SaveGame();
        ResetWorld(false);
        Boot();

        Assert.True(DataManager.Instance.Data.characterData.First(c => c.CharacterId == CharacterId.Bidu).IsUnlocked);
    }

    [Fact]
    public void EmptyQuestSlotsComeBackFromTheSaveAsUndefinedQuests()
    {
        Boot();
        var data = DataManager.Instance.Data;
        // A null quest slot is written to disk. Reading it back must give a non-null quest of type
        // Undefined, while slot 0 keeps its LevelComplete quest.
        data.easyData[0].levels[0].quests[1] = null;
        new WindowsMacFileManager().SaveFile(ref data);

        var quests = SavedLevels(ArcId.Arc1, Difficulty.Easy)[0].quests;

        Assert.Equal(QuestType.LevelComplete, quests[0].type);
        Assert.NotNull(quests[1]);
        Assert.Equal(QuestType.Undefined, quests[1].type);
    }

    [Fact]
    public void ALevelWhoseQuestFolderHoldsNoContainerGetsNoQuestsAndTheLaterLevelsStillGetTheirOwn()
    {
        // Registers an empty JSON TextAsset as one Normal level's quest container before boot. The
        // test expects Arc2's levels[2] to get an Undefined second quest, while levels[3] still
        // carries the Quest2 loaded from the Level 08 folder, so the broken level does not shift
        // the ones after it.
        var folder = DataHelper.GetPath(Difficulty.Normal);
        Resources.AddAsset(folder + "Level 07/Level Quests", new TextAsset("{}"));
        Boot();

        var levels = SavedLevels(ArcId.Arc2, Difficulty.Normal);
        var nextQuest = (Quest)Resources.Load<LevelQuests>(folder + "Level 08/Level Quests").Quest2;
        Assert.Equal(QuestType.Undefined, levels[2].quests[1].type);
        Assert.Equal(nextQuest.Id, levels[3].quests[1].id);
    }
    #endregion

    #region A2 First-run prefs
    [Fact]
    public void FirstRunSeedsThePrefsOnceAndAudioSendsTheVolumes()
    {
        // First-run defaults are Arc1, level 0, Easy, English, both volumes at 50 and both
        // first-time arc flags set. The music volume reaches the sound engine as the Music_Volume
        // RTPC.
        BootToMainMenu();

        var prefs = Prefs.Instance;
        Assert.Equal((ArcId.Arc1, 0, Difficulty.Easy, Language.English), (prefs.LastSelectedArc, prefs.LastSelectedLevel, prefs.LastSelectedDifficulty, prefs.Language));
        Assert.Equal((50, 50), (prefs.BgmVolume, prefs.SfxVolume));
        Assert.True(prefs.FirstTimePlayingArc01 && prefs.FirstTimePlayingArc04);
        Assert.Equal(50f, AkSoundEngine.RtpcValues["Music_Volume"]);

        // Only the music volume changes before the second launch. The prefs must not be seeded
        // again, so BGM stays 20 and SFX stays 50, and both are sent to the sound engine again.
        prefs.BgmVolume = 20;
        ResetWorld(false);
        BootToMainMenu();

        Assert.Equal(20, Prefs.Instance.BgmVolume);
        Assert.Equal(20f, AkSoundEngine.RtpcValues["Music_Volume"]);
        Assert.Equal(50f, AkSoundEngine.RtpcValues["SFX_Volume"]);
    }
    #endregion

    #region A3 Level cleared
    [Fact]
    public void LevelCompleteSavesTheLevelUnlocksTheNextAndCompletesQuestZero()
    {
        Boot();
        // A completion is recorded only after the level select tutorial has been played (see the
        // next test), so the flag is set first.
        Prefs.Instance.LevelSelectTutorialPlayed = true;
        GameManager.Instance.ChangeDifficulty((int)Difficulty.Normal);
        // Arc2 level index 1 on Normal. A fresh save is worth 3 coins, and completing quest 0
        // should raise the total to 4.
        GameManager.Instance.SetLevel("SCN_L07_I06", ArcId.Arc2, 1, 7);
        Assert.Equal(3, DataManager.Instance.TotalCoins);

        // Expected: level 1 and its quest 0 are complete, level 2 is unlocked and level 3 stays
        // locked.
        GameManager.Instance.OnLevelComplete();

        var levels = SavedLevels(ArcId.Arc2, Difficulty.Normal);
        Assert.True(levels[1].isComplete);
        Assert.True(levels[1].quests[0].isComplete);
        Assert.True(levels[2].isUnlocked);
        Assert.False(levels[3].isUnlocked);
        Assert.Equal(4, DataManager.Instance.TotalCoins);
    }

    [Fact]
    public void AReplayRepairsALockedNextLevelAndNothingIsRecordedBeforeTheLevelSelectTutorial()
    {
        Boot();
        GameManager.Instance.SetLevel("SCN_L01_I00", ArcId.Arc1, 0, 1);

        // With LevelSelectTutorialPlayed still false, OnLevelComplete must leave the saved level
        // incomplete.
        GameManager.Instance.OnLevelComplete();
        Assert.False(SavedLevels(ArcId.Arc1, Difficulty.Easy)[0].isComplete);

        Prefs.Instance.LevelSelectTutorialPlayed = true;
        // Marks the level complete in memory while the next level stays locked, as a replayed
        // level over a save left half-updated. The second completion must still complete quest 0
        // and unlock levels[1].
        var level = DataHelper.GetArcData(DataManager.Instance.Data, ArcId.Arc1, Difficulty.Easy).levels[0];
        level.isComplete = true;
        GameManager.Instance.OnLevelComplete();

        var levels = SavedLevels(ArcId.Arc1, Difficulty.Easy);
        Assert.True(levels[0].quests[0].isComplete);
        Assert.True(levels[1].isUnlocked);
    }

    [Fact]
    public void CoinsCountCompletedQuestsAndTheTutorialAndPricesRiseWithPurchasedCharacters()
    {
        Boot();
        var data = DataManager.Instance.Data;
        data.easyData[0].levels[0].quests[0].isComplete = true;
        data.hardData[3].levels[4].quests[0].isComplete = true;
        // Two completed quests on top of a fresh save give 5, so the fresh save's base is 3 (the
        // tutorial).
        Assert.Equal(5, DataHelper.GetTotalCoins(data));

        // The next character costs 5 with one unlocked and still 5 with five unlocked. It costs 15
        // with seven unlocked, and 0 once nothing is left to buy.
        Assert.Equal(5, DataHelper.GetCoinsForNextCharacter(data.characterData));
        foreach (var id in new[] { CharacterId.Cebolinha, CharacterId.Cascao, CharacterId.Magali, CharacterId.Fennotro })
        {
            data.characterData.First(c => c.CharacterId == id).IsUnlocked = true;
        }
        Assert.Equal(5, DataHelper.GetCoinsForNextCharacter(data.characterData));

        data.characterData.First(c => c.CharacterId == CharacterId.Bidu).IsUnlocked = true;
        data.characterData.First(c => c.CharacterId == CharacterId.Piteco).IsUnlocked = true;
        Assert.Equal(15, DataHelper.GetCoinsForNextCharacter(data.characterData));

        foreach (var character in data.characterData)
        {
            character.IsUnlocked = true;
        }
        Assert.Equal(0, DataHelper.GetCoinsForNextCharacter(data.characterData));
    }
    #endregion

    #region A4 Scene change
    [Fact]
    public void LoadSceneShowsATipBlocksInputLoadsAndUnblocks()
    {
        Boot();

        // Right after the call, a "Tip NN" text shows and all input is blocked. By 1.1 s the main
        // menu is active, and by 1.6 s input is back and the tips background has faded to alpha 0.
        LoadingManager.Instance.LoadScene(SceneHelper.MainMenu);
        Assert.Matches(@"^Tip \d\d$", LoadingManager.Instance.TipsText.text);
        Assert.True(GameManager.Instance.AllPlayersInputBlock);
        Seconds(1.1f);
        Assert.Equal(SceneHelper.MainMenu, SceneManager.GetActiveScene().name);
        Seconds(0.5f);

        Assert.False(GameManager.Instance.AllPlayersInputBlock);
        Assert.Equal(0f, LoadingManager.Instance.backgroundTips.alpha, 3);
    }

    [Fact]
    public void APersistentInputBlockLastsOneLoad()
    {
        Boot();
        // The persistent block keeps input blocked through the load and then clears itself, so it
        // lasts for one load only.
        GameManager.Instance.PersistenInputBlock = true;

        LoadingManager.Instance.LoadScene(SceneHelper.MainMenu);
        Seconds(2f);

        Assert.True(GameManager.Instance.AllPlayersInputBlock);
        Assert.False(GameManager.Instance.PersistenInputBlock);
    }

    [Fact]
    public void LevelRequestsGoToTheTutorialUntilItIsPlayed()
    {
        Boot();
        // Until TutorialPlayed is set, LoadArcLevel sends the player to the tutorial scene and
        // raises GameplayTutorialStage. Once it is set, the chosen level's scene loads.
        GameManager.Instance.SetLevel("SCN_L02_I01", ArcId.Arc1, 1, 2);

        GameManager.Instance.LoadArcLevel();
        Seconds(2f);
        Assert.Equal(SceneHelper.Tutorial, SceneManager.GetActiveScene().name);
        Assert.True(GameManager.Instance.GameplayTutorialStage);

        Prefs.Instance.TutorialPlayed = true;
        GameManager.Instance.LoadArcLevel();
        Seconds(2f);
        Assert.Equal("SCN_L02_I01", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelSelectRoutesThroughTheTutorialThenTheEndingsThenTheMenu()
    {
        Boot();
        var gameManager = GameManager.Instance;

        // Routing order: without the level select tutorial, the main menu opens with
        // LevelSelectOnSceneLoad set and input blocked. With both ending flags set, successive
        // calls play the ending, then the true ending (marking it watched), then return to the
        // main menu.
        gameManager.LoadLevelSelect();
        Seconds(2f);
        Assert.Equal(SceneHelper.MainMenu, SceneManager.GetActiveScene().name);
        Assert.True(gameManager.LevelSelectOnSceneLoad && gameManager.AllPlayersInputBlock);

        Prefs.Instance.LevelSelectTutorialPlayed = true;
        gameManager.PlayEnding = true;
        gameManager.PlayTrueEnding = true;
        gameManager.LoadLevelSelect();
        Seconds(2f);
        Assert.Equal(SceneHelper.EndCinematics, SceneManager.GetActiveScene().name);

        gameManager.LoadLevelSelect();
        Seconds(2f);
        Assert.Equal(SceneHelper.TrueEndCinematics, SceneManager.GetActiveScene().name);
        Assert.True(Prefs.Instance.TrueEndingWatched);

        gameManager.LoadLevelSelect();
        Seconds(2f);
        Assert.Equal(SceneHelper.MainMenu, SceneManager.GetActiveScene().name);
        Assert.True(gameManager.LevelSelectOnSceneLoad);
    }

    [Fact]
    public void MainMenuStopsTheSoundsAndForgetsThePlayers()
    {
        Boot();
        // Players are registered before LoadMainMenu, which must leave PlayersInfo empty, clear
        // LevelSelectOnSceneLoad and post Stop_All_Events.
        GameManager.Instance.SetPlayers(null, null, 0, 0, 0);
        GameManager.Instance.LevelSelectOnSceneLoad = true;

        GameManager.Instance.LoadMainMenu();
        Seconds(2f);

        Assert.Equal(SceneHelper.MainMenu, SceneManager.GetActiveScene().name);
        Assert.Empty(GameManager.Instance.PlayersInfo);
        Assert.False(GameManager.Instance.LevelSelectOnSceneLoad);
        Assert.Contains(AkSoundEngine.Posted, e => e.EventName == "Stop_All_Events");
    }
    #endregion
}
