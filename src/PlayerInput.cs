/*
 * Wraps a Rewired player so the other player components can read movement axes and button presses
 * by name; the action ids come from RewiredConsts.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    private PlayerBase PlayerBase;
    /// <summary>
    /// Stays null until Start, so the getters below throw if read earlier or if
    /// PlayerBase.RewiredPlayer is still unassigned then.
    /// </summary>
    private Rewired.Player RewiredPlayer;
    
    private int Horizontal
    {
        get
        {
            return RewiredConsts.Action.Move_Horizontal;
        }
    }

    private int Vertical
    {
        get
        {
            return RewiredConsts.Action.Move_Vertical;
        }
    }

    private int Jump
    {
        get
        {
            return RewiredConsts.Action.Jump;
        }
    }

    private int Interact
    {
        get
        {
            return RewiredConsts.Action.Interact;
        }
    }

    private int CastleInteract
    {
        get
        {
            return RewiredConsts.Action.CastleInteract;
        }
    }

    private int Pause
    {
        get
        {
            return RewiredConsts.Action.Pause;
        }
    }

    private int Swap
    {
        get
        {
            return RewiredConsts.Action.Swap;
        }
    }

    /// <summary>
    /// Raw axis value from -1 to 1 with no smoothing; movement code applies its own thresholds.
    /// </summary>
    public float GetJoystickAxisX
    {
        get
        {
            return RewiredPlayer.GetAxisRaw(Horizontal);
        }
    }

    public float GetJoystickAxisY
    {
        get
        {
            return RewiredPlayer.GetAxisRaw(Vertical);
        }
    }

    /// <summary>
    /// The button getters use GetButtonDown, which is true only on the frame a press starts, so
    /// holding a button does not repeat the action.
    /// </summary>
    public bool GetJumpButton
    {
        get
        {
            return RewiredPlayer.GetButtonDown(Jump);
        }
    }

    public bool GetInteractButton
    {
        get
        {
            return RewiredPlayer.GetButtonDown(Interact);
        }
    }

    public bool GetCastleInteractButton
    {
        get
        {
            return RewiredPlayer.GetButtonDown(CastleInteract);
        }
    }

    public bool GetPauseButton
    {
        get
        {
            return RewiredPlayer.GetButtonDown(Pause);
        }
    }

    public bool GetSwapButton
    {
        get
        {
            return RewiredPlayer.GetButtonDown(Swap);
        }
    }

    private void Awake()
    {
        PlayerBase = GetComponent<PlayerBase>();
    }

    private void Start()
    {
        // Read in Start, so PlayerBase.RewiredPlayer may be assigned any time before the first
        // frame, even after Awake.
        RewiredPlayer = PlayerBase.RewiredPlayer;
    }
}
