/*
 * Plays the incoming-wave or final-wave sound event through the AudioManager when called.
 */
using UnityEngine;

public class WavesSFX : MonoBehaviour
{
   public void WaveIncomingSFX()
    {
        AudioManager.Instance.PlayEvent("Wave_Incoming");
    }

    public void FinalWaveSFX()
    {
        AudioManager.Instance.PlayEvent("Wave_Final");
    }
}
