/*
 * Acts as the HUD singleton for a level. Awake sets Instance and hides the pause, victory and
 * defeat panels, and Start subscribes to LevelManager's pause and resume events. Pausing fades the
 * pause panel in and hides the quests panel; resuming fades it out and only then allows pausing
 * again. Restarting or returning to level select silences audio, unsubscribes and resets a stopped
 * time scale. Victory and defeat panels fade in, and each player's cheer and defeat figures get a
 * controller and are spaced by player count.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HUDManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is already set when other scripts' Start methods run, such as
    /// CastleHealthHUD registering itself.
    /// </summary>
    public static HUDManager Instance;
    public CastleHealthHUD CastleHealthHUD { get; set; }

    public GameObject pausePanel;
    public GameObject QuestsPanel;
    public GameObject victoryPanel;
    public GameObject defeatPanel;

    public List<QuestVictoryDefeatHUD> VictoryQuests;

    public RectTransform[] CheerAnimationsRectTr;
    public RectTransform[] DefeatAnimationsRectTr;

    public Sprite BasicMeleePortrait;
    public Sprite BasicRangedPortrait;
    public Sprite AdvancedMeleePortrait;
    public Sprite AdvancedRangedPortrait;

    public Sprite SpecialistBufferPortrait;
    public Sprite SpecialistDisablerPortrait;
    public Sprite SpecialistTransmuterPortrait;

    public void Awake()
    {
        Instance = this;
        pausePanel.SetActive(false);
        victoryPanel.SetActive(false);
        defeatPanel.SetActive(false);
    }

    void Start()
    {
        // LevelManager.Instance must exist by this Start. RestartLevel and ReturnToLevelSelect
        // remove these handlers again.
        LevelManager.Instance.OnPauseGameEvent += PauseGame;
        LevelManager.Instance.OnResumeGameEvent += ResumeGame;
    }

    public void Resume()
    {
        LevelManager.Instance.ResumeGame();
    }

    void PauseGame()
    {
        AudioManager.Instance.PlayEvent("Pause_All_Events");
        pausePanel.SetActive(true);
        // SetUpdate(true) runs the tween on unscaled time, so it advances even when Time.timeScale
        // is 0.
        pausePanel.GetComponent<CanvasGroup>().DOFade(1f, 0.2f).SetUpdate(true);
        QuestsPanel.SetActive(false);
    }

    void ResumeGame()
    {
        AudioManager.Instance.PlayEvent("Resume_All_Events");
        // canPause is restored only in DisablePause, once this 0.2 s fade completes.
        pausePanel.GetComponent<CanvasGroup>().DOFade(0f, 0.2f).OnComplete(DisablePause).SetUpdate(true);
        QuestsPanel.SetActive(true);
    }

    void DisablePause()
    {
        pausePanel.SetActive(false);
        LevelManager.Instance.canPause = true;
    }

    public void RestartLevel()
    {
        AudioManager.Instance.PlayEvent("Resume_All_Events");
        AudioManager.Instance.PlayEvent("Stop_All_Events");
        AudioManager.Instance.ReturnPlayersToIdle();
        AudioManager.Instance.StopAllEnemySounds();

        LoadingManager.Instance.LoadScene(SceneManager.GetActiveScene().name);

        // Unsubscribed so LevelManager stops calling this instance's handlers after the scene
        // changes.
        LevelManager.Instance.OnPauseGameEvent -= PauseGame;
        LevelManager.Instance.OnResumeGameEvent -= ResumeGame;

        GameManager.Instance.OnRestart();

        // Only a fully stopped time scale is reset; any other value is left unchanged.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
    }

    public void ReturnToLevelSelect()
    {
        AudioManager.Instance.PlayEvent("Resume_All_Events");
        AudioManager.Instance.PlayEvent("Stop_All_Events");
        AudioManager.Instance.ReturnPlayersToIdle();
        AudioManager.Instance.StopAllEnemySounds();

        GameManager.Instance.LoadLevelSelect();

        LevelManager.Instance.OnPauseGameEvent -= PauseGame;
        LevelManager.Instance.OnResumeGameEvent -= ResumeGame;

        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
    }

    public void ReturnToMainMenu()
    {
        GameManager.Instance.LoadMainMenu();
    }

    public void DefeatHUD()
    {
        // Alpha is set to zero before activation so the panel does not appear at full opacity
        // before the fade starts. Unlike the pause fades, this tween uses scaled time, so it
        // advances only while Time.timeScale is above zero.
        defeatPanel.GetComponent<CanvasGroup>().alpha = 0f;
        defeatPanel.SetActive(true);
        defeatPanel.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
    }

    public void VictoryHUD()
    {
        victoryPanel.GetComponent<CanvasGroup>().alpha = 0f;
        victoryPanel.SetActive(true);
        victoryPanel.GetComponent<CanvasGroup>().DOFade(1, 0.5f);

        for (var i = 0; i < CheerAnimationsRectTr.Length; i++)
        {
            // Every cheer figure gets IsVictory, including figures never activated by
            // SetCharactersHUDAnimation.
            CheerAnimationsRectTr[i].GetComponent<Animator>().SetBool("IsVictory", true);
        }
    }

    /// <summary>
    /// playerNumber is a zero-based index into both figure arrays. The same controller drives that
    /// player's cheer and defeat figures, both figures are activated, and then all figures are
    /// respaced.
    /// </summary>
    public void SetCharactersHUDAnimation(int playerNumber, RuntimeAnimatorController animator)
    {
        CheerAnimationsRectTr[playerNumber].GetComponent<Animator>().runtimeAnimatorController = animator;
        CheerAnimationsRectTr[playerNumber].gameObject.SetActive(true);

        DefeatAnimationsRectTr[playerNumber].GetComponent<Animator>().runtimeAnimatorController = animator;
        DefeatAnimationsRectTr[playerNumber].gameObject.SetActive(true);

        RearrengeHUDPlayerAnimations();
    }

    /// <summary>
    /// Spaces figures 100 units apart around x = 0. One or two players use -50 and 50, three use
    /// -100, 0 and 100, and four use -150 to 150. With one player, slot 1 is still moved, so both
    /// arrays need at least two entries. Any other player count leaves positions unchanged.
    /// </summary>
    public void RearrengeHUDPlayerAnimations()
    {
        var numberOfPlayers = GameManager.Instance.PlayersInfo.Count;

        if (numberOfPlayers == 1 || numberOfPlayers == 2)
        {
            CheerAnimationsRectTr[0].localPosition = new Vector3(-50, CheerAnimationsRectTr[0].localPosition.y, CheerAnimationsRectTr[0].localPosition.z);
            CheerAnimationsRectTr[1].localPosition = new Vector3(50, CheerAnimationsRectTr[1].localPosition.y, CheerAnimationsRectTr[1].localPosition.z);

            // Defeat figures copy y and z from the matching cheer figure, except slots 2 and 3,
            // which copy them from cheer slot 1.
            DefeatAnimationsRectTr[0].localPosition = new Vector3(-50, CheerAnimationsRectTr[0].localPosition.y, CheerAnimationsRectTr[0].localPosition.z);
            DefeatAnimationsRectTr[1].localPosition = new Vector3(50, CheerAnimationsRectTr[1].localPosition.y, CheerAnimationsRectTr[1].localPosition.z);
        }
        else if (numberOfPlayers == 3)
        {
            CheerAnimationsRectTr[0].localPosition = new Vector3(-100, CheerAnimationsRectTr[0].localPosition.y, CheerAnimationsRectTr[0].localPosition.z);
            CheerAnimationsRectTr[1].localPosition = new Vector3(0, CheerAnimationsRectTr[1].localPosition.y, CheerAnimationsRectTr[1].localPosition.z);
            CheerAnimationsRectTr[2].localPosition = new Vector3(100, CheerAnimationsRectTr[1].localPosition.y, CheerAnimationsRectTr[1].localPosition.z);

            DefeatAnimationsRectTr[0].localPosition = new Vector3(-100, CheerAnimationsRectTr[0].localPosition.y, CheerAnimationsRectTr[0].localPosition.z);
            DefeatAnimationsRectTr[1].localPosition = new Vector3(0, CheerAnimationsRectTr[1].localPosition.y, CheerAnimationsRectTr[1].localPosition.z);
            DefeatAnimationsRectTr[2].localPosition = new Vector3(100, CheerAnimationsRectTr[1].localPosition.y, CheerAnimationsRectTr[1].localPosition.z);
        }
        else if (numberOfPlayers == 4)
        {
            CheerAnimationsRectTr[0].localPosition = new Vector3(-150, CheerAnimationsRectTr[0].localPosition.y, CheerAnimationsRectTr[0].localPosition.z);
            CheerAnimationsRectTr[1].localPosition = new Vector3(-50, CheerAnimationsRectTr[1].localPosition.y, CheerAnimationsRectTr[1].localPosition.z);
            CheerAnimationsRectTr[2].localPosition = new Vector3(50, CheerAnimationsRectTr[1].localPosition.y, CheerAnimationsRectTr[1].localPosition.z);
            CheerAnimationsRectTr[3].localPosition = new Vector3(150, CheerAnimationsRectTr[1].localPosition.y, CheerAnimationsRectTr[1].localPosition.z);

            DefeatAnimationsRectTr[0].localPosition = new Vector3(-150, CheerAnimationsRectTr[0].localPosition.y, CheerAnimationsRectTr[0].localPosition.z);
            DefeatAnimationsRectTr[1].localPosition = new Vector3(-50, CheerAnimationsRectTr[1].localPosition.y, CheerAnimationsRectTr[1].localPosition.z);
            DefeatAnimationsRectTr[2].localPosition = new Vector3(50, CheerAnimationsRectTr[1].localPosition.y, CheerAnimationsRectTr[1].localPosition.z);
            DefeatAnimationsRectTr[3].localPosition = new Vector3(150, CheerAnimationsRectTr[1].localPosition.y, CheerAnimationsRectTr[1].localPosition.z);
        }
    }

    /// <summary>
    /// Quest i fills VictoryQuests[i] and is shown as number i + 1, so VictoryQuests needs at least
    /// as many entries as quests.
    /// </summary>
    public void SetVictoryQuestsHUD(QuestInfo[] quests)
    {
        for(var index = 0; index < quests.Length; index++)
        {
            var quest = quests[index];
            var hud = VictoryQuests[index];

            hud.OnVictoryDisplayed(quest, index +1);
        }
    }
}
