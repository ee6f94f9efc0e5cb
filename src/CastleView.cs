/*
 * While any Rewired player presses UIAltAction, fades this object's CanvasGroup to 0.2 alpha over
 * half a second. When any player releases it, fades back to full alpha.
 */
using System.Linq;
using DG.Tweening;
using Rewired;
using UnityEngine;

public class CastleView : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    public bool GetUIButtonDown(string actionName)
    {
        // Checks every player rather than one, so any controller can start or end the fade.
        return ReInput.players.AllPlayers.Any(p => p.GetButtonDown(actionName));
    }

    public bool GetUIButtonUp(string actionName)
    {
        return ReInput.players.AllPlayers.Any(p => p.GetButtonUp(actionName));
    }

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        if (GetUIButtonDown("UIAltAction"))
        {
            canvasGroup.DOFade(0.2f, 0.5f);
        }
        else if (GetUIButtonUp("UIAltAction"))
        {
            canvasGroup.DOFade(1f, 0.5f);
        }
    }
}
