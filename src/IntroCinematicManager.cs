/*
 * Drives the intro cinematic: when cheats are active, number keys jump the Animator to a panel and
 * a controller chord or a keyboard key skips to the end; the remaining methods play fixed sound
 * events. Ending marks the intro as played and hands off to the main menu with character select
 * requested.
 */
using System.Linq;
using UnityEngine;

public class IntroCinematicManager : MonoBehaviour
{
    private Animator _anim;

    public void Awake()
    {
        _anim = GetComponent<Animator>();
    }

    public void IntroCinematicEnd()
    {
        // These flags are set before LoadMainMenu, so they are already in place when that call
        // runs.
        Prefs.Instance.IntroCinematicPlayed = true;
        GameManager.Instance.PersistenInputBlock = true;
        GameManager.Instance.CharacterSelectOnSceneLoad = true;
        GameManager.Instance.LoadMainMenu();
    }

    private bool GetJoystickAction(int actionId)
    {
        // True while any player holds the action; the Down variant below is true only on the frame
        // it is pressed.
        return Rewired.ReInput.players.Players.Any(p => p.GetButton(actionId));
    }

    private bool GetJoystickActionDown(int actionId)
    {
        return Rewired.ReInput.players.Players.Any(p => p.GetButtonDown(actionId));
    }

    private bool GetKeyboardActionDown(int actionId)
    {
        // Checks only the system player, unlike the two checks above, which scan every player.
        return Rewired.ReInput.players.SystemPlayer.GetButtonDown(actionId);
    }

    public void Update()
    {
        // With no CheatManager, or with cheats off, the whole method returns, so neither panel
        // jumps nor skipping work in normal play.
        if(CheatManager.Instance == null)
        {
            return;
        }

        if(!CheatManager.Instance.CheatsActivated)
            return;

        // The else-if chain handles one panel per frame; if several number keys go down together,
        // the lowest number wins.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            _anim.SetTrigger("Panel1");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            _anim.SetTrigger("Panel2");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            _anim.SetTrigger("Panel3");
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            _anim.SetTrigger("Panel4");
        }

        // Skipping needs LB held while RB is pressed. The return keeps the keyboard
        // check from ending the cinematic a second time in the same frame.
        if (GetJoystickAction(RewiredConsts.Action.LB) && GetJoystickActionDown(RewiredConsts.Action.RB))
        {
            IntroCinematicEnd();
            return;
        }

        if (GetKeyboardActionDown(RewiredConsts.Action.F10))
        {
            IntroCinematicEnd();
        }
    }

    // SOUND EVENTS ------------------------------------------
    public void WalkSFX()
    {
        AudioManager.Instance.PlayEvent("All_Walk");
    }

    public void StarFallingSFX()
    {
        AudioManager.Instance.PlayEvent("Star_Falling");
    }

    public void ExclamationMarkSFX()
    {
        AudioManager.Instance.PlayEvent("Exclamation_Mark");
    }

    public void ScreamBallonSFX()
    {
        AudioManager.Instance.PlayEvent("Scream_Ballon");
    }

    public void SamsonShinningSFX()
    {
        AudioManager.Instance.PlayEvent("Samson_Shinning");
    }

    public void GateOpenSFX()
    {
        AudioManager.Instance.PlayEvent("Gate_Open");
    }

    public void RumbleSFX()
    {
        AudioManager.Instance.PlayEvent("Rumble");
    }
    // SOUND EVENTS ------------------------------------------
}
