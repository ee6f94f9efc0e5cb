/*
 * Shared dialogue box driver. Each frame, unless BlockedInput is set, a submit press either
 * finishes the text still being typed or, if the line is done, calls NextAction, which a sibling
 * script assigns in its Awake. Input starts blocked, so the owning script decides when the box
 * listens, and Start blocks all players through GameManager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Rewired;
using System.Linq;

public class DialogueController : MonoBehaviour
{
    public int DialogueIndex { get; set; }
    public CanvasGroup CanvasGroup { get; set; }
    public bool BlockedInput { get; set; }
    public Animator _anim { get; set; }

    public GameObject Buttons;
    public CustomText text;

    /// <summary>
    /// Must be set before input is unblocked, because Update invokes it without a null check.
    /// </summary>
    public UnityAction NextAction;

    private bool isPunchButtonsActive;

    public bool GetSubmitButton()
    {
        // Any player's press counts.
        return ReInput.players.AllPlayers.Any(p => p.GetButtonDown(RewiredConsts.Action.UISubmit));
    }

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    private void Awake()
    {
        CanvasGroup = GetComponent<CanvasGroup>();
        _anim = GetComponent<Animator>();
        BlockedInput = true;
    }

    private void Start()
    {
        GameManager.Instance.AllPlayersInputBlock = true;
    }

    public void EnableInput()
    {
        BlockedInput = false;
    }

    public void EndDialogue()
    {
        _anim.SetBool("DialogueEnd", true);
        Buttons.SetActive(false);
        // Presses while the box closes must not call NextAction past the last line.
        BlockedInput = true;
    }

    private void Update()
    {
        if (BlockedInput)
        {
            return;
        }

        // A press first completes a line still being typed, so skipping a line and then advancing
        // takes two presses.
        if (GetSubmitButton())
        {
            if (text.IsEnded)
            {
                NextAction.Invoke();
            }

            else
            {
                text.SkipText();
            }

            PunchButtons();
        }
    }

    // Quando premi un tasto il bottone mostrato rimbalza
    public void PunchButtons()
    {
        // Ignores presses while a punch tween runs; the flag clears in PunchLabelEnd when the
        // tween completes.
        if (!isPunchButtonsActive)
        {
            Buttons.transform.DOPunchScale(new Vector3(0.1f, 0.1f), 0.2f, 1, 0.1f).OnComplete(PunchLabelEnd);
            isPunchButtonsActive = true;
        }
    }

    public void PunchLabelEnd()
    {
        isPunchButtonsActive = false;
    }
}
