/*
 * Serializable record of one playable character, stored as an array in GameData: display name,
 * localization key, id, unlocked flag, in-game and HUD animator controllers, and normal and
 * selected portrait sprites. The inspector tooltips give each field's intended role, and Clone
 * assembles a new record from explicit values.
 */
using UnityEngine;

[System.Serializable]
public class Character
{
    [SerializeField]
    [Tooltip("Used only for DISPLAYING the character's name in the game. Must match the CharacterId's enum string.")]
    public string Name;

    [SerializeField]
    [Tooltip("Localization Key for translating the character's name.")]
    public string Key;

    [SerializeField]
    [Tooltip("Enum ID used to find the characters in the database. Only use this for filtering/unlocking !")]
    public CharacterId CharacterId;

    [SerializeField]
    [Header("Is the character unlocked?")]
    [Tooltip("If true, the character is selectable during character select. Otherwise, it doesn't appear.")]
    public bool IsUnlocked;

    [SerializeField]
    [Header("Character that will appear in-game")]
    [Tooltip("Animator responsible for showing the character with its respective sprites/animations")]
    public RuntimeAnimatorController CharacterAnimator;

    [SerializeField]
    [Header("Animator used on HUD")]
    [Tooltip("Animator responsible for showing the character on victory and defeat screen")]
    public RuntimeAnimatorController CharacterHUDAnimator;

    [SerializeField]
    [Header("Character's portrait in C.Select")]
    [Tooltip("The sprite that will be shown during the character selection screen as a portrait")]
    public Sprite CharacterPortrait;

    [SerializeField]
    [Header("Character's portrait (selected)")]
    [Tooltip("The sprite that will be shown during the character selection screen as a portrait WHEN the character is already selected")]
    public Sprite CharacterPortraitSelected;

    /// <summary>
    /// Reads nothing from the instance it is called on: every field of the returned Character comes
    /// from the arguments, so duplicating an existing character means passing that character's own
    /// fields back in. The result is a new object, so changing it leaves the receiver untouched.
    /// </summary>
    public Character Clone(string name, string key, CharacterId id, bool isUnlocked, RuntimeAnimatorController animator, 
        RuntimeAnimatorController animatorHUD, Sprite portrait, Sprite portraitSelected)
    {
        return new Character
        {
            Name = name,
            Key = key,
            CharacterId = id,
            IsUnlocked = isUnlocked,
            CharacterAnimator = animator,
            CharacterHUDAnimator = animatorHUD,
            CharacterPortrait = portrait,
            CharacterPortraitSelected = portraitSelected
        };
    }
}
