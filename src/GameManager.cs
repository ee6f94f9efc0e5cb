/*
 * Keeps game-wide state that outlives scene loads: the chosen difficulty, arc, level and scene,
 * the joined players, and flags that steer the next scene load. The object survives loads through
 * DontDestroyOnLoad. The Instance getter creates one on first use when none exists, and Awake
 * destroys any later duplicate. The scene methods pick a destination from the flags and hand it to
 * LoadingManager. LevelManager subscribes to the two events in each level, and OnRestart strips
 * their handlers before the next one.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    #region Variables
    static GameManager _instance;

    public static GameManager Instance
    {
        // Adding the component runs Awake on the new object, which already sets _instance, so the
        // assignment below stores the same object.
        get
        {
            if (_instance != null)
            {
                return _instance;
            }

            var newGameManager = new GameObject("Game Manager");
            var gameManager = newGameManager.AddComponent<GameManager>();

            _instance = gameManager;
            
            return _instance;
        }
        set { _instance = value; }
    }

    public PlayerSettings PlayerSettings;
    public CharacterSettings CharacterDatabase;

    public bool CharacterSelectOnSceneLoad { get; set; }
    public bool AllPlayersInputBlock { get; set; }
    public bool PersistenInputBlock { get; set; }
    public bool LevelSelectOnSceneLoad { get; set; }

    public Difficulty SelectedDifficulty { get; private set; }
    public ArcId SelectedArc { get; private set; }
    public int SelectedLevelIndex { get; private set; }
    public int SelectedLevelNumber { get; private set; }
    public string SelectedSceneName { get; private set; }
    
    [HideInInspector]public bool FirstPlay = true;

    public bool GameplayTutorialStage { get; set; }
    
    /// <summary>
    /// Filled by SetPlayers in call order, with no duplicate check. LevelManager reads its count
    /// and order to choose castle health and spawn slots.
    /// </summary>
    [field: SerializeField] public List<PlayerInfo> PlayersInfo { get; set; }

    public event UnityAction OnGameOverEvent;
    public event UnityAction OnLevelCompleteEvent;

    /// <summary>
    /// Set by LevelManager when a completed level finishes a difficulty or all of them.
    /// LoadLevelSelect reads them and clears each flag it acts on.
    /// </summary>
    public bool PlayEnding { get; set; }
    public bool PlayTrueEnding { get; set; }
    public bool PlayFennotroDialogue { get; set; }
    #endregion

    #region Boot Methods
    private void Awake()
    {
        // A second instance destroys its own object and returns before it can subscribe to scene
        // events or reload saved data.
        if (_instance != null && _instance != this) 
        {
            Destroy(gameObject);
            return;
        }
        
        _instance = this;

        DontDestroyOnLoad(gameObject);

        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;

        PlayersInfo = new List<PlayerInfo>();
        
        if(SteamManager.Initialized) {
            Debug.Log(string.Format("Steam user name: {0}", SteamFriends.GetPersonaName()));
        }
        
        DataManager.Instance.LoadGame();

        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Runs after Awake, so the difficulty is reset to Easy once at startup and later
    /// ChangeDifficulty calls stand.
    /// </summary>
    void Start()
    {
        SelectedDifficulty = Difficulty.Easy;
        Cursor.visible = false;
    }

    void Update()
    {
    }
    #endregion

    #region Idle Methods
    /// <summary>
    /// The int is cast straight to Difficulty with no range check, so the caller must pass the
    /// enum's underlying value.
    /// </summary>
    public void ChangeDifficulty(int difficulty) {
        SelectedDifficulty = (Difficulty)difficulty;
    }
    #endregion

    #region Scene Management
    /// <summary>
    /// Until the tutorial has been played, the tutorial scene replaces the selected one and
    /// GameplayTutorialStage is set. LevelManager clears that flag when a level completes.
    /// </summary>
    public void LoadArcLevel() {
        if(!Prefs.Instance.TutorialPlayed) {
            LoadingManager.Instance.LoadScene("SCN_Tutorial");
            GameplayTutorialStage = true;
            return;
        }

        LoadingManager.Instance.LoadScene(SelectedSceneName);
    }
    
    /// <summary>
    /// Checks run in a fixed order: an unplayed level-select tutorial, then the ending, then the
    /// true ending, then the plain main menu with level select open. If both ending flags are set,
    /// only the ending plays and PlayTrueEnding waits for the next call.
    /// </summary>
    public void LoadLevelSelect() {
        OnRestart();

        if(!Prefs.Instance.LevelSelectTutorialPlayed) {
            PersistenInputBlock = true;
            AllPlayersInputBlock = true;

            LevelSelectOnSceneLoad = true;
            LoadingManager.Instance.LoadScene("SCN_MainMenu");
            return;
        }
        
        if(PlayEnding) {
            PersistenInputBlock = true;
            
            LevelSelectOnSceneLoad = false;
            LoadingManager.Instance.LoadScene("SCN_EndCinematics");
            PlayEnding = false;
            return;
        }
        
        if(PlayTrueEnding) {
            PersistenInputBlock = true;
            
            LevelSelectOnSceneLoad = false;
            LoadingManager.Instance.LoadScene("SCN_TrueEndCinematics");
            Prefs.Instance.TrueEndingWatched = true;
            PlayTrueEnding = false;
            return;
        }

        LevelSelectOnSceneLoad = true;
        LoadingManager.Instance.LoadScene("SCN_MainMenu");
    }

    public void LoadMainMenu() {
        // Unlike LoadLevelSelect, this forgets the joined players, so the next level starts with
        // an empty PlayersInfo.
        AudioManager.Instance.PlayEvent("Stop_All_Events");

        LevelSelectOnSceneLoad = false;

        PlayersInfo.Clear();

        LoadingManager.Instance.LoadScene("SCN_MainMenu");
    }
    #endregion

    #region Level Methods
    public void SetPlayers(Character character, Rewired.Player controllerPlayer, int playerId, int slotIndex, int controllerId) {
        PlayerInfo playerInfo = new PlayerInfo(character, controllerPlayer, playerId, slotIndex, controllerId);
        PlayersInfo.Add(playerInfo);
    }

    public void SetLevel(string sceneName, ArcId arc, int levelIndex, int levelNumber)
    {
        SelectedArc = arc;
        SelectedLevelIndex = levelIndex;
        SelectedLevelNumber = levelNumber;
        SelectedSceneName = sceneName;
    }
    #endregion
    
    #region Scene Methods
    void OnSceneLoaded(Scene scene, LoadSceneMode mode) {

    }

    void OnSceneUnloaded(Scene scene) {
 
    }
    #endregion

    /// <summary>
    /// Each handler is removed from a copied invocation list. Afterwards level completion only
    /// calls DataManager.UnlockNextLevel until a LevelManager subscribes again, and game over has
    /// no handlers.
    /// </summary>
    public void OnRestart() {
        if (OnLevelCompleteEvent != null) 
        {
            Delegate[] eventList = OnLevelCompleteEvent.GetInvocationList(); 
 
            foreach (Delegate del in eventList) 
            {
                OnLevelCompleteEvent -= (UnityAction)del; 
            }
        }

        OnLevelCompleteEvent += DataManager.Instance.UnlockNextLevel;

        if (OnGameOverEvent != null) 
        {
            Delegate[] eventList = OnGameOverEvent.GetInvocationList(); 
 
            foreach (Delegate del in eventList) 
            {
                OnGameOverEvent -= (UnityAction)del; 
            }
        }
    }

    public void OnGameOver()
    {
        if (OnGameOverEvent != null)
        {
            OnGameOverEvent();
        }
    }

    public void OnLevelComplete()
    {
        if (OnLevelCompleteEvent != null)
        {
            OnLevelCompleteEvent();
        }
    }
}
