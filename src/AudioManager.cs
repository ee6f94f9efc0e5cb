/*
 * Drives Wwise audio by loading the init bank, then loading the main bank from that load's
 * callback. Only after the main bank loads successfully does it persist across scenes and start
 * handling scene loads. Each scene load posts Stop_All_Events, restarts background music where
 * needed, posts Resume_All_Events and reapplies the saved music and effects volumes as RTPC
 * values. The end-of-level methods send players to idle, silence enemies and play victory or
 * defeat music. _bgmId tracks whether background music is considered playing, and null means it
 * must be started.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class AudioManager : AudioManagerBase
{
    AkCallbackManager.BankCallback _initBankCallback;
    AkCallbackManager.BankCallback _bankCallback;

    static AudioManager _instance;
    /// <summary>
    /// Set by PlayBackgroundMusic to the id of the playing music event; ClearBackgroundMusic and
    /// both end-of-level methods reset it to null so the next scene load starts music again.
    /// </summary>
    uint? _bgmId = null;

    public readonly string RtpcBgmKey = "Music_Volume";
    public readonly string RtpcSfxKey = "SFX_Volume";

    public static AudioManager Instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }

            // A missing instance is added to the GameManager's object rather than a new one, so it
            // shares that object's lifetime.
            var container = GameManager.Instance.gameObject;
            var instance = container.AddComponent<AudioManager>();
            _instance = instance;
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    protected void Awake()
    {
        if (_instance != null && _instance != this)
        {
            // Only the duplicate component is destroyed; its GameObject and that object's other
            // components stay.
            Destroy(this);
            return;
        }
        _instance = this;

        _initBankCallback += LoadSoundbank;

        _bankCallback += SoundBankLoaded;
        StartLoadingBank();
    }

    void StartLoadingBank()
    {
        // LoadSoundbank runs from this load's callback and starts the main bank load, so the two
        // banks load one after the other.
        AkSoundEngine.LoadBank(INIT_BANK, _initBankCallback, new object(), -1, out _initsoundbankId);
    }

    void LoadSoundbank(uint in_bankID, IntPtr in_InMemoryBankPtr, AKRESULT in_eLoadResult, uint in_memPoolId, object in_Cookie)
    {
        AkSoundEngine.LoadBank(MAIN_BANK, _bankCallback, new object(), -1, out _soundbankId);
    }

    void SoundBankLoaded(uint in_bankID, IntPtr in_InMemoryBankPtr, AKRESULT in_eLoadResult, uint in_memPoolId, object in_Cookie)
    {
        Debug.Log("Soundbank status: " + in_eLoadResult.ToString());

        if (in_eLoadResult == AKRESULT.AK_Success)
        {
            // The object is kept across scenes only once the main bank has loaded; if that load
            // fails, nothing subscribes to scene loads.
            DontDestroyOnLoad(_instance);

            SceneManager.sceneLoaded += OnSceneLoaded;

            // The handler is called by hand for the scene already open, because sceneLoaded fires
            // only for loads that happen after subscribing.
            OnSceneLoaded(SceneManager.GetActiveScene(), default);
        }
    }

    void OnSceneLoaded(Scene currentScene, LoadSceneMode loadSceneMode)
    {
        PlayEvent("Stop_All_Events");

        // On the main menu, music is started only when _bgmId is null; on any other scene it is
        // cleared and started again, so each gameplay scene begins with a new music instance.
        if (_bgmId == null)
        {
            PlayBackgroundMusic();
        }

        if (!SceneHelper.IsMainMenu(currentScene))
        {
            ClearBackgroundMusic();
            PlayBackgroundMusic();
        }

        PlayEvent("Resume_All_Events");

        StartVolumes();
    }

    public void OnSceneChanged(Scene previousScene, Scene currentScene)
    {
    }

    public void StartVolumes()
    {
        AkSoundEngine.SetRTPCValue(RtpcBgmKey, Prefs.Instance.BgmVolume);
        AkSoundEngine.SetRTPCValue(RtpcSfxKey, Prefs.Instance.SfxVolume);
    }

    public void ChangeBgmVolume(float volume)
    {
        AkSoundEngine.SetRTPCValue(RtpcBgmKey, volume);
    }


    public void ChangeSfxVolume(float volume)
    {
        AkSoundEngine.SetRTPCValue(RtpcSfxKey, volume);
    }

    public void EndLevelVictory()
    {
        ReturnPlayersToIdle();
        StopAllEnemySounds();

        PlayEvent("Stop_All_Events");
        // Victory music is not played when the saved music volume is 0.
        if (Prefs.Instance.BgmVolume > 0)
        {
            PlayEvent("Victory_Music");
        }

        _bgmId = null;
    }

    public void EndLevelDefeat()
    {
        ReturnPlayersToIdle();
        StopAllEnemySounds();

        PlayEvent("Stop_All_Events");
        if (Prefs.Instance.BgmVolume > 0)
        {
            PlayEvent("Defeat_Music");
        }

        _bgmId = null;
    }

    public void ReturnPlayersToIdle()
    {
        var players = FindObjectsOfType<PlayerBase>();

        if (!players.Any())
        {
            return;
        }

        foreach (var player in players)
        {
            player.EndGame();
        }
    }

    public void StopAllEnemySounds()
    {
        var enemies = FindObjectsOfType<EnemyBase>();

        foreach (var enemy in enemies)
        {
            // Enemies with hit points left cheer before their sounds are stopped.
            if (enemy.HitPoints > 0)
            {
                enemy.Cheer();
            }

            enemy.StopEnemySounds();
        }

        var enemySpawners = FindObjectsOfType<EnemyPreview>();

        foreach (var enemySpawner in enemySpawners)
        {
            enemySpawner.StopTimer();
        }
    }

    public void ClearBackgroundMusic()
    {
        _bgmId = null;
        StopEvent("Play_Music", 1);
    }

    public void PlayBackgroundMusic()
    {
        _bgmId = PlayEvent("Play_Music", this.gameObject);
    }
}
