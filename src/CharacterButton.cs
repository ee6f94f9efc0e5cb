/*
 * Holds one cell of the character-select grid: a character's data, its locked or unlocked look,
 * and which player has picked it. SetCharacter or SetBlankCharacter fills the cell, while Unlock
 * and UpdateUnlockStatus refresh the IsLocked and CanBeUnlocked animator flags. SelectCharacter
 * marks the cell as taken by a player slot, tints the selection overlay with that slot's color,
 * tells the slot it is ready and restarts CharacterSelect's AllPlayersReady coroutine.
 * DeselectCharacter undoes this, and OnDisableButton does the same without restarting that
 * coroutine.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharacterButton : MonoBehaviour
{
    public Image CharacterImage;
    public GameObject SelectedGo;

    [Range(0, 1)]
    public float AlphaColor;

    RectTransform _rect;
    Animator _animator;

    /// <summary>
    /// Fetches the RectTransform lazily when it is asked for before Awake has cached it.
    /// </summary>
    public RectTransform RectTr => _rect ?? (_rect = GetComponent<RectTransform>());
    public Animator Animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }
            return _animator;
        }
    }

    public Character Character { get; private set; }
    public bool IsSelected { get; private set; }
    /// <summary>
    /// Holds the id of the player whose slot picked this cell, or null while no one has;
    /// IsSelectedByMe compares against it.
    /// </summary>
    public int? SelectedPlayerId { get; private set; }
    /// <summary>
    /// Only unlocked characters accept selection; SetCharacter sets this from isUnlocked, and
    /// Unlock sets it to true.
    /// </summary>
    public bool Interactable { get; private set; }

    public int Row { get; private set; }
    public int Column { get; private set; }
    public bool IsNavigable { get; set; }

    /// <summary>
    /// The character with CharacterId Fennotro can never be offered for unlocking.
    /// </summary>
    bool CanBeUnlocked => this.Character.CharacterId != CharacterId.Fennotro && DataManager.Instance.CanUnlockNextCharacter;


    protected void Awake()
    {
        _rect = GetComponent<RectTransform>();
        _animator = GetComponent<Animator>();
        SelectedPlayerId = null;
    }

    /// <summary>
    /// Re-applies both lock flags to the animator on every enable; blank cells have no Character
    /// and are skipped, so CanBeUnlocked is never read on null.
    /// </summary>
    void OnEnable()
    {
        if (this.Character == null)
        {
            return;
        }

        this.Animator.SetBool("IsLocked", !this.Character.IsUnlocked);
        this.Animator.SetBool("CanBeUnlocked", this.CanBeUnlocked);
    }

    /// <summary>
    /// Builds a new Character from the arguments and resets the cell to unselected; a locked
    /// character is not Interactable, so SelectCharacter ignores it until Unlock runs.
    /// </summary>
    public void SetCharacter(CharacterId id, string charName, string charKey, bool isUnlocked, RuntimeAnimatorController characterAnimator, RuntimeAnimatorController characterAnimatorHUD, Sprite charPortrait, Sprite charPortraitSelected)
    {
        this.Character = new Character { CharacterId = id, Name = charName, Key = charKey, IsUnlocked = isUnlocked, CharacterAnimator = characterAnimator, CharacterHUDAnimator = characterAnimatorHUD, CharacterPortrait = charPortrait, CharacterPortraitSelected = charPortraitSelected };
        IsSelected = false;
        this.Interactable = isUnlocked;
        CharacterImage.sprite = charPortrait;

        this.Animator.SetBool("IsLocked", !isUnlocked);
        this.Animator.SetBool("CanBeUnlocked", this.CanBeUnlocked);
        SelectedGo.SetActive(false);

        // Unlocked portraits are fully opaque, while locked ones use the Inspector's AlphaColor
        // (for example 0.4) and keep the sprite's RGB.
        var alpha = (isUnlocked) ? 1 : AlphaColor;
        CharacterImage.color = new Color(CharacterImage.color.r, CharacterImage.color.g, CharacterImage.color.b, alpha);
    }

    /// <summary>
    /// Works like the shorter overload and also records the cell's grid position.
    /// </summary>
    public void SetCharacter(CharacterId id, string charName, string charKey, bool isUnlocked, RuntimeAnimatorController characterAnimator, RuntimeAnimatorController characterAnimatorHUD, Sprite charPortrait, Sprite charPortraitSelected, int row, int column)
    {
        SetCharacter(id, charName, charKey, isUnlocked, characterAnimator, characterAnimatorHUD, charPortrait, charPortraitSelected);
        Row = row;
        Column = column;
    }

    /// <summary>
    /// Clears the character so OnEnable and UpdateUnlockStatus skip this cell; the animator and
    /// image keep whatever state they had.
    /// </summary>
    public void SetBlankCharacter(int row, int column)
    {
        this.Character = null;
        this.Row = row;
        this.Column = column;
    }

    /// <summary>
    /// Forces the unlocked look: both animator flags go off and the image resets to opaque white,
    /// which also removes the dark tint the grid gives locked characters.
    /// </summary>
    public void Unlock()
    {
        this.Character.IsUnlocked = true;
        this.Interactable = true;

        Animator.SetBool("IsLocked", false);
        Animator.SetBool("CanBeUnlocked", false);
        CharacterImage.color = new Color(1, 1, 1, 1);
    }

    public void SelectCharacter(PlayerCharacterSlot player)
    {
        // A locked cell, or one already taken by any player, ignores the request, so two players
        // cannot hold the same character.
        if (!Interactable || IsSelected) { return; }
        OnCharacterSelected(player);
    }

    private void OnCharacterSelected(PlayerCharacterSlot player)
    {
        IsSelected = true;
        SelectedGo.SetActive(IsSelected);
        // The overlay takes the slot's color at half alpha, so each player's pick can be told
        // apart by color.
        SelectedGo.GetComponent<Image>().color = new Color(player.SlotColor.r, player.SlotColor.g, player.SlotColor.b, 0.5f);
        SelectedPlayerId = player.Player.id;

        // Update the character slot color
        player.OnPlayerReady();
        // Update who's selected on the SelectedPlayersIndicators
        CharacterSelect.Instance.StartCoroutine(CharacterSelect.Instance.AllPlayersReady());
        // Play the audio
        AudioManager.Instance.PlayEvent("Button_Confirm", this.gameObject);
    }

    /// <summary>
    /// Runs whatever the current state is; the caller decides whether this player may clear the
    /// cell, for example with IsSelectedByMe.
    /// </summary>
    public void DeselectCharacter(PlayerCharacterSlot player)
    {
        OnCharacterDeselected(player);
    }

    private void OnCharacterDeselected(PlayerCharacterSlot player)
    {
        IsSelected = false;
        SelectedGo.SetActive(IsSelected);
        SelectedPlayerId = null;

        // Update the character slot color
        player.OnPlayerCancel();
        // Update who's selected on the SelectedPlayersIndicators
        CharacterSelect.Instance.StartCoroutine(CharacterSelect.Instance.AllPlayersReady());
    }

    /// <summary>
    /// Clears the selection like DeselectCharacter, but does not restart the AllPlayersReady
    /// coroutine.
    /// </summary>
    public void OnDisableButton(PlayerCharacterSlot player)
    {
        IsSelected = false;
        SelectedGo.SetActive(IsSelected);
        SelectedPlayerId = null;

        // Update the character slot color
        player.OnPlayerCancel();
    }

    /// <summary>
    /// True only when the cell is taken and the recorded id equals playerId; an unselected cell
    /// returns false for every id.
    /// </summary>
    public bool IsSelectedByMe(int playerId) => this.IsSelected && this.SelectedPlayerId.HasValue && this.SelectedPlayerId == playerId;

    public void UpdateUnlockStatus()
    {
        if (this.Character == null)
        {
            return;
        }

        var charIsUnlocked = this.Character.IsUnlocked;
        this.Animator.SetBool("IsLocked", !charIsUnlocked);
        // An unlocked character never shows CanBeUnlocked, whatever the save data allows.
        this.Animator.SetBool("CanBeUnlocked", charIsUnlocked ? false : this.CanBeUnlocked);
    }
}
