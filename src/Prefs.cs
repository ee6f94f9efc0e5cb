/*
 * Keeps game settings and progress flags in Unity PlayerPrefs behind one persistent component.
 * Instance returns the live component or creates a GameObject holding a new one. Awake keeps only
 * the first component, destroying later copies and carrying the kept one across scene loads. Each
 * property reads and writes PlayerPrefs directly with no cached copy, storing bools as 1 or 0 and
 * enums as their int values. Start writes first-run defaults when the first-time key is missing
 * and then asks the AudioManager to apply volumes.
 */
using System;

using UnityEngine;

public class Prefs : MonoBehaviour
{
    #region Key Constants
    private const string KEY_FIRST_TIME = "FIRST_TIME";
    private const string KEY_TUTORIAL_PLAYED = "TUTORIAL_PLAYED";
    private const string KEY_INTROCINEMATICS_PLAYED = "INTROCINEMATICS_PLAYED";
    private const string KEY_LEVELSELECTTUTORIAL_PLAYED = "LEVELSELECTTUTORIAL_PLAYED";
    private const string KEY_CHARACTERSELECTTUTORIAL_PLAYED = "CHARACTERSELECTTUTORIAL_PLAYED";
    private const string KEY_LANGUAGE = "LANGUAGE";
    private const string KEY_LAST_SELECTED_ARC = "LAST_SELECTED_ARC";
    private const string KEY_LAST_SELECTED_LEVEL = "LAST_SELECTED_LEVEL";
    private const string KEY_LAST_SELECTED_DIFFICULTY = "LAST_SELECTED_DIFFICULTY";
    private const string KEY_BGM_VOLUME = "BGM_VOLUME";
    private const string KEY_SFX_VOLUME = "SFX_VOLUME";

    //Dialogue Arc
    private const string KEY_DIALOGUE_ARC01 = "DIALOGUE_ARC01";
    private const string KEY_DIALOGUE_ARC02 = "DIALOGUE_ARC02";
    private const string KEY_DIALOGUE_ARC03 = "DIALOGUE_ARC03";
    private const string KEY_DIALOGUE_ARC04 = "DIALOGUE_ARC04";

    //Endings
    private const string KEY_ENDING_WATCHED = "ENDING_WATCHED";
    private const string KEY_TRUEENDING_WATCHED = "TRUEENDING_WATCHED";
    #endregion

    /// <summary>
    /// Backing field for Instance; Unity's overloaded bool test on it treats a destroyed component
    /// as absent.
    /// </summary>
    private static Prefs _instance;

    /// <summary>
    /// The setter replaces the reference without destroying the previous component.
    /// </summary>
    public static Prefs Instance
    {
        get
        {
            if (_instance)
                return _instance;

            // AddComponent runs Awake at once, which registers the new component as _instance and
            // marks it to survive scene loads.
            GameObject container = new GameObject("Prefs");
            return _instance = container.AddComponent<Prefs>();
        }

        set
        {
            _instance = value;
        }
    }

    #region Properties
    public bool TrueEndingWatched
    {
        // A missing key reads as 0 from PlayerPrefs, so each flag reads false until it is written;
        // the setter stores true as 1 and false as 0.
        get => PlayerPrefs.GetInt(KEY_TRUEENDING_WATCHED) == 1; // Convert the saved int to a bool
        set
        {
            PlayerPrefs.SetInt(KEY_TRUEENDING_WATCHED, Convert.ToInt32(value));
        }
    }

    public bool EndingWatched
    {
        get => PlayerPrefs.GetInt(KEY_ENDING_WATCHED) == 1; // Convert the saved int to a bool
        set
        {
            PlayerPrefs.SetInt(KEY_ENDING_WATCHED, Convert.ToInt32(value));
        }
    }

    /// <summary>
    /// True means the arc's intro dialogue has yet to be played; the dialogue sets it false when it
    /// ends, and Start sets all four true on a first run.
    /// </summary>
    public bool FirstTimePlayingArc01
    {
        get => PlayerPrefs.GetInt(KEY_DIALOGUE_ARC01) == 1; // Convert the saved int to a bool
        set
        {
            PlayerPrefs.SetInt(KEY_DIALOGUE_ARC01, Convert.ToInt32(value));
        }
    }

    public bool FirstTimePlayingArc02
    {
        get => PlayerPrefs.GetInt(KEY_DIALOGUE_ARC02) == 1; // Convert the saved int to a bool
        set
        {
            PlayerPrefs.SetInt(KEY_DIALOGUE_ARC02, Convert.ToInt32(value));
        }
    }

    public bool FirstTimePlayingArc03
    {
        get => PlayerPrefs.GetInt(KEY_DIALOGUE_ARC03) == 1; // Convert the saved int to a bool
        set
        {
            PlayerPrefs.SetInt(KEY_DIALOGUE_ARC03, Convert.ToInt32(value));
        }
    }

