/*
 * Manages one player's slot on the character-select screen: joining, grid navigation, selecting
 * and deselecting, readiness and the portrait display. PlayerInfo is the element type of
 * GameManager.PlayersInfo and carries what ReloadCharacters needs to rebuild a slot. Each state
 * method sets the three Animator bools IsOff, IsSelecting and IsReady, leaving exactly one of them
 * true. Assigning or unassigning the slot re-runs CharacterSelect.AllPlayersReady, so the ready
 * panel follows the slots.
 */
using System;
using System.Collections;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public struct PlayerInfo
{
    public Character Character;
    public Player ControllerPlayer;
    public int PlayerId;
    public int SlotIndex;
    public int ControllerId;

    public PlayerInfo(Character character, Player controllerPlayer, int playerId, int slotIndex, int controllerId)
    {
        Character = character;
        ControllerPlayer = controllerPlayer;
        PlayerId = playerId;
        SlotIndex = slotIndex;
        ControllerId = controllerId;
    }
}

public class PlayerCharacterSlot : MonoBehaviour
{
    public PlayerOutline Outline;
    public Image CharacterImage;
    public TMP_Text CharacterName;

    private Color _charColor;
    private Animator _animator;
    private Animator _outlineAnimator;

    public bool BlockInputs { get; set; }
    public int SlotIndex { get; private set; }
    public Color SlotColor { get; private set; }
    public bool IsAssigned { get; private set; }
    public bool IsReady { get; private set; }
    public Player Player { get; private set; }
    public int ControllerId { get; private set; }

    /// <summary>
    /// Awake also sets _animator; the null check covers calls that arrive before Awake.
    /// </summary>
    public Animator Animator
    {
        get
        {
            return _animator ?? (_animator = GetComponent<Animator>());
        }
    }

