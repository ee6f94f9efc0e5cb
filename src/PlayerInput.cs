using UnityEngine;

/// <summary>
/// Thin wrapper that maps named actions to Rewired action ids for this character's Rewired player.
/// </summary>
public class PlayerInput : MonoBehaviour
{
    private PlayerBase PlayerBase;
    private Rewired.Player RewiredPlayer;
    
    /// <summary>
    /// These ids must match the action ids set up in the Rewired input manager.
    /// </summary>
    private int Horizontal
    {
        get
        {
            return 0;
        }
    }

    private int Vertical
    {
        get
        {
            return 1;
        }
    }

    private int Jump
    {
        get
        {
            return 2;
        }
    }

    private int Interact
    {
        get
        {
            return 8;
        }
    }

    private int CastleInteract
    {
        get
        {
            return 9;
        }
    }

    private int Pause
    {
        get
        {
            return 26;
        }
    }

    private int Swap
    {
        get
        {
            return 30;
        }
    }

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

    /// <summary>
    /// Read in Start because PlayerBase.RewiredPlayer is assigned from outside after Awake; the
    /// getters throw before this runs.
    /// </summary>
    private void Start()
    {
        RewiredPlayer = PlayerBase.RewiredPlayer;
    }
}
