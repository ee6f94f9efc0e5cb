/*
 * Shows or hides the completed bunny-relic image by activating its game object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BunnyRelicUI : MonoBehaviour
{
    public Image BunnyRelicBorder;
	public Image BunnyRelicComplete;

	public void ToggleState(bool state)
    {
        BunnyRelicComplete.gameObject.SetActive(state);
    }
}
