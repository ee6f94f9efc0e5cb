using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Rewired;
using Rewired.Integration.UnityUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs before default-order scripts so Instance is assigned before other Awake/Start calls that
/// read PanelManager.Instance, including UILabelManager's lazy getter.
/// </summary>
[DefaultExecutionOrder(-1000)]
public class PanelManager : MonoBehaviour
{
    public Transform UiBunnyLeft;
    public Transform UiBunnyRight;

    [Header("First panel to be selected in the Main Menu scene")]
    public UiPanel FirstPanel;
    public UiPanel LevelSelectPanel;
    public UiPanel CharacterSelectPanel;

    public float PunchTime;
    public float TransitionTime;
    
    public CanvasGroup BackLabel;
    public CanvasGroup OkLabel;
    public HoldButtonAction CharacterSelectBackButton;

    [Header("Arc Background Images")]
    public List<Image> ArcImages;
    public List<Transform> ArcImagesTr;
    public DialogueController CharSelectDialogue, LevelSelectDialogue, FennotroUnlockDialogue;

    public CanvasGroup ControllerRecommended;
    public Image whiteBackground;
    public TextMeshProUGUI controllerRecommendedText;

    public static PanelManager Instance { get; set; }
    public UiPanel PreviousActivePanel { get; set; }
    public UiPanel CurrentActivePanel { get; set; }

    /// <summary>
    /// These three checks compare against exact GameObject names, so renaming a panel in the scene
    /// silently makes them false and NextPanel stops remembering its highlighted element.
    /// </summary>
    public bool IsMainMenu => CurrentActivePanel.name == "01 Panel Main Menu";
    public bool IsGameModes => CurrentActivePanel.name == "01a Game Modes";
    public bool IsOptions => CurrentActivePanel.name == "01b Panel Options";

    public bool GetUiButtonDown(string actionName)
    {
        return ReInput.players.AllPlayers.Any(p =>
        {
            return p.GetButtonDown(actionName);
        });
    }

    bool isPunchLabelActive = false;

    /// <summary>
    /// Adds a BackGroundFade to every SpriteRenderer under each arc so ChangeBackgroundImage can
    /// find them by type later; this must happen before Start calls ChangeBackgroundImage.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        for (int i = 0; i < ArcImagesTr.Count; i++)
        {
            SpriteRenderer[] renderers = ArcImagesTr[i].GetComponentsInChildren<SpriteRenderer>();

            for (int j = 0; j < renderers.Length; j++)
            {
                renderers[j].gameObject.AddComponent<BackGroundFade>();
            }

        }

