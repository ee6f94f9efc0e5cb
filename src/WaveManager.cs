using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;

public class WaveManager : MonoBehaviour
{
    /// <summary>
    /// Sets/Gets the instance of this singleton.
    /// </summary>
    public static WaveManager Instance
    {
        get
        {
            if (_instance != null)
                return _instance;

            GameObject go = new GameObject("Wave Manager");

            WaveManager manager = go.AddComponent<WaveManager>();
            _instance = manager;
            
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
    private static WaveManager _instance;

    /// <summary>
    /// Amount of time passed since the start of the scene.
    /// </summary>
    public float Timer { get; set; }
    public bool IsPaused { get; set; }
    public int CurrentWaveIndex { get; set; }
    public int NumberOfPlayers { get; set; }
    public List<WaveSpawn> Waves { get; set; }
    private WaveSpawn PreviousWave { get; set; }
    private WaveSpawn IncomingWave { get; set; }

    private bool HasWarningAppeared { get; set; }

    /// <summary>
    /// Event called when a regular wave (not the final) is about to come.
    /// </summary>
    public event UnityAction OnWaveIncomingEvents;

    /// <summary>
    /// Event called when the final wave is about to come.
    /// </summary>
    public event UnityAction OnFinalWaveIncomingEvents;
    
    [Tooltip("Waves for easy difficulty.")]
    public LevelWaves EasyWavesFile;
    [Tooltip("Waves for normal difficulty.")]
    public LevelWaves LevelWavesFile;
    [Tooltip("Waves for hard difficulty.")]
    public LevelWaves HardWavesFile;
    /// <summary>
    /// Warning time is in the same seconds as TimeToSpawn. If it is 0, the warning fires on the
    /// same frame as the spawn.
    /// </summary>
    [Tooltip("The amount of time when a warning will appear before the wave spawns. Ex: If the wave time is 40, " +
        "and the warning time is 10, the warning will appear when the timer hits the 30 mark (10 seconds before the wave spawns)")]
    public int WarningTimeBeforeSpawn;
    /// <summary>
    /// Used only when GameManager has no players, such as when the level scene is started directly.
    /// </summary>
    public int Temp_NumberOfPlayers;
    [Tooltip("The Top-Left surface Spawn Point")]
    public Transform A0SpawnPoint; //Top left
    [Tooltip("The Top-Right surface Spawn Point")]
    public Transform B0SpawnPoint; //Top right

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void Awake()
    {
        if (_instance != null && _instance != this) //Only allow for one instance of the WaveManager to exist.
        {
            Destroy(gameObject);
            return;
        }
        // Whichever instance runs Awake first wins; a later duplicate destroys its whole
        // GameObject, not just this component.
        _instance = this;
    }

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    private void Start()
    {
        //Set the default timer to 0 seconds
        Timer = 0;
        SetWaves();

        // On a failed check the events stay unhooked and the waves stay paused.
        if (!SpawnAssertions(Waves))
        {
            IsPaused = true;
            return; //If failed assertions, cancel startup process to avoid issues.
        }

        IsPaused = false;
        HasWarningAppeared = false;

        //Hook events to be played when the waves are about to come.
        OnWaveIncomingEvents += WarningAppeared;
        OnFinalWaveIncomingEvents += WarningAppeared;
        // Game over stops the timer; the handler unsubscribes itself so it runs once.
        GameManager.Instance.OnGameOverEvent += GameOverPausetimer;
    }

    private void GameOverPausetimer()
    {
        IsPaused = true;
        GameManager.Instance.OnGameOverEvent -= GameOverPausetimer;
    }

    private void SetWaves()
    {
        //Set the current wave index to the default wave of 0.

        CurrentWaveIndex = 0;

        Waves = GetWaves();
        // Assumes at least one wave; an empty list throws here, and a null from GetWavesDifficulty
        // throws earlier inside GetWaves.
        IncomingWave = Waves[CurrentWaveIndex];

        //Set for loop so that it adds all the numberOfEnemies of all the waves
        for(int i = 0; i < Waves.Count; i++)
        {
            // Adds to LevelManager's existing count rather than replacing it, so calling SetWaves
            // twice double-counts enemies.
            LevelManager.Instance.numberOfEnemies += Waves[i].NumberOfEnemies;
        }
    }

    /// <summary>
    /// This function gets all the waves stored in the XML corresponding to the selected difficulty.
    /// </summary>
    private List<WaveSpawn> GetWaves()
    {
        List<Wave> selectedWaves = GetWavesDifficulty();
        List<WaveSpawn> wavesList = new List<WaveSpawn>();

        if (GameManager.Instance.PlayersInfo.Count <= 0)
        {
            NumberOfPlayers = Temp_NumberOfPlayers;
        }
        else
        {
            NumberOfPlayers = GameManager.Instance.PlayersInfo.Count;
        }
        
        wavesList.AddRange(selectedWaves.Select(wave => WaveLoader.GetWaveSpawn(wave, NumberOfPlayers)));


        return wavesList;
    }

    private List<Wave> GetWavesDifficulty()
    {
        LevelWaves waveFile = null;

        switch (GameManager.Instance.SelectedDifficulty)
        {
            case Difficulty.Easy:         waveFile = EasyWavesFile;  break;
            case Difficulty.Normal:       waveFile = LevelWavesFile; break;
            case Difficulty.Hard:         waveFile = HardWavesFile;  break;
        }

        if (waveFile == null)
        {
            waveFile = LevelWavesFile; //Defaut, if no difficulty waves are assigned, use normal ones.
        }

        if (waveFile == null)
        {
            Debug.LogError($"[WaveManager]: NO WAVE FILE FOUND FOR ANY DIFFICULTY !");
            return null;
        }

        return waveFile.Waves.ToList();
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    private void Update()
    {
        if (IsPaused)
            return;

        Timer += Time.deltaTime;

        // Example: TimeToSpawn 40 and warning 10 means the warning fires once at timer 30. The
        // hooked WarningAppeared stops repeats until the next wave resets the flag.
        if (Timer >= IncomingWave.TimeToSpawn - WarningTimeBeforeSpawn
            && HasWarningAppeared == false) //Warning time, time where red warning lights will appear to alert the player that a wave is incoming.
        {
            //If the current wave is not the final (boss) wave, then call regular OnWaveIncoming.
            if (CurrentWaveIndex < (Waves.Count - 1)) 
            {
                OnWaveIncoming();
            }
            //Otherwise, call OnFinalWaveIncoming.
            else 
            {
                OnFinalWaveIncoming();
            }
        }

        // Timer is never reset between waves, so each wave's TimeToSpawn is an absolute time from
        // scene start and waves must be ordered by ascending time.
        if (Timer >= IncomingWave.TimeToSpawn)
        {
            //Spawn wave
            SpawnWave(IncomingWave);
        }
    }

    /// <summary>
    /// This function is called when a regular (non-final) wave is about to come.
    /// </summary>
    public void OnWaveIncoming()
    {
        if (OnWaveIncomingEvents == null)
        {
            Debug.LogError("[Wave Manager]: No Incoming Events Added !");
            return;    
        }

        OnWaveIncomingEvents.Invoke();
    }

    /// <summary>
    /// This function is called when the final wave (Boss) is about to come.
    /// </summary>
    public void OnFinalWaveIncoming()
    {
        if (OnFinalWaveIncomingEvents == null)
        {
            Debug.LogError("[Wave Manager]: No Final Wave Incoming Events Added !");
            return;
        }

        OnFinalWaveIncomingEvents.Invoke();
    }

    /// <summary>
    /// This function is called when any type of wave is about to come.
    /// Set all waves to have warned only after the function finishes.
    /// </summary>
    private void WarningAppeared()
    {
        HasWarningAppeared = true;
    }

    /// <summary>
    /// This function spawns enemies wave.
    /// </summary>
    private void SpawnWave(WaveSpawn wave)
    {
        //Spawn incoming wave, then call {OnWaveSpawned} which sets the next incoming wave, whether this new {IncomingWave} is the final or not.
        OnWaveSpawned(wave); //Perfect place to play sound effects with specific wave.
    }

    /// <summary>
    /// This function is called when a wave is done spawning enemies to check whether it is the final wave or not.
    /// </summary>
    private void OnWaveSpawned(WaveSpawn wave)
    {
        /*
         * This function also adds enemy previews when the enemies actually spawn.
         */
        AddEnemyPreviews(PossibleLevelSpawners(wave));

        //If there are no waves left, set {IsPaused} to true.
        if (CurrentWaveIndex >= (Waves.Count - 1))
        {
            IsPaused = true;
            Timer = 0;
            return;
        }

        // The warning flag resets only when moving to the next wave, giving each wave one warning.
        HasWarningAppeared = false;
        PreviousWave = IncomingWave;
        CurrentWaveIndex++;
        IncomingWave = Waves[CurrentWaveIndex];
    }

    /// <summary>
    /// This function adds the enemy preview on small icon at the bottom of the level.
    /// </summary>
    private void AddEnemyPreviews(List<LevelSpawner> spawners)
    {
        // Spawners disabled in the wave data are removed here, so previews only cover points
        // actually used.
        LevelSpawner[] possibleSpawners = spawners.Where(s => !s.IsDisabled).ToArray();
        EnemyPreviewManager.Instance.AddEnemyPreviews(spawners: possibleSpawners);
    }

    /// <summary>
    /// This function gets all possible spawners (spawn points) in the current wave/level scene.
    /// </summary>
    /// <returns> Spawners whose spawn points are assigned </returns>
    private List<LevelSpawner> PossibleLevelSpawners(WaveSpawn wave)
    {
        //This is the manual way to do it; using the hardcoded spawn points.
        List<LevelSpawner> spawn = new List<LevelSpawner>();
        // A spawner is included only when its scene spawn point is assigned; this checks the scene
        // field, not the spawner's IsDisabled flag.
        if (A0SpawnPoint != null) spawn.Add(wave.A0Spawner);
        if (B0SpawnPoint != null) spawn.Add(wave.B0Spawner);

        return spawn;
    }

    /// <summary>
    /// NON GAMEPLAY CODE ! Used in editor in the XML file settings to ensure wave index/number of enemies/spawn id/ raw spawn time is OK.
    /// </summary>
    [ExecuteInEditMode]
    public void SafetyVerify()
    {
        List<WaveSpawn> waves = GetWaves();
        SpawnAssertions(waves);
    }

    /// <summary>
    /// NON GAMEPLAY CODE ! Verify if the spawn points and enemy preview points are properly assigned for each individual wave in the level.
    /// </summary>
    private bool SpawnAssertions(List<WaveSpawn> waves)
    {
        int errorCount = 0;

        for (int waveIndex = 0; waveIndex < waves.Count; waveIndex++)
        {
            WaveSpawn wave = waves[waveIndex];

            // Only enabled spawners need their spawn point and preview point assigned. Error
            // messages number waves from 1.
            if (!wave.A0Spawner.IsDisabled)
            {
                ProjectAssertions.IsNotNull(A0SpawnPoint, GetSpawnPointErrorMessage(waveIndex + 1, "A0"), ref errorCount);
                ProjectAssertions.IsNotNull(EnemyPreviewManager.Instance.A0Preview, GetPreviewPointMessage(waveIndex + 1, "A0"), ref errorCount);
            }

            if (!wave.B0Spawner.IsDisabled)
            {
                ProjectAssertions.IsNotNull(B0SpawnPoint, GetSpawnPointErrorMessage(waveIndex + 1, "B0"), ref errorCount);
                ProjectAssertions.IsNotNull(EnemyPreviewManager.Instance.B0Preview, GetPreviewPointMessage(waveIndex + 1, "B0"), ref errorCount);
            }
        }

        if (errorCount > 0)
        {
            Debug.LogError($"[WaveManager {{Error}}]: Verification found {errorCount} errors !");
            return false;
        }

        Debug.Log($"[WaveManager {{Success}}]: Verification found NO errors with spawn/preview points !");
        return true;
    }

    private string GetSpawnPointErrorMessage(int waveIndex, string point) => $"[WaveManager]: Wave {waveIndex}'s {{SPAWN POINT}} *{point}* is NOT assigned (NULL) !";
    private string GetPreviewPointMessage(int waveIndex, string point) => $"[WaveManager]: Wave {waveIndex}'s Enemy Preview Manager Point *{point}* is NOT assigned (NULL) !";

    // SFX Functions

    public void WaveIncomingSFX()
    {
        AudioManager.Instance.PlayEvent("Wave_Incoming");
    }

    public void WaveFinalSFX()
    {
        AudioManager.Instance.PlayEvent("Wave_Final");
    }
}
