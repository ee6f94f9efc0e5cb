/*
 * Asset holding the sprites shown for the confirm, back and unlock buttons in the UI.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UI Controller Scheme", menuName = "TaldeVan/Create UI Controller Scheme", order = 6)]
public class UIControllerSettings : ScriptableObject
{
    public Sprite ConfirmButton;
    public Sprite BackButton;
    public Sprite UnlockButton;
}