        StartCoroutine(EnableInputsAfterSplash());
    }

    /// <summary>
    /// Keeps the Rewired UI input module disabled until the hint has finished, so menu buttons
    /// cannot be pressed during the splash. If the EventSystem has no such module the hint is never
    /// shown or hidden.
    /// </summary>
    IEnumerator EnableInputsAfterSplash()
    {
        var module = EventSystem.current.gameObject.GetComponent<RewiredStandaloneInputModule>();

        if (module == null)
            yield break;

        module.enabled = false;

        if (GameManager.Instance.FirstPlay)
        {
            ControllerRecommended.gameObject.SetActive(true);
            whiteBackground.gameObject.SetActive(true);
            controllerRecommendedText.gameObject.SetActive(true);

            ControllerRecommended.alpha = 0;
            controllerRecommendedText.color = new Color(controllerRecommendedText.color.r, controllerRecommendedText.color.g, controllerRecommendedText.color.b, 0);


            ControllerRecommended.DOFade(1, 1);
            controllerRecommendedText.DOFade(1, 1);

            // Timeline for the first play: 1s fade in, 3s wait measured from the start of that
            // fade, then 1s fade out, about 4s in total before input returns.
            yield return new WaitForSeconds(3);
            
            ControllerRecommended.DOFade(0, 1);
            whiteBackground.DOFade(0, 1);
            controllerRecommendedText.DOFade(0, 1);

            GameManager.Instance.FirstPlay = false;

            // Waits for the 1s fade-out tweens to finish before deactivating, otherwise the
            // objects would vanish mid-fade.
            yield return new WaitForSeconds(1);
            ControllerRecommended.gameObject.SetActive(false);
            whiteBackground.gameObject.SetActive(false);
            controllerRecommendedText.gameObject.SetActive(false);
        }
        else
        {
            ControllerRecommended.gameObject.SetActive(false);
            whiteBackground.gameObject.SetActive(false);
            controllerRecommendedText.gameObject.SetActive(false);
        }

        // Waits one extra frame before re-enabling the module so a button press from the current
        // frame is not read as a menu confirm.
        yield return null;

        module.enabled = true;
    }

    private void Start()
    {
        // FirstPanel is disabled first and re-enabled below only if it ends up as the starting
        // panel, so exactly one start panel runs its OnEnable.
        FirstPanel.gameObject.SetActive(false);

        var currentPanel = FirstPanel;

        ToggleLabels(false, true);

        //If LevelSelectOnSceneLoad == true then go straight to the level select screen w/o NUX
        if (GameManager.Instance.LevelSelectOnSceneLoad)
        {
            currentPanel = LevelSelectPanel;

            LevelSelectPanel.GetComponent<LevelSelect>().HighlightLevelOnEnable = true;

            ToggleLabels(true, true);

            // During the gameplay tutorial stage the level select is skipped and the menu opens on
            // FirstPanel, with the input block from the tutorial lifted.
            if (GameManager.Instance.GameplayTutorialStage)
            {
                currentPanel = FirstPanel;
                GameManager.Instance.AllPlayersInputBlock = false;
            }
            else
            {
                if (Prefs.Instance.LevelSelectTutorialPlayed == false)
                {
                    LevelSelectDialogue.Activate();
                }
            }
        }

        else if (GameManager.Instance.CharacterSelectOnSceneLoad)
        {
            currentPanel = CharacterSelectPanel;
            // Cleared once used, so later menu loads open on the first panel again.
            GameManager.Instance.CharacterSelectOnSceneLoad = false;

            if (Prefs.Instance.CharacterSelectTutorialPlayed == false)
            {
                CharSelectDialogue.Activate();
                ToggleLabels(true, true);
            }
        }

        if (GameManager.Instance.PlayFennotroDialogue)
        {
            GameManager.Instance.PlayFennotroDialogue = false;
            FennotroUnlockDialogue.Activate();
        }

        // PreviousActivePanel comes from the panel's own PreviousPanel link, because a panel
        // opened directly on scene load has no navigation history.
        PreviousActivePanel = currentPanel.PreviousPanel;
        CurrentActivePanel = currentPanel;

        if (!currentPanel.gameObject.activeSelf)
        {
            currentPanel.gameObject.SetActive(true);
        }

        GameManager.Instance.LevelSelectOnSceneLoad = false;
        // The stored arc enum is cast to an index into ArcImagesTr, so the enum order must match
        // the list order in the inspector.
        ChangeBackgroundImage((int)Prefs.Instance.LastSelectedArc);
    }

    private void Update()
    {
        if (CurrentActivePanel == null)
            return;

        // Cancel is ignored on the first panel and on panels that handle back themselves; only
        // other panels go back here.
        if (CurrentActivePanel == FirstPanel)
            return;
        
        if (CurrentActivePanel.HasCustomBackAction)
            return;

        if (GetUiButtonDown("UICancel") && !GameManager.Instance.AllPlayersInputBlock)
        {
            PreviousPanel(CurrentActivePanel.PreviousPanel);
        }
    }

    /// <summary>
    /// Exits the game if the game is not being played on a console.
    /// </summary>
    public void ExitGame()
    {
        // Quitting is skipped on console platforms, so the Exit button does nothing there.
        if (Application.platform == RuntimePlatform.Switch || Application.platform == RuntimePlatform.PS4 ||
            Application.platform == RuntimePlatform.XboxOne)
        {
            return;
        }

        Application.Quit();
    }

    /// <summary>
    /// Coroutine for <see cref="NextPanel"/> function.
    /// </summary>
    public IEnumerator NextPanelCr(UiPanel nextPanel)
    {
        yield return null;
    }

    /// <summary>
    /// Shows the next panel and fades down the current one.
    /// </summary>
    /// <param name="nextPanel">The next panel to be enabled.</param>
    public void NextPanel(UiPanel nextPanel)
    {
        AudioManager.Instance.PlayEvent("Button_Confirm");
        if (IsMainMenu || IsGameModes || IsOptions)
        {
            //Hard coded for the main menu, game modes and options panels.
            if (EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>() != null)
            {
                CurrentActivePanel.HighlightUiElement = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>();
            }
        }

        //Check if it will the Tutorial/Intro Cinematic or the actual game based on if the player played the tutorial it or not
        //After it had been played or not, the bool value for it will already be true before loading into the scene
        //That way, we could still select the Game Mode even if the player has not played the Intro Cinematic it or not
        if (nextPanel == LevelSelectPanel)
        {
            //Tutorial to be the first thing a player sees. Tutorial = Intro Cinematic
            //When they are done with it, the first time, they go into the character select screen, then gameplay'
            //After that, next time, intro cinematics should be on "SKIP" and have all characters available to select

            //Check if player has played intro cinematics, if he had not go to intro cinematics scene
            if (!Prefs.Instance.IntroCinematicPlayed)
            {
                // On the first visit the intro cinematic scene is loaded instead of opening any
                // panel; the early return leaves the menu state unchanged.
                LoadingManager.Instance.LoadScene("SCN_IntroCinematics");
                return;
            }
            else
            {
                if (Prefs.Instance.TutorialPlayed == false)
                {
                    // Until the tutorial is played, confirming level select goes to character
                    // select instead and flags the tutorial stage, which Start reads on the next
                    // menu load.
                    nextPanel = CharacterSelectPanel;

                    GameManager.Instance.GameplayTutorialStage = true;

                    if (Prefs.Instance.CharacterSelectTutorialPlayed == false)
                    {
                        CharSelectDialogue.Activate();
                    }

                    PreviousActivePanel = CurrentActivePanel;
                    // The deselect callback runs before deactivation, and select runs after
                    // activation, so each panel's callback sees its own active state.
                    PreviousActivePanel.OnPanelDeselected();
                    PreviousActivePanel.gameObject.SetActive(false);

                    CurrentActivePanel = nextPanel;
                    CurrentActivePanel.gameObject.SetActive(true);
                    CurrentActivePanel.OnPanelSelected();

                    PunchLabel(OkLabel.GetComponent<RectTransform>());
                    ToggleBunny();
                    ToggleLabels(true);

                    return;
                }
                else
                {
                    if (Prefs.Instance.LevelSelectTutorialPlayed == false)
                    {
                        LevelSelectDialogue.Activate();
                    }
                }
            }
        }

        PreviousActivePanel = CurrentActivePanel;
        PreviousActivePanel.OnPanelDeselected();
        PreviousActivePanel.gameObject.SetActive(false);

        CurrentActivePanel = nextPanel;
        CurrentActivePanel.gameObject.SetActive(true);
        CurrentActivePanel.OnPanelSelected();

        ToggleLabels(true);
        PunchLabel(OkLabel.GetComponent<RectTransform>());

        ToggleBunny();
    }

    /// <summary>
    /// Coroutine for <see cref="PreviousPanel"/> function.
    /// </summary>
    public IEnumerator PreviousPanelCr(UiPanel previousPanel)
    {
        yield return null;
    }

    /// <summary>
    /// Shows the previous panel and fades down the current one.
    /// </summary>
    /// <param name="previousPanel">The previous panel to be enabled.</param>
    public void PreviousPanel(UiPanel previousPanel)
    {
        AudioManager.Instance.PlayEvent("Button_Back");
        PunchLabel(BackLabel.GetComponent<RectTransform>());

        // The reverse order of NextPanel is used here: the panel is deactivated before
        // OnPanelDeselected is called.
        CurrentActivePanel.gameObject.SetActive(false);
        CurrentActivePanel.OnPanelDeselected();

        //Back to main menu, if the player has not played tutorial it, back labels are gonna be toggled off
        if (previousPanel == LevelSelectPanel && Prefs.Instance.TutorialPlayed == false)
        {
            CurrentActivePanel = FirstPanel;
            CurrentActivePanel.gameObject.SetActive(true);
            CurrentActivePanel.OnPanelSelected();

            // The single-argument overload is used here, so the OK label is hidden as well as the
            // back label on FirstPanel.
            ToggleLabels(CurrentActivePanel != FirstPanel);
            return;
        }

        CurrentActivePanel = previousPanel;
        CurrentActivePanel.gameObject.SetActive(true);
        CurrentActivePanel.OnPanelSelected();

        bool showBack = CurrentActivePanel != FirstPanel;
        ToggleLabels(showBack, true);
    }

    /// <summary>
    /// Toggles the labels displayed in the main menu.
    /// </summary>
    public void ToggleLabels(bool value)
    {
        BackLabel.gameObject.SetActive(value);
        OkLabel.gameObject.SetActive(value);
    }

    /// <summary>
    /// Toggles the labels displayed in the main menu.
    /// </summary>
    public void ToggleLabels(bool backValue, bool okValue)
    {
        BackLabel.gameObject.SetActive(backValue);
        OkLabel.gameObject.SetActive(okValue);
    }

    /// <summary>
    /// Punches and fades up a label's alpha value.
    /// </summary>
    /// <param name="labelTr">The label transform to punch.</param>
    public void PunchLabel(RectTransform labelTr)
    {
        // Only one punch runs at a time; the flag is cleared in OnComplete, so a tween killed
        // before it completes would block further punches.
        if (isPunchLabelActive == true)
            return;
        // Scale punch of 0.1 on x and y, 1 vibrato, 0.1 elasticity, lasting PunchTime seconds.
        labelTr.DOPunchScale(new Vector3(0.1f, 0.1f), PunchTime, 1, 0.1f).OnComplete(() =>
        {
            PunchLabelEnd();
        });
        isPunchLabelActive = true;
    }

    public void PunchLabelEnd() {
        isPunchLabelActive = false;
    }

    /// <summary>
    /// Wrapper function for the gameManager's <see cref="GameManager.ChangeDifficulty(int)"/>.
    /// </summary>
    /// <param name="difficulty">The difficulty to be set.</param>
    public void ChangeDifficulty(int difficulty)
    {
        GameManager.Instance.ChangeDifficulty(difficulty);
    }

    /// <summary>
    /// Changes the position of the UI bunny characters to fit into specified buttons.
    /// </summary>
    /// <param name="leftPosition">Position of the left UI bunny.</param>
    /// <param name="rightPosition">Position of the right UI bunny.</param>
    public void ChangeBunnyPosition(Vector3 leftPosition, Vector3 rightPosition)
    {
        UiBunnyLeft.DOLocalMove(leftPosition, .1f);
        UiBunnyRight.DOLocalMove(rightPosition, .1f);

        ToggleBunny();
    }

    /// <summary>
    /// Changes the image of the arc background.
    /// </summary>
    /// <param name="arcIndex">The index of the image in the list to be used.</param>
    public void ChangeBackgroundImage(int arcIndex)
    {
        // Every arc other than arcIndex fades out and loses its particles. An index outside the
        // list fades out all arcs.
        for (int i = 0; i < ArcImagesTr.Count; i++)
        {
            if (i != arcIndex)
            {
                BackGroundFade[] renderers = ArcImagesTr[i].GetComponentsInChildren<BackGroundFade>();
                // Inactive particle objects are included so that a hidden arc's particles can be
                // switched back on.
                ParticleSystem[] particleSystems = ArcImagesTr[i].GetComponentsInChildren<ParticleSystem>(true);

                for (int j = 0; j < renderers.Length; j++)
                {
                    renderers[j].FadeOut();
                }

                for (int j = 0; j < particleSystems.Length; j++)
                {
                    particleSystems[j].gameObject.SetActive(false);
                }
            }
            else
            {
                BackGroundFade[] renderers = ArcImagesTr[i].GetComponentsInChildren<BackGroundFade>();
                ParticleSystem[] particleSystems = ArcImagesTr[i].GetComponentsInChildren<ParticleSystem>(true);

                for (int j = 0; j < renderers.Length; j++)
                {
                    renderers[j].FadeIn();
                }

                for (int j = 0; j < particleSystems.Length; j++)
                {
                    particleSystems[j].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Toggles the UI bunny characters in the main menu depending whether an UI element is selected or not.
    /// </summary>
    public void ToggleBunny()
    {
        // The bunnies show only while the selected object is an active MmTextButton; they are
        // hidden for no selection or for any other kind of control.
        GameObject currentObject = EventSystem.current.currentSelectedGameObject;

        if (currentObject == null)
        {
            UiBunnyLeft.gameObject.SetActive(false);
            UiBunnyRight.gameObject.SetActive(false);
            return;
        }

        MmTextButton textButton = currentObject.GetComponent<MmTextButton>();

        if (textButton == null)
        {
            UiBunnyLeft.gameObject.SetActive(false);
            UiBunnyRight.gameObject.SetActive(false);
            return;
        }

        if (!textButton.gameObject.activeInHierarchy)
        {
            UiBunnyLeft.gameObject.SetActive(false);
            UiBunnyRight.gameObject.SetActive(false);
            return;
        }

        UiBunnyLeft.gameObject.SetActive(true);
        UiBunnyRight.gameObject.SetActive(true);
    }
}
