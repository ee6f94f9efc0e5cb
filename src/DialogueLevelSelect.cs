/*
 * Shows the level select tutorial dialogue while all players are blocked, then closes it, lifts
 * the block and sets LevelSelectTutorialPlayed after the last key.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

public class DialogueLevelSelect : MonoBehaviour
{
    private DialogueController controller;
    [TextArea] public string[] CharacterSelectDialogueKeys; // Dialogue in this array will only be displayed when this start of a new game

    /// <summary>
    /// With n keys, presses 1 to n show keys 0 to n-1 and press n+1 ends the dialogue.
    /// </summary>
    private int dialogueIndex = -1;

    private void Awake()
    {
        controller = GetComponent<DialogueController>();
        controller.NextAction = NextDialogue;
        GameManager.Instance.AllPlayersInputBlock = true;
        // Clears the UI selection, so no menu button stays the current selection while the
        // dialogue is open.
        EventSystem.current.SetSelectedGameObject(null);
    }

    private void NextDialogue()
    {
        dialogueIndex++;

        if (dialogueIndex == CharacterSelectDialogueKeys.Length)
        {
            controller.EndDialogue();

            GameManager.Instance.AllPlayersInputBlock = false;
            Prefs.Instance.LevelSelectTutorialPlayed = true;
            return;
        }

        string translatedDialogue = LocalizationManager.Instance.GetText(CharacterSelectDialogueKeys[dialogueIndex], CharacterSelectDialogueKeys[dialogueIndex]);
        controller.text.SetText(translatedDialogue);
    }
}
