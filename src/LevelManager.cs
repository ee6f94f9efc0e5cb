/*
 * Runs one level: it sets castle health from the player count, spawns characters, tracks castle
 * damage and enemy kills, and handles pausing and the win or loss that ends the level. Start
 * subscribes OnGameOver and OnLevelComplete to GameManager's events. EnemyKilled and
 * CastleDamageTaken raise those events through GameManager. Whichever handler runs first
 * unsubscribes both, so only the first outcome reaches this object. Update polls Rewired input to
 * pause and resume. Other objects reach it through the static Instance that Awake sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;

public class LevelManager : MonoBehaviour
{

    #region Variables
    //Castle
    private CastleSettings settings;
    /// <summary>
    /// Both start at the same per-player-count value in Start. Their ratio drives the health bar,
    /// the gate stages and the percentages.
    /// </summary>
    float currentCastleHealth;
    float initialCastleHealth;
    /// <summary>
    /// Counts the gate damage stages already shown, from 0 up to 4. SetCastleState raises it, and
    /// each gate's sprite follows it.
    /// </summary>
    int castleGateIndex = 0;
    
    public event UnityAction OnPauseGameEvent;
    public event UnityAction OnResumeGameEvent;
    public bool IsPaused { get; set; }

    public int numberOfEnemies { get; set; }

    public static LevelManager Instance;

    /// <summary>
    /// Holds enemies alive per spawner id, kept by AddEnemySpawnerIdList and
    /// RemoveEnemySpawnerIdList. Only A0 and B0 are tracked.
    /// </summary>
    [HideInInspector]public List<EnemyBase> EnemiesAliveOnA0 = new List<EnemyBase>();
    [HideInInspector]public List<EnemyBase> EnemiesAliveOnB0 = new List<EnemyBase>();

    [HideInInspector]public List<StationDisable> DisableableStations = new List<StationDisable>();

    [HideInInspector]public List<CastleGate> Gates = new List<CastleGate>();
    
    /// <summary>
    /// Has four fixed slots. Start indexes it by player position, and with no joined players it
    /// calls every slot.
    /// </summary>
    [HideInInspector]public CharacterSpawn[] charactersSpawns = new CharacterSpawn[4];

    #region Character
    [HideInInspector]public List<PlayerBase> PlayersBase = new List<PlayerBase>();
    #endregion

    private bool isVictory;
    private bool isDefeat;

    public CameraShake CameraShake { get; set; }
    /// <summary>
    /// The player who opened the pause. In Update, only that player's pause button resumes the
    /// game.
    /// </summary>
    private Player playerPause;

    private bool levelComplete = false;

    public bool canPause = true;

    /// <summary>
    /// Pairs of Rewired player id and joystick id. ControllerConnected reads them to give a
    /// reconnected joystick back to its player.
    /// </summary>
    public List<Tuple<int, int>> PlayersJoysticks { get; set; }

    public bool IsInvincible { get; set; }
    #endregion

    /// <summary>
    /// Returns false while paused or while GameManager blocks all input. Otherwise players are
    /// scanned in list order, and the first one pressing Pause is stored in playerPause, even if a
    /// later player pressed in the same frame.
    /// </summary>
    public bool GetPauseButtonDown()
    {
        if (IsPaused == true) { return false; }
        if (GameManager.Instance.AllPlayersInputBlock) { return false; }

        var pausePressed = false;
        for (int i = 0; i < PlayersBase.Count; i++)
        {
            if (PlayersBase[i].RewiredPlayer.GetButtonDown(RewiredConsts.Action.Pause))
            {
                pausePressed = true;
                playerPause = PlayersBase[i].RewiredPlayer;
                break;
            }
        }

        return pausePressed;
    }
    
    #region Boot Methods
    public void Awake()
    {
        Instance = this;
        
        settings = Resources.Load<CastleSettings>("Settings/Castle Settings");

        PlayersJoysticks = new List<Tuple<int, int>>();
    }

    private void OnEnable()
    {
        ReInput.ControllerConnectedEvent  += ControllerConnected;
    }

    private void OnDisable()
    {
        ReInput.ControllerConnectedEvent -= ControllerConnected;
    }

    /// <summary>
    /// Skips the two system players. For each other player it looks up the recorded pair by player
    /// id. If the new controller's id matches the recorded joystick, that player's joysticks are
    /// cleared and this one is assigned back.
    /// </summary>
    void ControllerConnected(ControllerStatusChangedEventArgs args) 
    {
        foreach(var player in PlayersBase)
        {
            if (player.RewiredPlayer.id == RewiredConsts.Player.System || player.RewiredPlayer.id == RewiredConsts.Player.System2)
                continue;
            
            var playersJoystick = PlayersJoysticks.FirstOrDefault(pj => pj.Item1 == player.RewiredPlayer.id);
            
            if (args.controllerId == playersJoystick.Item2)
            {
                player.RewiredPlayer.controllers.ClearControllersOfType(ControllerType.Joystick);
                player.RewiredPlayer.controllers.AddController(ControllerType.Joystick, args.controllerId, false);                
            }

        }
    }

    /// <summary>
    /// Runs as a coroutine. Castle health comes from the number of joined players; with none,
    /// WaveManager's Temp_NumberOfPlayers picks the same tiers. The handlers are subscribed before
    /// the 0.2 second wait and spawning happens after it. WaitForSeconds counts scaled time.
    /// </summary>
    private IEnumerator Start()
    {
        IsInvincible = false;
        
        CameraShake = Camera.main.gameObject.AddComponent<CameraShake>();

        switch (GameManager.Instance.PlayersInfo.Count)
        {
            case 1:
                initialCastleHealth = currentCastleHealth = settings.CastleHealth.Players1;
                break;
            case 2:
                initialCastleHealth = currentCastleHealth = settings.CastleHealth.Players2;
                break;
            case 3:
                initialCastleHealth = currentCastleHealth = settings.CastleHealth.Players3;
                break;
            case 4:
                initialCastleHealth = currentCastleHealth = settings.CastleHealth.Players4;
                break;
            case 0:

                if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
                    initialCastleHealth = currentCastleHealth = settings.CastleHealth.Players1;
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)
                    initialCastleHealth = currentCastleHealth = settings.CastleHealth.Players2;
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)
                    initialCastleHealth = currentCastleHealth = settings.CastleHealth.Players3;
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)
                    initialCastleHealth = currentCastleHealth = settings.CastleHealth.Players4;
                break;
        }

        QuestManager.Instance.AddQuestWatchers();

        GameManager.Instance.OnGameOverEvent += OnGameOver;
        GameManager.Instance.OnLevelCompleteEvent += OnLevelComplete;

        yield return new WaitForSeconds(0.2f);

        if (GameManager.Instance.PlayersInfo.Count <= 0)
        {
            for (int i = 0; i < charactersSpawns.Length; i++)
            {
                charactersSpawns[i].SpawnCharacterLevel();


            }
        }
        else
        {
            for (int i = 0; i < GameManager.Instance.PlayersInfo.Count; i++)
            {
                // With one player, the same PlayerInfo fills slots 0 and 1, the second call
                // passing true, and the loop ends after that pass. With two to four players,
                // player i spawns at slot i.
                if (GameManager.Instance.PlayersInfo.Count == 1)
                {
                    charactersSpawns[i].PlayerInfo = GameManager.Instance.PlayersInfo[i];
                    charactersSpawns[i].SinglePlayerSpawnCharacter(false);

                    charactersSpawns[i + 1].PlayerInfo = GameManager.Instance.PlayersInfo[i];
                    charactersSpawns[i + 1].SinglePlayerSpawnCharacter(true);
                    break;
                }
                else
                {
                    charactersSpawns[i].SpawnCharacter(GameManager.Instance.PlayersInfo[i]);
                }
                
            }
        }

    }
    #endregion

    #region Idle Methods
    /// <summary>
    /// The resume check comes first because GetPauseButtonDown returns false while paused. After
    /// victory or defeat, or while canPause is false, no new pause starts.
    /// </summary>
    void Update()
    {
        if (IsPaused && playerPause != null && playerPause.GetButtonDown(RewiredConsts.Action.Pause)) {
            ResumeGame();
            return;
        }

        if (canPause) {
            if (isVictory || isDefeat) return;

            if (GetPauseButtonDown() && GameManager.Instance.AllPlayersInputBlock == false) {
                PauseGame();
                return;
            }
        }
    }
    #endregion

    #region Event Methods
    /// <summary>
    /// Ends the level as a win: it blocks every player's input, stores the castle percentage in
    /// LevelStats, and unsubscribes both handlers so a later game over cannot also run here.
    /// GameManager.LoadLevelSelect consumes the ending flags set below. The achievement checks run
    /// again on every completed level while their conditions hold.
    /// </summary>
    void OnLevelComplete() {
        canPause = false;
        isVictory = true;
        HUDManager.Instance.VictoryHUD();
        
        for (int i = 0; i < PlayersBase.Count; i++) {
            PlayersBase[i].InputBlocked = true;
        }

        LevelStats.Instance.CastleLifePercentage = GetHealthPercentage();
        
        GameManager.Instance.OnGameOverEvent -= OnGameOver;
        GameManager.Instance.OnLevelCompleteEvent -= OnLevelComplete;
        
        AudioManager.Instance.PlayEvent("Stop_All_Events");
        AudioManager.Instance.EndLevelVictory();

        if(GameManager.Instance.GameplayTutorialStage) {
            GameManager.Instance.GameplayTutorialStage = false;
        }
        
        // The ending is queued once any one difficulty is complete, for as long as Prefs does not
        // record it as watched.
        if(Prefs.Instance.EndingWatched == false) {
            if(DataManager.Instance.IsEasyComplete || DataManager.Instance.IsNormalComplete || DataManager.Instance.IsHardComplete) {
                GameManager.Instance.PlayEnding = true;
            }
        }

        // Completing all difficulties also unlocks every character and queues their unlock
        // animation.
        if(Prefs.Instance.TrueEndingWatched == false && DataManager.Instance.AllDifficultiesComplete)
        {
            GameManager.Instance.PlayTrueEnding = true;
            DataManager.Instance.AddCharactersToUnlockAnimation();
            DataHelper.UnlockAllCharacters();
            AchievementManager.Instance.UnlockAchievement(AchievementKeys.ALL_LEVELS_COMPLETE);
        }

        if (DataManager.Instance.IsEasyComplete)
        {
            AchievementManager.Instance.UnlockAchievement(AchievementKeys.EASY_COMPLETE);
            Debug.LogError("Easy Complete");
        }

        if (DataManager.Instance.IsNormalComplete)
        {
            AchievementManager.Instance.UnlockAchievement(AchievementKeys.NORMAL_COMPLETE);
            Debug.LogError("Normal Complete");
        }

        if (DataManager.Instance.IsHardComplete)
        {
            AchievementManager.Instance.UnlockAchievement(AchievementKeys.HARD_COMPLETE);
            Debug.LogError("Hard Complete");
        }

        if (DataManager.Instance.EasyQuestsComplete)
        {
            AchievementManager.Instance.UnlockAchievement(AchievementKeys.EASY_ALL_RELICS);
            Debug.LogError("Easy Relics Complete");
        }

        if (DataManager.Instance.NormalQuestsComplete)
        {
            AchievementManager.Instance.UnlockAchievement(AchievementKeys.NORMAL_ALL_RELICS);
            Debug.LogError("Normal Relics Complete");
        }

        if (DataManager.Instance.HardQuestsComplete)
        {
            AchievementManager.Instance.UnlockAchievement(AchievementKeys.HARD_ALL_RELICS);
            Debug.LogError("Hard Relics Complete");
        }

        if (DataManager.Instance.EasyQuestsComplete && DataManager.Instance.NormalQuestsComplete && DataManager.Instance.HardQuestsComplete)
        {
            AchievementManager.Instance.UnlockAchievement(AchievementKeys.ALL_RELICS);
            Debug.LogError("All Relics Complete");
        }
    }

    /// <summary>
    /// Ends the level as a loss: every EnemyBase in the scene cheers, players are blocked, the
    /// castle percentage is stored and both handlers are unsubscribed, as in OnLevelComplete.
    /// </summary>
    void OnGameOver() {
        canPause = false;
        isDefeat = true;
        HUDManager.Instance.DefeatHUD();
        var _enemies = FindObjectsOfType<EnemyBase>();

        for(var i = 0; i < _enemies.Length; i ++) {
            _enemies[i].Cheer();
        }

        for (var i = 0; i < PlayersBase.Count; i++) {
            PlayersBase[i].InputBlocked = true;
        }
        
        LevelStats.Instance.CastleLifePercentage = GetHealthPercentage();

        GameManager.Instance.OnGameOverEvent -= OnGameOver;
        GameManager.Instance.OnLevelCompleteEvent -= OnLevelComplete;
        
        AudioManager.Instance.EndLevelDefeat();
    }
    #endregion

    #region Castle Methods
    /// <summary>
    /// Plays hit particles only on gates on the attacking enemy's side, then lowers health and
    /// refreshes the bar and the rounded percentage. Game over is raised through GameManager once
    /// health is zero or below.
    /// </summary>
    public void CastleDamageTaken(float damage, bool isEnemyOnRight)
    {
        if(IsInvincible) 
            return;

        for(var i = 0; i < Gates.Count; i++) {
            if(isEnemyOnRight)
            {
                if(Gates[i].IsRightGate)
                {
                    Gates[i].PlayParticle();

                }
            }
            else
            {
                if (!Gates[i].IsRightGate)
                    Gates[i].PlayParticle();
            }
        }

        currentCastleHealth -= damage;
        HUDManager.Instance.CastleHealthHUD.SetHealthBar(currentCastleHealth / initialCastleHealth);

        var convertedPercentage = Mathf.RoundToInt((currentCastleHealth / initialCastleHealth) * 100);

        HUDManager.Instance.CastleHealthHUD.SetHealthPercentage(convertedPercentage);

        if (currentCastleHealth <= 0)
        {
            GameManager.Instance.OnGameOver();
        }

        // The else-if chain advances at most one gate stage per hit, and each stage needs the one
        // before it. Example with 100 initial health: a 60 hit leaves a ratio of 0.4, only the
        // 0.75 branch runs, and the index becomes 1. A following hit of 1 gives 0.39, which passes
        // the 0.5 branch and makes it 2.
        if (currentCastleHealth / initialCastleHealth <= 0.75f && castleGateIndex == 0)
        {
            SetCastleState();
            AudioManager.Instance.PlayEvent("Gate_Hurt");
        } 
        else if (currentCastleHealth / initialCastleHealth <= 0.5f && castleGateIndex == 1)
        {
            SetCastleState();
            AudioManager.Instance.PlayEvent("Gate_Hurt");
        }
        else if (currentCastleHealth / initialCastleHealth <= 0.25f && castleGateIndex == 2)
        {
            SetCastleState();
            AudioManager.Instance.PlayEvent("Gate_Hurt");
        }
        else if (currentCastleHealth / initialCastleHealth <= 0f && castleGateIndex == 3)
        {
            SetCastleState();
            AudioManager.Instance.PlayEvent("Gate_00");
        }
    }

    /// <summary>
    /// Public, so it can also be called outside the damage path. Every registered gate receives the
    /// new index.
    /// </summary>
    public void SetCastleState()
    {
        castleGateIndex++;

        for(var i = 0; i < Gates.Count; i++) {
            Gates[i].SetSprite(castleGateIndex);
        }
    }
    #endregion

    #region State Methods
    /// <summary>
    /// A timeScale of 0 freezes scaled time. Update still runs, so the resume check keeps working.
    /// </summary>
    public void PauseGame() {
        IsPaused = true;

        Time.timeScale = 0;
        OnPauseGameEvent();

        canPause = false;
    }

    public void ResumeGame() {
        IsPaused = false;

        Time.timeScale = 1;
        OnResumeGameEvent();
    }

    /// <summary>
    /// levelComplete stops a second completion as the count keeps falling. If the count is already
    /// zero or less, the next kill completes the level.
    /// </summary>
    public void EnemyKilled() {
        numberOfEnemies--;
        if (numberOfEnemies <= 0 && levelComplete == false) {
            levelComplete = true;
            GameManager.Instance.OnLevelComplete();
        }
    }

    public void AddEnemySpawnerIdList(SpawnerId spawnerId, EnemyBase enemy) {
        if (spawnerId == SpawnerId.A0) {
            EnemiesAliveOnA0.Add(enemy);
        }
        else if (spawnerId == SpawnerId.B0) {
            EnemiesAliveOnB0.Add(enemy);
        }
    }

    /// <summary>
    /// Removes only the first entry holding that exact enemy. As in AddEnemySpawnerIdList, ids
    /// other than A0 and B0 are ignored.
    /// </summary>
    public void RemoveEnemySpawnerIdList(SpawnerId spawnerId, EnemyBase enemy) {
        if (spawnerId == SpawnerId.A0) {
            for (int i = 0; i < EnemiesAliveOnA0.Count; i++) {
                if (EnemiesAliveOnA0[i] == enemy) {
                    EnemiesAliveOnA0.RemoveAt(i);
                    break;
                }
            }
        }
        else if (spawnerId == SpawnerId.B0) {
            for (int i = 0; i < EnemiesAliveOnB0.Count; i++) {
                if (EnemiesAliveOnB0[i] == enemy) {
                    EnemiesAliveOnB0.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rounds up, while GetFixedHealthPercentage rounds to the nearest value: a ratio of 0.123
    /// gives 13 here and 12 there. After overkill both go negative; health of -10 out of 100 gives
    /// -10.
    /// </summary>
    public int GetHealthPercentage()
    {
        return Mathf.CeilToInt((currentCastleHealth / initialCastleHealth) * 100);
    }
    
    public int GetFixedHealthPercentage()
    {
        return Mathf.RoundToInt((currentCastleHealth / initialCastleHealth) * 100);
    }

    #endregion
}
