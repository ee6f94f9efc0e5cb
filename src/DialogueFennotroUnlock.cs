/*
 * Shows a short dialogue with all players blocked from the moment it wakes, and lifts the block
 * once the press after the last key closes the box.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

public class DialogueFennotroUnlock : MonoBehaviour
{
    private DialogueController controller;
    [TextArea] public string[] CharacterSelectDialogueKeys; // Dialogue in this array will only be displayed when this start of a new game

    /// <summary>
    /// Starts at -1 so the first press shows key 0; an empty key array ends on the first press.
    /// </summary>
    private int dialogueIndex = -1;

    private void Awake()
    {
        controller = GetComponent<DialogueController>();
        controller.NextAction = NextDialogue;
        GameManager.Instance.AllPlayersInputBlock = true;
    }

    private void NextDialogue()
    {
        dialogueIndex++;

        if (dialogueIndex == CharacterSelectDialogueKeys.Length)
        {
            controller.EndDialogue();

            GameManager.Instance.AllPlayersInputBlock = false;
            return;
        }

        string translatedDialogue = LocalizationManager.Instance.GetText(CharacterSelectDialogueKeys[dialogueIndex], CharacterSelectDialogueKeys[dialogueIndex]);
        controller.text.SetText(translatedDialogue);
    }
}
