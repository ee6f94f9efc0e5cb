/*
 * Plays the victory sound event when called, except while the tutorial scene is active.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class VictorySFX : MonoBehaviour
{
    public void VictoryEffect()
    {
        if(SceneManager.GetActiveScene().name != "SCN_Tutorial")
        AudioManager.Instance.PlayEvent("Victory_Effect");
    }
}
