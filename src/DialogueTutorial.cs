/*
 * Runs the tutorial level's dialogue in two halves around play. Start pauses the waves, blocks
 * players and fades the box in on the same timings as the arc dialogue, and listens for level
 * complete and game over. Index 3 swaps the box for a keyboard panel; index 4 closes the box and
 * hands control to the players with the tutorial panel shown. When the level completes,
 * LevelComplete reopens the box for the remaining keys and records TutorialPlayed. Both event
 * handlers are removed on level complete or on game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

public class DialogueTutorial : MonoBehaviour
{
    private DialogueController controller;
    private PlayerBase[] players;

    [TextArea] public string[] CharacterSelectDialogueKeys; // Dialogue in this array will only be displayed when this start of a new game
    public GameObject TutorialPanel;
    public GameObject FirstTutorialAnimation;
    public GameObject LastTutorialAnimation;
    public GameObject KeyboardPanel;

    private int dialogueIndex = -1;

    private void Awake()
    {
        controller = GetComponent<DialogueController>();
        controller.NextAction = NextDialogue;
    }
    private IEnumerator Start()
    {
        controller._anim.enabled = false;
        controller.BlockedInput = true;

        // Subscribed before the first wait, so the handlers are in place from the first frame of
        // the level.
        GameManager.Instance.OnLevelCompleteEvent += LevelComplete;
        GameManager.Instance.OnGameOverEvent += RemoveEvents;

        yield return new WaitForSeconds(0.1f);
        WaveManager.Instance.IsPaused = true;

        yield return new WaitForSeconds(0.2f);
        players = LevelManager.Instance.PlayersBase.ToArray();

        for (int i = 0; i < players.Length; i++)
        {
            players[i].InputBlocked = true;
        }
        GameManager.Instance.AllPlayersInputBlock = true;

        yield return new WaitForSeconds(0.7f);
        controller.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        controller._anim.enabled = true;
        controller.BlockedInput = false;
    }

    private void NextDialogue()
    {
        dialogueIndex++;

        // Key 3 is never shown: the box is emptied and hidden, and input stays shut for one second
        // while the keyboard panel fades in.
        if (dialogueIndex == 3)
        {
            controller._anim.enabled = false;
            controller.CanvasGroup.alpha = 0;
            controller.text.SetText(string.Empty);

            KeyboardPanel.SetActive(true);
            KeyboardPanel.GetComponent<CanvasGroup>().alpha = 0;
            KeyboardPanel.GetComponent<CanvasGroup>().DOFade(1, 0.5f);

            controller.BlockedInput = true;
            StartCoroutine(KeyboardPanelCoroutine());
            return;
        }

        else if (dialogueIndex == 4)
        {
            controller._anim.enabled = true;
            controller._anim.SetBool("DialogueEnd", true);

            GameManager.Instance.AllPlayersInputBlock = false;
            TutorialPanel.SetActive(true);
            FirstTutorialAnimation.SetActive(true);

            for (int i = 0; i < players.Length; i++)
            {
                players[i].InputBlocked = false;
            }

            KeyboardPanel.SetActive(false);
            controller.Buttons.SetActive(false);
        }

        else if (dialogueIndex == CharacterSelectDialogueKeys.Length)
        {
            controller._anim.SetBool("DialogueEnd", true);

            GameManager.Instance.AllPlayersInputBlock = false;
            controller.text.SetText(string.Empty);
            controller.Buttons.SetActive(false);
            for (int i = 0; i < players.Length; i++)
            {
                players[i].InputBlocked = false;
            }
            return;
        }

        string translatedDialogue = LocalizationManager.Instance.GetText(CharacterSelectDialogueKeys[dialogueIndex], CharacterSelectDialogueKeys[dialogueIndex]);
        controller.text.SetText(translatedDialogue);
    }

    void RemoveEvents()
    {
        GameManager.Instance.OnLevelCompleteEvent -= LevelComplete;
        GameManager.Instance.OnGameOverEvent -= RemoveEvents;
    }

    private void LevelComplete()
    {
        // Resets the end flag and reactivates the box at full alpha, so the next press continues
        // from index 5.
        controller._anim.SetBool("DialogueEnd", false);

        controller.Buttons.SetActive(true);

        controller.Activate();

        controller.enabled = true;
        GameManager.Instance.AllPlayersInputBlock = true;
        controller.CanvasGroup.alpha = 1;

        Prefs.Instance.TutorialPlayed = true;

        TutorialPanel.SetActive(false);
        FirstTutorialAnimation.SetActive(false);
        LastTutorialAnimation.SetActive(false);

        GameManager.Instance.OnLevelCompleteEvent -= LevelComplete;
        GameManager.Instance.OnGameOverEvent -= RemoveEvents;
    }

    /// <summary>
    /// Reopens input one second after the keyboard panel starts its 0.5 s fade.
    /// </summary>
    IEnumerator KeyboardPanelCoroutine()
    {
        yield return new WaitForSeconds(1);

        controller.BlockedInput = false;
    }
}
