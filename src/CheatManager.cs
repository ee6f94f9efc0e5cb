/*
 * Watches key and pad input each frame and runs the actions of any cheat code whose combination
 * was entered, while cheats are switched on. A single instance persists across scenes and rebuilds
 * its active cheat list on each scene load, taking main menu or gameplay codes from the settings
 * asset. Each unload clears the list. Keyboard checks use the system player and gamepad checks use
 * player 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Rewired;

public class CheatManager : MonoBehaviour
{
    /// <summary>
    /// Gates both Update and AddCheats; the list is only built on scene load, so switching this on
    /// mid-scene takes effect at the next load.
    /// </summary>
    public bool CheatsActivated = false;
    public CheatCodeSettings CheatSettingsFile = null;
    private static CheatManager _instance = null;
    public static CheatManager Instance
    {
        get
        {
            // The first read with no manager creates a new GameObject with this component, whose
            // Awake then registers it and subscribes to scene events.
            if (_instance == null)
            {
                // Create our gameobject
                GameObject go = new GameObject("Cheat Manager");
                CheatManager manager = go.AddComponent<CheatManager>();
                _instance = manager;
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    public List<CheatCode> CurrentCheats { get; private set; } = null;

    public bool IsMainMenu
    {
        get => SceneManager.GetActiveScene().name == "SCN_MainMenu";
    }

    public bool IsGameplay
    {
        // The splash scene is neither menu nor gameplay, so AddCheats leaves the list empty there.
        get => SceneManager.GetActiveScene().name != "SCN_MainMenu" && SceneManager.GetActiveScene().name != "SCN_Splash";
    }

    void Awake()
    {
        // Keep a singleton
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(this.gameObject);

        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;
    }

    public bool KeyboardInputActivated(Rewired.Player player, KeyboardCheatCombination cheat)
    {
        return player.GetButtonDown(cheat.Input1);
    }

    public bool JoystickInputsActivated(Rewired.Player player, JoystickCheatCombination cheat)
    {
        // The first two buttons must be held while the third is pressed this frame, so holding all
        // three fires only once.
        return player.GetButton(cheat.Input1) && player.GetButton(cheat.Input2) && player.GetButtonDown(cheat.Input3);
    }

    void Update()
    {
        if (!CheatsActivated)
            return;

        if (CurrentCheats == null)
            return;

        if (CurrentCheats.Count == 0)
            return;

        // Keyboard
        for (int i = 0; i < CurrentCheats.Count; i++)
        {
            var cheat = CurrentCheats[i];

            // Every cheat whose key went down this frame fires, so two cheats sharing a key both
            // run.
            if (KeyboardInputActivated(ReInput.players.SystemPlayer, cheat.KeyboardInputs))
            {
                cheat.OnCheatActivated.Invoke();
            }
        }

        // Gamepad
        Player player = ReInput.players.GetPlayer(0);
        if(player == null)
            return;

        for (int i = 0; i < CurrentCheats.Count; i++)
        {
            var cheat = CurrentCheats[i];

            if (JoystickInputsActivated(player, cheat.JoystickInputs))
            {
                cheat.OnCheatActivated.Invoke();
                // Only the first matching pad combination fires per frame.
                break;
            }
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        AddCheats();
    }

    private void OnSceneUnloaded(Scene scene)
    {
        RemoveCheats();
    }

    void AddCheats()
    {
        if (!CheatsActivated)
            return;

        CurrentCheats = new List<CheatCode>();

        if (IsMainMenu && !IsGameplay)
        {
            var mainmenuCheats = CheatSettingsFile.MainMenuCheatCodes;
            foreach (var cheat in mainmenuCheats)
            {
                CurrentCheats.Add(cheat);
            }
        }
        else if (!IsMainMenu && IsGameplay)
        {
            var gameplayCheats = CheatSettingsFile.GameplayCheatCodes;
            foreach (var cheat in gameplayCheats)
            {
                CurrentCheats.Add(cheat);
            }
        }
    }

    void RemoveCheats()
    {
        if (CurrentCheats == null)
        {
            CurrentCheats = new List<CheatCode>();
            return;
        }

        CurrentCheats.Clear();
    }
}
