/*
 * Plays a one-time intro dialogue for one of four arcs, and skips it when the matching Prefs flag
 * for ArcNumber is cleared. It hooks NextDialogue into the sibling DialogueController. Its Start
 * coroutine pauses the waves, blocks every player and fades the box in over about one second. Each
 * submit press on finished text advances one key. The call after the last key closes the box,
 * resumes waves and players, and clears the arc flag so later visits go straight to play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

public class DialogueArc : MonoBehaviour
{
    private DialogueController controller;
    private PlayerBase[] players;
    [Range(1, 4)] public int ArcNumber;
    [TextArea] public string[] CharacterSelectDialogueKeys; // Dialogue in this array will only be displayed when this start of a new game

    /// <summary>
    /// Starts at -1 so the first NextDialogue call shows key 0; with three keys, calls one to three
    /// show keys 0 to 2 and the fourth ends the arc.
    /// </summary>
    private int dialogueIndex = -1;

    private void Awake()
    {
        controller = GetComponent<DialogueController>();
        controller.NextAction = NextDialogue;
    }
    /// <summary>
    /// Waits in steps of 0.1, 0.2 and 0.7 seconds: waves pause at 0.1 s, players are gathered and
    /// blocked at 0.3 s, and the box fades in at 1.0 s, when the controller starts taking input
    /// again.
    /// </summary>
    private IEnumerator Start()
    {
        if (ArcNumber == 1)
        {
            if (!Prefs.Instance.FirstTimePlayingArc01)
            {
                GameManager.Instance.AllPlayersInputBlock = false;
                controller.gameObject.SetActive(false);
                yield break;
            }
        }

        else if (ArcNumber == 2)
        {
            if (!Prefs.Instance.FirstTimePlayingArc02)
            {
                GameManager.Instance.AllPlayersInputBlock = false;
                controller.gameObject.SetActive(false);
                yield break;
            }
        }

        if (ArcNumber == 3)
        {
            if (!Prefs.Instance.FirstTimePlayingArc03)
            {
                GameManager.Instance.AllPlayersInputBlock = false;
                controller.gameObject.SetActive(false);
                yield break;
            }
        }

        if (ArcNumber == 4)
        {
            if (!Prefs.Instance.FirstTimePlayingArc04)
            {
                GameManager.Instance.AllPlayersInputBlock = false;
                controller.gameObject.SetActive(false);
                yield break;
            }
        }

        // Hides the box and holds input until the fade, so no press can advance the text while it
        // is invisible.
        controller.CanvasGroup.alpha = 0;

        controller.BlockedInput = true;
        controller._anim.enabled = false;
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
        controller.BlockedInput = false;

        controller._anim.enabled = true;
    }

    private void Update()
    {
    }

    private void NextDialogue()
    {
        dialogueIndex++;

        // Reaching Length ends the arc; players was filled in Start at 0.3 s, before the
        // controller's input opened at 1.0 s, so the loop below has its array.
        if (dialogueIndex == CharacterSelectDialogueKeys.Length)
        {
            controller.EndDialogue();

            GameManager.Instance.AllPlayersInputBlock = false;
            WaveManager.Instance.IsPaused = false;

            if(ArcNumber == 1)
            {
                Prefs.Instance.FirstTimePlayingArc01 = false;
            }

            else if (ArcNumber == 2)
            {
                Prefs.Instance.FirstTimePlayingArc02 = false;
            }

            else if (ArcNumber == 3)
            {
                Prefs.Instance.FirstTimePlayingArc03 = false;
            }

            else if (ArcNumber == 4)
            {
                Prefs.Instance.FirstTimePlayingArc04 = false;
            }

            for (int i = 0; i < players.Length; i++)
            {
                players[i].InputBlocked = false;
            }
            return;
        }

        string translatedDialogue = LocalizationManager.Instance.GetText(CharacterSelectDialogueKeys[dialogueIndex], CharacterSelectDialogueKeys[dialogueIndex]);
        controller.text.SetText(translatedDialogue);
    }
}
