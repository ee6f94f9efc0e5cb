/*
 * Sends one Unity Analytics custom event that summarizes a finished level. On Start it records a
 * game-start event and subscribes to both the GameManager level-complete and game-over events.
 * Whichever of those fires first removes the handler from both, so one subscription yields at most
 * one report, and the tutorial scene is skipped. The event name encodes difficulty, player count
 * and stage id, and its parameters are read from LevelStats.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class AnalyticsManager : MonoBehaviour
{
    private static AnalyticsManager Instance;

    public void Awake()
    {
        Instance = this;
    }

    public void Update()
    {

    }

    void Start()
    {
        AnalyticsEvent.GameStart();
        GameManager.Instance.OnLevelCompleteEvent += SendAnalytics;
        GameManager.Instance.OnGameOverEvent += SendAnalytics;
    }

    private void SendAnalytics()
    {
        // Removing the handler from both events first means a game over after a level complete, or
        // the reverse, does not send a second report.
        GameManager.Instance.OnLevelCompleteEvent -= SendAnalytics;
        GameManager.Instance.OnGameOverEvent -= SendAnalytics;
        
        if (SceneManager.GetActiveScene().name == "SCN_Tutorial")
        {
            return;
        }

        var stageId = SceneHelper.GetStageId();
        var numberOfPlayers = GameManager.Instance.PlayersInfo.Count;
        var difficulty = GameManager.Instance.SelectedDifficulty;

        OnLevelCompleteAnalytics(difficulty, numberOfPlayers, stageId);
    }

    private void OnLevelCompleteAnalytics(Difficulty difficulty, int numberOfPlayers, string stageId)
    {
        // Example: Normal difficulty, 2 players and stage id "3" give "N_2_3"; a difficulty other
        // than the three listed leaves the prefix empty, giving "_2_3".
        string eventName = string.Empty;

        if (difficulty == Difficulty.Easy) { eventName += "E"; }

        else if (difficulty == Difficulty.Normal) { eventName += "N"; }

        else if (difficulty == Difficulty.Hard) { eventName += "H"; }

        eventName += "_" + numberOfPlayers;

        eventName += "_" + stageId;

        AnalyticsEvent.Custom(eventName, new System.Collections.Generic.Dictionary<string, object>
        {
            {"Castle_LifePercentage", LevelStats.Instance.GetCastleHealthPercentage()},
            {"Bullet_DamageAmmo", LevelStats.Instance.DamageBullet},
            {"Bullet_SlowAmmo", LevelStats.Instance.SlowBullet},
            {"Bullet_StunAmmo", LevelStats.Instance.StunBullet},
            {"Castle_BasicMelee", LevelStats.Instance.CastleBasicMelee},
            {"Castle_BasicRanged", LevelStats.Instance.CastleBasicRanged},
            {"Castle_AdvMelee", LevelStats.Instance.CastleAdvancedMelee},
            {"Castle_AdvRanged", LevelStats.Instance.CastleAdvancedRanged},
            {"EnemiesTransmuted", LevelStats.Instance.EnemiesTransmuted},
            {"StationsDisabled", LevelStats.Instance.StationsDisabled}
        });
    }



}