    /// <summary>
    /// Called from CharacterSelect.Awake with the slot's list index. A ControllerId of -1 means no
    /// joystick is bound.
    /// </summary>
    public void SetProperties(int playerNumber, Color slotColor)
    {
        SlotIndex = playerNumber;
        SlotColor = slotColor;
        ControllerId = -1;
    }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        // Keeps the image's authored color, which OnCharacterHighlighted uses for unlocked
        // characters.
        _charColor = CharacterImage.color;
        _outlineAnimator = Outline.GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // A slot can be enabled before CharacterSelect.Awake has run, so the instance is found
        // here.
        if (CharacterSelect.Instance == null)
        {
            CharacterSelect.Instance = FindObjectOfType<CharacterSelect>();
        }
    }

    private void OnDisable()
    {
        // Tells the button through OnDisableButton when this player's own selection is disabled;
        // Disable uses DeselectCharacter instead.
        if (Outline != null && Outline.CurrentCharacter != null && Outline.CurrentCharacter.IsSelectedByMe(Player.id))
        {
            Outline.CurrentCharacter.OnDisableButton(this);
        }
    }

    /// <summary>
    /// Releases this player's character selection before clearing the slot. Cancel and controller
    /// disconnects both go through here.
    /// </summary>
    public void Disable()
    {
        if (Outline != null && Outline.CurrentCharacter != null && Outline.CurrentCharacter.IsSelectedByMe(Player.id))
        {
            Outline.CurrentCharacter.DeselectCharacter(this);
        }
            
        UnassignSlot();
    }

    private void Update()
    {
        if (BlockInputs || GameManager.Instance.AllPlayersInputBlock)
        {
            return;
        }

        if (Player == null || !IsAssigned)
        {
            return;
        }

        var readyPanel = CharacterSelect.Instance.ReadyPanel;
        var noCurrentCharOutlined = Outline.CurrentCharacter == null;
        var currentCharSelectedByMe = !noCurrentCharOutlined && Outline.CurrentCharacter.IsSelectedByMe(Player.id);

        // Cancel acts in two steps: with a character of your own selected it only deselects
        // (below), and a second press leaves the slot.
        if (!currentCharSelectedByMe && Player.GetButtonDown("UICancel"))
        {
            Disable();
            return;
        }
        
        if (Outline.CurrentCharacter != null)
        {
            if (currentCharSelectedByMe)
            {
                // Submit starts the level only while the ready panel is visible, which means every
                // assigned slot is ready.
                if (Player.GetButtonDown("UISubmit") && readyPanel.gameObject.activeSelf)
                {
                    CharacterSelect.Instance.LoadLevel();
                }
                else if (Player.GetButtonDown("UICancel"))
                {
                    Outline.CurrentCharacter.DeselectCharacter(this);
                }

                // While this player holds a selection, the method returns here and the grid can't
                // be navigated.
                return;
            }
            else
            {
                // An attempt to select falls through to the navigation below in the same frame.
                if (Player.GetButtonDown("UISubmit"))
                {
                    Outline.CurrentCharacter.SelectCharacter(this);
                }
            }
        }

        // If the negative check fails, the positive check overwrites its direction of 0, giving
        // -1, +1, or no move.
        if (GetAxisNegative("UIHorizontal", out var horizontalDirection) || GetAxisPositive("UIHorizontal", out horizontalDirection))
        {
            Outline.ChangeColumn(horizontalDirection);
        }

        if (GetAxisNegative("UIVertical", out var verticalDirection) || GetAxisPositive("UIVertical", out verticalDirection))
        {
            Outline.ChangeRow(verticalDirection);
        }
    }

    /// <summary>
    /// Needs both a fresh press on the negative side and a current value below zero. Pressing left
    /// gives GetAxis -1, so direction is -1.
    /// </summary>
    public bool GetAxisNegative(string axisName, out int direction)
    {
        if (Player.GetNegativeButtonDown(axisName) && Player.GetAxis(axisName) < 0)
        {
            direction = -1;
            return true;
        }

        direction = 0;
        return false;
    }

    public bool GetAxisPositive(string axisName, out int direction)
    {
        if (Player.GetButtonDown(axisName) && Player.GetAxis(axisName) > 0)
        {
            direction = 1;
            return true;
        }

        direction = 0;
        return false;
    }

    public IEnumerator OnSlotAssigned(Player player)
    {
        // The wait outlasts the single frame in which the joining press counts as down, so this
        // slot's Update doesn't also read that press as a submit.
        yield return new WaitForSeconds(.15f);
        bool isKeyboard = player.id == RewiredConsts.Player.System || player.id == RewiredConsts.Player.System2;
        
        IsAssigned = true;
        Player = player;
        // OnControllerDisconnected matches on this id. Joysticks[0] requires at least one
        // joystick, which ReloadCharactersCr checks before restoring a player.
        ControllerId = isKeyboard ? -1 : Player.controllers.Joysticks[0].id;
        Outline.EnableOutline(CharacterSelect.Instance.CharacterGrid.Rows, CharacterSelect.Instance.CharacterGrid.Columns, this);
        Animator.SetBool("IsOff", false);
        Animator.SetBool("IsSelecting", true);
        Animator.SetBool("IsReady", false);
        CharacterImage.gameObject.SetActive(true);

        // Runs on CharacterSelect's runner, so the ready check isn't tied to this slot's object.
        CharacterSelect.Instance.StartCoroutine(CharacterSelect.Instance.AllPlayersReady());
    }

    /// <summary>
    /// Restore variant: it waits less, clears any earlier ready and lock state, and passes the
    /// saved character to EnableOutline.
    /// </summary>
    public IEnumerator OnSlotAssigned(Player player, Character character)
    {
       yield return new WaitForSeconds(.1f);
       bool isKeyboard = player.id == RewiredConsts.Player.System || player.id == RewiredConsts.Player.System2;
       
        IsAssigned = true;
        IsReady = false;
        _outlineAnimator.SetBool("IsLocked", false);
        Player = player;
        ControllerId = isKeyboard ? -1 : Player.controllers.Joysticks[0].id;
        Outline.EnableOutline(CharacterSelect.Instance.CharacterGrid.Rows, CharacterSelect.Instance.CharacterGrid.Columns, this, character);
        Animator.SetBool("IsOff", false);
        Animator.SetBool("IsSelecting", true);
        Animator.SetBool("IsReady", false);
        CharacterImage.gameObject.SetActive(true);

        CharacterSelect.Instance.StartCoroutine(CharacterSelect.Instance.AllPlayersReady());
    }

    public void UnassignSlot()
    {
        IsAssigned = false;
        IsReady = false;
        Player = null;
        // Resetting to -1 means later controller disconnects no longer match this slot.
        ControllerId = -1;
        Outline.DisableOutline();
        Animator.SetBool("IsOff", true);
        Animator.SetBool("IsSelecting", false);
        Animator.SetBool("IsReady", false);
        CharacterImage.gameObject.SetActive(false);
        
        CharacterSelect.Instance.StartCoroutine(CharacterSelect.Instance.AllPlayersReady());
    }

    /// <summary>
    /// Locks the outline and marks the slot ready for AllPlayersReady's check. This method does not
    /// re-run that check itself.
    /// </summary>
    public void OnPlayerReady()
    {
        IsReady = true;
        _outlineAnimator.SetBool("IsLocked", true);
        Animator.SetBool("IsOff", false);
        Animator.SetBool("IsSelecting", false);
        Animator.SetBool("IsReady", true);
    }

    /// <summary>
    /// Returns the slot to selecting and unlocks the outline, undoing OnPlayerReady.
    /// </summary>
    public void OnPlayerCancel()
    {
        IsReady = false;
        Animator.SetBool("IsOff", false);
        Animator.SetBool("IsSelecting", true);
        Animator.SetBool("IsReady", false);
        _outlineAnimator.SetBool("IsLocked", false);
    }

    public void OnCharacterHighlighted(Character character)
    {
        // Locked characters are shown at 25% alpha; Fennotro is hidden entirely and unnamed until
        // unlocked.
        var color = character.IsUnlocked ? _charColor : new Color(1, 1, 1, .25f);
        if (character.CharacterId == CharacterId.Fennotro && !character.IsUnlocked)
        {
            color = new Color(0, 0, 0, 0);
        }

        CharacterImage.sprite = character.CharacterPortrait;
        CharacterImage.color = color;

        if (character.CharacterId != CharacterId.Fennotro)
        {
            // Unlocked characters get their localized name, with Name as the fallback. Locked
            // characters show the raw Name without localization.
            CharacterName.text = character.IsUnlocked ? LocalizationManager.Instance.GetText(character.Key, character.Name) : character.Name;
        }
        else
        {
            CharacterName.text = character.IsUnlocked ? 
                LocalizationManager.Instance.GetText(character.Key, character.Name) : 
                string.Empty;
        }
    }
}
