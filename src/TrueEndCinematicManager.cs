/*
 * Runs the true-ending cinematic and the credits roll that follows it. Once EnableCredits is
 * called, Update scrolls the credits panel upward each frame, faster while submit is held, and
 * when the panel passes EndPosition the main menu is loaded once. Remaining methods play fixed
 * sound events.
 */
using System.Linq;
using UnityEngine;

public class TrueEndCinematicManager : MonoBehaviour
{
    private bool isCreditsActive;

    public RectTransform CreditsPanel;

    public float NormalSpeed;

    public float AcceleratedSpeed;

    private float velocity;

    public float EndPosition = 6500;

    /// <summary>
    /// Guards the ending so it runs once, since Update keeps scrolling after the panel passes
    /// EndPosition.
    /// </summary>
    private bool trueEndEnd;

    private Animator _anim;

    public bool GetUiButtonDown(string actionName)
    {
        return Rewired.ReInput.players.AllPlayers.Any(p => p.GetButtonDown(actionName));
    }

    public bool GetUiButtonUp()
    {
        return Rewired.ReInput.players.AllPlayers.Any(p => p.GetButtonUp("UISubmit"));
    }

    private void Awake()
    {
        // Scrolling starts at NormalSpeed, taken from the inspector value.
        velocity = NormalSpeed;
        _anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (isCreditsActive)
        {
            // If press and release both land in one frame, the release check runs second and
            // NormalSpeed wins.
            if (GetUiButtonDown("UISubmit"))
            {
                velocity = AcceleratedSpeed;
            }

            if (GetUiButtonUp())
            {
                velocity = NormalSpeed;
            }

            // Example: at a speed of 100 units per second, climbing 6500 units takes about 65
            // seconds.
            CreditsPanel.Translate(Vector2.up * Time.deltaTime * velocity);
            if (CreditsPanel.localPosition.y >= EndPosition && !trueEndEnd)
            {
                EndTrueEndCinematics();
                trueEndEnd = true;
            }
        }
    }

    private void EndTrueEndCinematics()
    {
        // The input block goes on before loading the menu; the dialogue flag is set right after
        // the load call.
        GameManager.Instance.PersistenInputBlock = true;
        GameManager.Instance.LoadMainMenu();
        GameManager.Instance.PlayFennotroDialogue = true;
    }

    public void EnableCredits()
    {
        isCreditsActive = true;
        CreditsPanel.gameObject.SetActive(true);
        // Background music is cleared and then restarted as the credits appear.
        AudioManager.Instance.ClearBackgroundMusic();
        AudioManager.Instance.PlayBackgroundMusic();
    }

    // SOUND EVENTS ------------------------------------------
    public void QuestionMarkSFX()
    {
        AudioManager.Instance.PlayEvent("Question_Mark");
    }

    public void CaptainFreyLaughSFX()
    {
        AudioManager.Instance.PlayEvent("CaptainFrey_Laugh");
    }

    public void FennotroTalkSFX()
    {
        AudioManager.Instance.PlayEvent("Fennotro_Talk");
    }

    public void ExclamationMarkSFX()
    {
        AudioManager.Instance.PlayEvent("Exclamation_Mark");
    }

    public void FireworksSFX()
    {
        AudioManager.Instance.PlayEvent("Fireworks");
    }

    public void StarLeavingSFX()
    {
        AudioManager.Instance.PlayEvent("Star_Leaving");
    }

    public void DragonFlyingSFX()
    {
        AudioManager.Instance.PlayEvent("Dragon_Flying");
    }

    public void FennotroAppearSFX()
    {
        AudioManager.Instance.PlayEvent("Fennotro_Appear");
    }
    // SOUND EVENTS ------------------------------------------
}
