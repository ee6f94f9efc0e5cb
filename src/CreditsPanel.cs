/*
 * Scrolls the credits panel upward while it is active, then returns to the first panel once the
 * panel passes EndPosition. StartPanel fades the panel in, sets the normal speed and changes the
 * confirm prompt to a speed-up label. Disable resets the alpha, position and label. While any
 * player holds submit, the panel moves at AcceleratedSpeed until a submit release, and cancel
 * steps back through PanelManager.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;
using Rewired;

public class CreditsPanel : MonoBehaviour
{
    public TextMeshProUGUI ConfirmLabel;

    public RectTransform panel;
    private CanvasGroup panelCanvasGroup;
    
    private bool isActive;
    private bool isFaster;
    
    public float EndPosition = 5000f;
    private float velocity;
    
    public float NormalSpeed;
    public float AcceleratedSpeed;
    
    /// <summary>
    /// Returns true if any Rewired player pressed the action this frame; the Up variant always
    /// checks UISubmit.
    /// </summary>
    public bool GetUiButtonDown(string actionName) { return ReInput.players.AllPlayers.Any(p => p.GetButtonDown(actionName)); }
    public bool GetUiButtonUp() { return ReInput.players.AllPlayers.Any(p => p.GetButtonUp("UISubmit")); }

    private void Awake()
    {
        panelCanvasGroup = GetComponent<CanvasGroup>();
    }

    private void Update()
    {
        // Only while the credits roll: the script also updates while another panel is shown.
        if (isActive && GetUiButtonDown("UICancel"))
        {
            EventSystem.current.SetSelectedGameObject(null);
            PanelManager.Instance.PreviousPanel(PanelManager.Instance.CurrentActivePanel.PreviousPanel);
            ConfirmLabel.text = LocalizationManager.Instance.GetText("keyConfirm", "Confirm");
        }
        
        // These run even while the panel is inactive, but StartPanel resets velocity to
        // NormalSpeed.
        if(GetUiButtonDown("UISubmit")) velocity = AcceleratedSpeed;
        if(GetUiButtonUp()) velocity = NormalSpeed;
        
        if (isActive)
        {
            // With velocity 100 and EndPosition 5000, a scroll from the reset position 0 takes
            // about 50 seconds.
            panel.Translate(Vector2.up * Time.deltaTime * velocity);
            
            if (panel.localPosition.y >= EndPosition)
            {
                Disable();
                EventSystem.current.SetSelectedGameObject(null);
                PanelManager.Instance.NextPanel(PanelManager.Instance.FirstPanel);
            }
        }
    }

    public void Disable()
    {
        ResetPanel();
        isActive = false;
        ConfirmLabel.text = LocalizationManager.Instance.GetText("keyConfirm", "Confirm");
    }
    
    public void ResetPanel()
    {
        panelCanvasGroup.alpha = 0;
        panel.localPosition = new Vector3(0, 0, 0);
    }

    public void StartPanel()
    {
        panelCanvasGroup.DOFade(1, 0.5f);
        isActive = true;
        velocity = NormalSpeed;
        ConfirmLabel.text = LocalizationManager.Instance.GetText("keySpeedUp", "Speed Up");
    }
}
