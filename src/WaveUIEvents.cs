/*
 * Plays the warning animation on the normal or final wave panel when WaveManager raises the
 * matching event; it subscribes to both events in Start.
 */
using UnityEngine;

public class WaveUIEvents : MonoBehaviour
{
    public Animator WaveIncomingPanel;
    public Animator FinalWaveIncomingPanel;

    private void Start()
    {
        WaveManager.Instance.OnWaveIncomingEvents += WaveIncoming;
        WaveManager.Instance.OnFinalWaveIncomingEvents += FinalWaveIncoming;
    }

    private void WaveIncoming()
    {
        WaveIncomingPanel.SetTrigger("IsWarning");
    }

    private void FinalWaveIncoming()
    {
        FinalWaveIncomingPanel.SetTrigger("IsWarning");
    }
}
