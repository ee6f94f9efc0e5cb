using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

public class DialogueCharacterSelect : MonoBehaviour
{
    private DialogueController controller;
    public CharacterGrid CharacterGrid;
    public RectTransform CharSelectPanel;
    public GameObject RelicsPanel;

    [TextArea] public string[] CharacterSelectDialogueKeys; // Dialogue in this array will only be displayed when this start of a new game

    /// <summary>
    /// Seconds since the current break began; only counts while isTimerOn and is reset to 0 when
    /// the held-back line is shown.
    /// </summary>
    private float timer;
    private bool isTimerOn;

    private int dialogueIndex = -1;

    private void Awake()
    {
        controller = GetComponent<DialogueController>();
        controller.NextAction = NextDialogue;
        RelicsPanel.SetActive(false);
    }

    void Update()
    {
        if (isTimerOn)
        {
            timer += Time.deltaTime;

            // Keys 4 and 5 are read here, so the array needs at least six entries.
            if (dialogueIndex == 4)
            {
                if (timer > 4.0f)
                {
                    controller.CanvasGroup.DOFade(1, 0.2f);
                    isTimerOn = false;
                    timer = 0;
                    string translatedDialogue = LocalizationManager.Instance.GetText(CharacterSelectDialogueKeys[dialogueIndex], CharacterSelectDialogueKeys[dialogueIndex]);
                    controller.text.SetText(translatedDialogue);
                    controller.BlockedInput = false;
                }
            }

            else if (dialogueIndex == 5)
            {
                if (timer > 1.5f)
                {
                    controller.CanvasGroup.DOFade(1, 0.2f);
                    isTimerOn = false;
                    timer = 0;
                    string translatedDialogue = LocalizationManager.Instance.GetText(CharacterSelectDialogueKeys[dialogueIndex], CharacterSelectDialogueKeys[dialogueIndex]);
                    controller.text.SetText(translatedDialogue);
                    controller.BlockedInput = false;
                }
            }
        }
    }

    public void NextDialogue()
    {
        dialogueIndex++;

        if(dialogueIndex == 5)
        {
            controller.CanvasGroup.DOFade(0, 0.2f);
            CharSelectPanel.DOShakeAnchorPos(1.0f, 15.0f, 30, 90.0f, false, true);
            AudioManager.Instance.PlayEvent("Rumble");
            isTimerOn = true;
            controller.BlockedInput = true;
            return;
        }

        else if (dialogueIndex == 4)
        {
            controller.CanvasGroup.DOFade(0, 0.2f);
            controller.BlockedInput = true;

            // Unlock allies
            StartCoroutine(UnlockCharactersCoroutine());
            isTimerOn = true;
            Prefs.Instance.CharacterSelectTutorialPlayed = true;
            return;
        }

        if (dialogueIndex == CharacterSelectDialogueKeys.Length)
        {
            controller.EndDialogue();

            GameManager.Instance.AllPlayersInputBlock = false;
            PanelManager.Instance.ToggleLabels(true, true);
            return;
        }

        string translatedDialogue = LocalizationManager.Instance.GetText(CharacterSelectDialogueKeys[dialogueIndex], CharacterSelectDialogueKeys[dialogueIndex]);
        controller.text.SetText(translatedDialogue);
    }

    /// <summary>
    /// Unlocks AllCharacters entries 1 to 3, skipping entry 0, at 1.0, 1.5 and 2.0 seconds after
    /// the break starts, each with its particle.
    /// </summary>
    IEnumerator UnlockCharactersCoroutine()
    {
        yield return new WaitForSeconds(1);

        for (int i = 1; i < 4; i++)
        {
            CharacterSelect.Instance.UnlockCharacter(this.CharacterGrid.AllCharacters[i]);
            CharacterSelect.Instance.InstantiateCharacterUnlockParticle(this.CharacterGrid.AllCharacters[i].transform);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