    public bool FirstTimePlayingArc04
    {
        get => PlayerPrefs.GetInt(KEY_DIALOGUE_ARC04) == 1; // Convert the saved int to a bool
        set
        {
            PlayerPrefs.SetInt(KEY_DIALOGUE_ARC04, Convert.ToInt32(value));
        }
    }

    /// <summary>
    /// Written as true on a first run and not cleared in this class, so it marks that the defaults
    /// have been set.
    /// </summary>
    public bool FirstTimePlaying
    {
        get => PlayerPrefs.GetInt(KEY_FIRST_TIME) == 1; // Convert the saved int to a bool
        set
        {
            PlayerPrefs.SetInt(KEY_FIRST_TIME, Convert.ToInt32(value));
        }
    }

    public bool TutorialPlayed
    {
        get => PlayerPrefs.GetInt(KEY_TUTORIAL_PLAYED) == 1; // Convert the saved int to a bool
        set
        {
            PlayerPrefs.SetInt(KEY_TUTORIAL_PLAYED, Convert.ToInt32(value));
        }
    }

    public bool CharacterSelectTutorialPlayed
    {
        get => PlayerPrefs.GetInt(KEY_CHARACTERSELECTTUTORIAL_PLAYED) == 1; // Convert the saved int to a bool
        set
        {
            PlayerPrefs.SetInt(KEY_CHARACTERSELECTTUTORIAL_PLAYED, Convert.ToInt32(value));
        }
    }

    public bool LevelSelectTutorialPlayed
    {
        get => PlayerPrefs.GetInt(KEY_LEVELSELECTTUTORIAL_PLAYED) == 1; // Convert the saved int to a bool
        set
        {
            PlayerPrefs.SetInt(KEY_LEVELSELECTTUTORIAL_PLAYED, Convert.ToInt32(value));
        }
    }

    public bool IntroCinematicPlayed
    {
        get => PlayerPrefs.GetInt(KEY_INTROCINEMATICS_PLAYED) == 1; // Convert the saved int to a bool
        set
        {
            PlayerPrefs.SetInt(KEY_INTROCINEMATICS_PLAYED, Convert.ToInt32(value));
        }
    }

    public ArcId LastSelectedArc
    {
        // A missing key reads as 0, so the arc, difficulty and language read as the enum member
        // with value 0 until Start writes defaults.
        get => (ArcId)PlayerPrefs.GetInt(KEY_LAST_SELECTED_ARC);
        set
        {
            PlayerPrefs.SetInt(KEY_LAST_SELECTED_ARC, (int)value);
        }
    }

    public int LastSelectedLevel
    {
        get => PlayerPrefs.GetInt(KEY_LAST_SELECTED_LEVEL);
        set
        {
            PlayerPrefs.SetInt(KEY_LAST_SELECTED_LEVEL, value);
        }
    }

    public Difficulty LastSelectedDifficulty
    {
        get => (Difficulty)PlayerPrefs.GetInt(KEY_LAST_SELECTED_DIFFICULTY);
        set
        {
            PlayerPrefs.SetInt(KEY_LAST_SELECTED_DIFFICULTY, (int)value);
        }
    }

    public Language Language
    {
        get => (Language)PlayerPrefs.GetInt(KEY_LANGUAGE);
        set
        {
            PlayerPrefs.SetInt(KEY_LANGUAGE, (int)value);
        }
    }

    /// <summary>
    /// Stored as a plain int; Start's first-run default is 50, and a read before any write gives 0.
    /// </summary>
    public int BgmVolume
    {
        get => PlayerPrefs.GetInt(KEY_BGM_VOLUME);
        set
        {
            PlayerPrefs.SetInt(KEY_BGM_VOLUME, value);
        }
    }

    public int SfxVolume
    {
        get => PlayerPrefs.GetInt(KEY_SFX_VOLUME);
        set
        {
            PlayerPrefs.SetInt(KEY_SFX_VOLUME, value);
        }
    }
    #endregion

    private void Awake()
    {
        // Gestisce il singleton
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            _instance = this;
        }

        // Per caricare le impostazioni dell'utente
        DontDestroyOnLoad(_instance);
    }

    private void Start()
    {
        // HasKey, not the stored value, decides first run, so only a save with no first-time key
        // gets these defaults.
        if (!PlayerPrefs.HasKey(KEY_FIRST_TIME))
        {
            Debug.LogWarning("[Prefs]: First time playing");
            FirstTimePlaying = true; // Set KEY_FIRST_TIME = 1
            LastSelectedArc = ArcId.Arc1;
            LastSelectedLevel = 0; // Set this = 0
            LastSelectedDifficulty = Difficulty.Easy;
            this.Language = Language.English;
            this.BgmVolume = 50;
            this.SfxVolume = 50;
            this.FirstTimePlayingArc01 = true;
            this.FirstTimePlayingArc02 = true;
            this.FirstTimePlayingArc03 = true;
            this.FirstTimePlayingArc04 = true;
        }

        // Runs after the defaults are written, so on a first run the volume keys already hold 50
        // when audio starts.
        AudioManager.Instance.StartVolumes();
    }

    void LoadSettings()
    {
    }
}
