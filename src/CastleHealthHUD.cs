/*
 * Registers itself with HUDManager.Instance in Start, then passes a fill fraction to the bar image
 * and an integer to the percentage text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CastleHealthHUD : MonoBehaviour
{
    public Image healthBar;

    public TextMeshProUGUI HealthPercentage;

    private void Start()
    {
        HUDManager.Instance.CastleHealthHUD = this;
    }

    public void SetHealthBar(float amount)
    {
        // Image clamps fillAmount to 0–1, so 0.5 shows half the bar.
        healthBar.fillAmount = amount;
    }

    public void SetHealthPercentage(int percentage)
    {
        HealthPercentage.text = percentage.ToString();
    }
}
