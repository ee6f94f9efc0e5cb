/*
 * Shows the relic image for a quest state. Complete shows only the complete image, Failed shows
 * only the fail image, and any other state hides both.
 */
using UnityEngine;
using UnityEngine.UI;

public class BunnyRelicHUD : MonoBehaviour
{
    public Image BunnyRelicComplete;
    public Image BunnyRelicFail;

    public void ToggleState(QuestState state)
    {
        // Both images are hidden first so that a state change never leaves the earlier image
        // visible.
        BunnyRelicComplete.gameObject.SetActive(false);
        BunnyRelicFail.gameObject.SetActive(false);

        switch (state)
        {
            case QuestState.Complete:
                BunnyRelicComplete.gameObject.SetActive(true);
                break;
            case QuestState.Failed:
                BunnyRelicFail.gameObject.SetActive(true);
                break;
        }
    }
}
