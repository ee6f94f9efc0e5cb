/*
 * Fills an Image while any player holds a named action, and invokes OnAction when the fill
 * completes. It uses unscaled time, so it keeps working while the time scale is zero. Awake forces
 * the image into Filled mode, and OnEnable empties it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Rewired;

[RequireComponent(typeof(Image))]
public class HoldButtonAction : MonoBehaviour
{
    public string ButtonActionName;
    public float ActionTime = 1f;
    public UnityEvent OnAction;
    public bool interactable = true;
        
	private Image image;
    private float timer;
    private float initialTimer;
    private bool stopTimer;

	public bool GetUIButton(string actionName) { return ReInput.players.AllPlayers.Any(p => p.GetButton(actionName)); }
    
	public void Awake()
	{
		image = GetComponent<Image>();
        image.type = Image.Type.Filled;
	}

    public void OnEnable()
    {
        if (image == null) image = GetComponent<Image>();
        image.fillAmount = 0;
    }
	
    private void Update()
    {
        if (GameManager.Instance.AllPlayersInputBlock || !interactable) return;

        if (GetUIButton(ButtonActionName))
        {
            initialTimer += Time.unscaledDeltaTime;
            // The first 0.2 seconds of a hold only advance the guard timer. After that the fill
            // reaches 1 at ActionTime and the timer restarts, so a continued hold fires again
            // every ActionTime.
            if (initialTimer >= 0.2f && !stopTimer)
            {
                timer += Time.unscaledDeltaTime;
                image.fillAmount = timer / ActionTime;
                
                if (timer >= ActionTime)
                {
                    timer = 0;
                    OnAction.Invoke();
                    image.rectTransform.DOPunchScale(new Vector3(0, 0.5f, 0.5f), 0.5f, 1, 0.1f);
                }
            }
        }
        else if (timer > 0)
        {
            // Drains at half speed: a fill of 0.5 with ActionTime 1 empties in one second. The
            // guard timer also falls, so a quick re-press resumes filling without the 0.2-second
            // wait.
            timer -= Time.unscaledDeltaTime / 2;
            initialTimer -= Time.unscaledDeltaTime;
            image.fillAmount = timer / ActionTime;
        }
        else
        {
            // Released with nothing left to drain (a tap, or a hold that just fired): the next
            // hold starts over, empty and with the tap guard.
            initialTimer = 0;
            image.fillAmount = 0;
        }
    }
}
