using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Class that represents the script in charge of the object being interactable via highlight and unhighlight animations and interaction commands,
/// and other things such as disabling the interactable.
/// The sprites of the game are handled throughout this script
/// </summary>
public class Interactable : MonoBehaviour
{
    #region Components
    public SpriteRenderer _spr { get; set; }
    private Collider2D _col;
    public Color SprInitColor { get; set; }
    public Material InitialMaterial { get; set; }
    public Material DisabledMaterial { get; set; }
    public PlayerInteractions player { get; set; } //Not necessarily a player, it tracks the player that collides with it.
    #endregion
    #region Highlights and Colors
    /// <summary>
    /// Alpha 1 keeps the sprite opaque while highlighted.
    /// </summary>
    public Color highlightColor = new Color(0, 0, 0, 1);
    #endregion
    #region Interactions
    public UnityAction OnHighlight;
    public UnityAction OnReturnToNormal;
    public UnityAction OnInteraction;
    public bool IsDisabled { get; set; }
    public bool IsDisabledCleaning { get; set; }
    public UnityAction OnPowerOff;
    public UnityAction OnPowerOn;
    public UnityAction OnDisabled;
    public UnityAction OnEnabled;
    #endregion

    //Initializing all components and colors.
    private void Awake()
    {
        _spr = GetComponent<SpriteRenderer>();
        _col = GetComponent<Collider2D>();
        // Captured in Awake so ReturnToNormal can restore the inspector color after any highlight.
        SprInitColor = _spr.color;
        InitialMaterial = _spr.material;
    }
    //Recolors the sprite with the highlight color, whilst invoking the delegates if there are any. THIS IS A TYPICAL HIGHLIGHT FUNCTION
    public void Highlight()
    {
        _spr.color = highlightColor;
        OnHighlight?.Invoke();
    }
    public void OnClean()
    {
        _spr.material = InitialMaterial;
        IsDisabledCleaning = false;
    }
    //Returns the color to normal, whilst invoking the delegates if there are any.
    public void ReturnToNormal()
    {
        _spr.color = SprInitColor;
        // Clearing the tracked player means interaction handlers must read player before
        // ReturnToNormal runs.
        player = null;
        OnReturnToNormal?.Invoke();
    }
}
