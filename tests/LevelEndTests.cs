/*
 * Checks how a level ends and what it reports, using EnemyScene to build the level and place
 * enemies. Victory comes from killing the last counted enemies and defeat from damaging the
 * castle. The pause, restart and return buttons are driven through the joined pads or HUDManager
 * calls, and the last test uses stations and reads the analytics event the level sends. Every test
 * boots and builds first.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Jobs E5-E7: victory and defeat, pause and the HUD's scene buttons, the level's stats and analytics.
/// </summary>
public class LevelEndTests : GameTest
{
    /// <summary>
    /// A player index picks both the body from PlayersBase and the pad from EnemyScene.Pads, so
    /// both lists must keep join order.
    /// </summary>
    private static void Use(int player, float x, string action) => Use(LevelManager.Instance.PlayersBase[player], EnemyScene.Pads[player], x, action);

    #region E5 Victory and defeat
    [Fact]
    public void KillingTheLastEnemyCompletesTheLevelOnceWithHUDSaveEndingAndAchievement()
    {
        Boot();
        // With every easy level after the first marked complete, finishing this one completes them
        // all; the test expects the easy achievement and the ending, but not the true ending.
        Prefs.Instance.LevelSelectTutorialPlayed = true;
        foreach (var level in DataManager.Instance.Data.easyData.SelectMany(a => a.levels).Skip(1))
        {
            level.isComplete = true;
        }
        EnemyScene.Build();
        Frames(1);
        var raised = 0;
        GameManager.Instance.OnLevelCompleteEvent += () => raised++;
        // The count is set before the two spawns, and the two kills must raise
        // OnLevelCompleteEvent exactly once.
        LevelManager.Instance.numberOfEnemies = 1;
        EnemyScene.Spawn(EnemyType.BasicMelee, EnemyScene.LeftGateX - 0.5f);
        EnemyScene.Spawn(EnemyType.BasicMelee, EnemyScene.RightGateX + 0.5f);
        Frames(2);

        EnemyScene.Shoot(ItemId.DamageAmmo, EnemyScene.LeftGateX - 0.5f);
        EnemyScene.Shoot(ItemId.DamageAmmo, EnemyScene.RightGateX + 0.5f);

        Assert.Equal(1, raised);
        Assert.True(HUDManager.Instance.victoryPanel.activeSelf);
        Assert.True(HUDManager.Instance.CheerAnimationsRectTr[0].GetComponent<Animator>().GetBool("IsVictory"));
        Assert.All(LevelManager.Instance.PlayersBase, p => Assert.True(p.InputBlocked));
        // The save is read back from disk to check that the first easy level was stored as
        // complete.
        Assert.True(new WindowsMacFileManager().LoadFile().easyData[0].levels[0].isComplete);
        Assert.True(GameManager.Instance.PlayEnding);
        Assert.False(GameManager.Instance.PlayTrueEnding);
        SteamUserStats.GetAchievement(AchievementKeys.EASY_COMPLETE, out bool easy);
        SteamUserStats.GetAchievement(AchievementKeys.NORMAL_COMPLETE, out bool normal);
        Assert.Equal((true, false), (easy, normal));
        Assert.True(Posted("Victory_Music"));
    }

    [Fact]
    public void TheCastleFallingEndsTheLevelInDefeatAndTheEnemiesCheer()
    {
        Boot();
        EnemyScene.Build();
        Frames(1);
        EnemyScene.Spawn(EnemyType.BasicMelee, EnemyScene.LeftGateX - 0.5f);
        var walker = EnemyScene.Spawn(EnemyType.BasicRanged, EnemyScene.RightGateX + 10f);
        // With the 1/120 steps seen in EnemyTests, 119 damage leaves one point, which the melee
        // enemy at the left gate takes within 2.5 s; the ranged enemy at 16 must stop and cheer.
        LevelManager.Instance.CastleDamageTaken(119f, false);

        Seconds(2.5f);
        Assert.True(HUDManager.Instance.defeatPanel.activeSelf);
        Assert.False(HUDManager.Instance.victoryPanel.activeSelf);
        Assert.True(walker._anim.GetBool("IsCheer"));
        Assert.Equal(Vector2.zero, walker._rb2D.velocity);
        Assert.All(LevelManager.Instance.PlayersBase, p => Assert.True(p.InputBlocked));
        Assert.True(WaveManager.Instance.IsPaused);
        Assert.True(Posted("Defeat_Music"));
    }
    #endregion

    #region E6 Pause and the HUD's scene buttons
    [Fact]
    public void PauseFreezesTheLevelUntilTheSamePlayerResumesAndRestartReloadsTheScene()
    {
        Boot();
        EnemyScene.Build();
        Frames(1);
        var enemy = EnemyScene.Spawn(EnemyType.BasicMelee, EnemyScene.LeftGateX - 4f);
        var pause = HUDManager.Instance.pausePanel;

        // Pad 0 pauses, and pad 1's press must not resume; 20 frames later the enemy and the wave
        // timer have not moved.
        Tap(EnemyScene.Pads[0], "Pause");
        var (x, timer) = (enemy.transform.position.x, WaveManager.Instance.Timer);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.activeSelf && LevelManager.Instance.IsPaused);
        Tap(EnemyScene.Pads[1], "Pause");
        Frames(20);
        Assert.Equal(1f, pause.GetComponent<CanvasGroup>().alpha);
        Assert.Equal((x, timer), (enemy.transform.position.x, WaveManager.Instance.Timer));
        Assert.True(Posted("Pause_All_Events"));

        // Only the pad that paused resumes the game.
        Tap(EnemyScene.Pads[0], "Pause");
        Frames(20);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.activeSelf);
        Assert.True(enemy.transform.position.x > x);

        Tap(EnemyScene.Pads[0], "Pause");
        // A restart from pause must restore time scale 1 at once; after 2 s the same scene is
        // active and no LevelManager exists, since nothing rebuilt the level.
        HUDManager.Instance.RestartLevel();
        Assert.Equal(1f, Time.timeScale);
        Seconds(2f);
        Assert.Equal(EnemyScene.Level, SceneManager.GetActiveScene().name);
        Assert.False(LevelManager.Instance);
    }

    [Fact]
    public void TheHUDReturnsToLevelSelectOrToTheMainMenuWithTheirFlags()
    {
        Boot();
        EnemyScene.Build();
        Frames(1);

        // Level select keeps both players and sets the flag; after a rebuild, the main menu clears
        // the flag and the players.
        HUDManager.Instance.ReturnToLevelSelect();
        Seconds(2f);
        Assert.Equal(SceneHelper.MainMenu, SceneManager.GetActiveScene().name);
        Assert.True(GameManager.Instance.LevelSelectOnSceneLoad);
        Assert.Equal(2, GameManager.Instance.PlayersInfo.Count);

        EnemyScene.Build();
        Frames(1);
        HUDManager.Instance.ReturnToMainMenu();
        Seconds(2f);
        Assert.Equal(SceneHelper.MainMenu, SceneManager.GetActiveScene().name);
        Assert.False(GameManager.Instance.LevelSelectOnSceneLoad);
        Assert.Empty(GameManager.Instance.PlayersInfo);
    }
    #endregion

    #region E7 Level stats and analytics
    [Fact]
    public void TheLevelsAnalyticsEventCarriesTheBulletsItemsAndDamageCountedDuringPlay()
    {
        Boot();
        EnemyScene.Build();
        Frames(1);
        EnemyScene.Spawn(EnemyType.BasicMelee, EnemyScene.LeftGateX - 0.5f);
        EnemyScene.Spawn(EnemyType.BasicRanged, EnemyScene.RightGateX + 4f);
        LevelScene.Storage(-2f, ItemId.RawFuel);
        var cannon = LevelScene.Cannon(2f, LevelScene.TargetArea(8f, 1));
        cannon.CheatLoadCannonDmg();

        // Player 0 takes raw fuel at -2, and player 1 fires the loaded cannon at 2, aimed at the
        // area at 8.
        Use(0, -2f, "Interact");
        Use(1, 2f, "CastleInteract");
        Seconds(3.5f);
        GameManager.Instance.OnLevelComplete();

        Assert.Equal(1, LevelStats.Instance.RawFuel);
        var (name, data) = AnalyticsEvent.Sent.Last();
        Assert.Equal("E_2_I00", name);
        // One damage bullet, castle damage of 2 from the melee enemy and 1 from the ranged one,
        // and 117/120 of health reported as 98 percent.
        Assert.Equal((1, 2f, 1f, 98), ((int)data["Bullet_DamageAmmo"], (float)data["Castle_BasicMelee"], (float)data["Castle_BasicRanged"], (int)data["Castle_LifePercentage"]));
    }
    #endregion
}
