/*
 * Lets the slot that owns this outline unlock the outlined locked character by holding UISubmit.
 * The unlock bar fills on every frame the button is held and empties otherwise. This happens only
 * while the unlock panel is active and DataManager allows another unlock.
 */
using UnityEngine;

public class CharacterUnlocker : MonoBehaviour
{
    private const int SubmitActionId = RewiredConsts.Action.UISubmit;

    public UnlockBar UnlockBar;
    
    public PlayerOutline Outline { get; set; }
    private void Awake()
    {
        Outline = GetComponent<PlayerOutline>();
    }
    
    private void Update()
    {
        VerifyAnySubmitActionButtonPressed();
    }

    private bool AnySubmitActionPressed()
    {
        if (Outline.MySlot == null)
        {
            return false;
        }

        if (Outline.MySlot.Player == null)
        {
            return false;
        }

        // GetButton reports a held button rather than a fresh press, so the bar keeps filling for
        // as long as submit stays down.
        return Outline.MySlot.Player.GetButton(SubmitActionId);
    }

    private void VerifyAnySubmitActionButtonPressed()
    {
        if (Outline.CurrentCharacter == null)
        {
            return;
        }

        if (Outline.CurrentCharacter.Character.IsUnlocked)
        {
            return;
        }
        
        if (!CharacterSelect.Instance.UnlockCharacterPanel.activeSelf)
        {
            return;
        }

        if (!DataManager.Instance.CanUnlockNextCharacter)
        {
            return;
        }
        
        if (AnySubmitActionPressed())
        {
            UnlockBar.FillBar(Outline.CurrentCharacter);
        }
        else
        {
            UnlockBar.UnfillBar();
        }
    }
}
