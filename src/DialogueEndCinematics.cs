/*
 * Shows the ending dialogue and blocks every player half a second after it starts. Once the last
 * key has been passed, it closes the box, returns to the main menu, restarts the game state and
 * records EndingWatched in Prefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

public class DialogueEndCinematics : MonoBehaviour
{
    private DialogueController controller;
    private PlayerBase[] players;
    [TextArea] public string[] CharacterSelectDialogueKeys; // Dialogue in this array will only be displayed when this start of a new game

    /// <summary>
    /// Starts at -1 so the first press shows key 0; the press after the final key runs the ending
    /// branch.
    /// </summary>
    private int dialogueIndex = -1;

    private void Awake()
    {
        controller = GetComponent<DialogueController>();
        controller.NextAction = NextDialogue;
    }
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        players = LevelManager.Instance.PlayersBase.ToArray();

        for (int i = 0; i < players.Length; i++)
        {
            players[i].InputBlocked = true;
        }
        GameManager.Instance.AllPlayersInputBlock = true;
    }

    private void Update()
    {
    }

    private void NextDialogue()
    {
        dialogueIndex++;

        if (dialogueIndex == CharacterSelectDialogueKeys.Length)
        {
            // Sets the animator flag directly, leaving the controller's Buttons and BlockedInput
            // as they are.
            controller.GetComponent<Animator>().SetBool("DialogueEnd", true);

            GameManager.Instance.AllPlayersInputBlock = false;
            GameManager.Instance.LoadMainMenu();
            GameManager.Instance.OnRestart();

            Prefs.Instance.EndingWatched = true;

            return;
        }

        string translatedDialogue = LocalizationManager.Instance.GetText(CharacterSelectDialogueKeys[dialogueIndex], CharacterSelectDialogueKeys[dialogueIndex]);
        controller.text.SetText(translatedDialogue);
    }
}
