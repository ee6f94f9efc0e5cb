/*
 * Tests the waves of a level built by EnemyScene. RunTo advances time in 0.1 s frames until the
 * wave timer reaches a target or the WaveManager pauses, and assertions at set times check
 * warnings, preview cards and spawned enemies.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Job E1: the WaveManager's waves, warnings and preview cards, each card spawning its enemies.
/// </summary>
public class WaveTests : GameTest
{
    /// <summary>Runs tenth-of-a-second frames until the wave timer reaches the time (or stops after the last wave).</summary>
    private static void RunTo(float time)
    {
        // The IsPaused check ends the loop after the last wave even when the target time is never
        // reached.
        while (WaveManager.Instance.Timer < time && !WaveManager.Instance.IsPaused)
        {
            Frames(1, 0.1f);
        }
    }

    [Fact]
    public void TwoPlayersGetTheirWavesWarningsAndPreviewCardsThatSpawnTheEnemiesAtTheirSpawnPoint()
    {
        Boot();
        var waves = EnemyScene.Build();
        Frames(1);
        var warnings = Object.FindObjectOfType<WaveUIEvents>();
        var previews = EnemyPreviewManager.Instance;

        Assert.Equal(2, waves.NumberOfPlayers);
        Assert.Equal(new[] { 15, 45 }, waves.Waves.Select(w => w.TimeToSpawn));
        // The expected total of 3 + 5 + 3 counts every enemy of both waves.
        Assert.Equal(3 + 5 + 3, LevelManager.Instance.numberOfEnemies);
        RunTo(9.9f);
        Assert.False(warnings.WaveIncomingPanel.GetBool("IsWarning"));
        // The warning switches on between 9.9 and 10.1, ahead of the first wave at 15.
        RunTo(10.1f);
        Assert.True(warnings.WaveIncomingPanel.GetBool("IsWarning"));

        RunTo(15.1f);
        var card = Assert.Single(previews.A0SpawnerPreviews);
        Assert.Empty(previews.B0SpawnerPreviews);
        Assert.Equal(("Preview_BasicMelee_5", "3"), (card.name, card.EnemyQuantity.text));
        Assert.Equal(-1f, card.EnemyPortrait.rectTransform.localScale.x);
        RunTo(19.9f);
        Assert.Empty(Object.FindObjectsOfType<EnemyBase>());
        // The card shown at 15 has spawned nothing by 19.9. By 25.5 three melee enemies stand
        // between A0 and the left gate, and the destroyed card compares false.
        RunTo(25.5f);
        var enemies = Object.FindObjectsOfType<EnemyBasicMelee>();
        Assert.Equal(3, enemies.Length);
        Assert.All(enemies, e => Assert.InRange(e.transform.position.x, EnemyScene.A0X, EnemyScene.LeftGateX));
        Assert.Equal(3, LevelManager.Instance.EnemiesAliveOnA0.Count);
        Assert.False(card);

        RunTo(40.1f);
        Assert.True(warnings.FinalWaveIncomingPanel.GetBool("IsWarning"));
        RunTo(45.1f);
        // The final wave shows two A0 cards spawning after 5 and one B0 card after 10, and the
        // waves are then paused.
        Assert.Equal(new[] { 5, 5 }, previews.A0SpawnerPreviews.Select(p => p.SpawnTime));
        Assert.Equal(5 + 5, Assert.Single(previews.B0SpawnerPreviews).SpawnTime);
        Assert.True(waves.IsPaused);
    }
}
