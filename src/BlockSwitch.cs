/*
 * Flips which of two groups of blocks is solid. A press through the Interactable activates one
 * group and deactivates the other over the castle settings' change duration. It also sets the
 * colour animation on this switch and on each linked switch, and locks them all. Once switchTime
 * has passed, this switch's Update flips IsGroupAActive, copies the flag to the linked switches
 * and unlocks them. The player trigger callbacks offer the interaction while the switch is
 * unlocked and withdraw it while it is locked. The settings asset is loaded from Resources in
 * Awake, so its path must exist.
 */
using UnityEngine;
using UnityEngine.Events;

public class BlockSwitch : MonoBehaviour
{
    CastleSettings settings;
    float switchTime;
    float timer;

    bool isDisabled;

    Interactable interactable;

    public Animator InputAnim;
    public bool IsGroupAActive;
    [Header("Use the same value for IsGroupAActive to all other switches")]
    public BlockSwitch[] OtherSwitches;
    public Block[] BlocksGroupA;
    public Block[] BlocksGroupB;
    Animator _anim;
    void Awake()
    {
        settings = Resources.Load<CastleSettings>("Settings/Castle Settings");

        interactable = GetComponent<Interactable>();
        // These subscriptions wire the Interactable's events to the press and to the input prompt.
        interactable.OnInteraction += Interaction;
        interactable.OnHighlight += ShowInput;
        interactable.OnReturnToNormal += HideInput;

        // This one duration sets both the lockout and the delay passed to every block.
        switchTime = settings.BlockSwitchChangeDuration;
        _anim = GetComponent<Animator>();
    }

    void Start()
    {
        // Start only turns off the group that is not active; the active group keeps the collider
        // state it has in the scene.
        if (IsGroupAActive)
        {
            for (int i = 0; i < BlocksGroupB.Length; i++)
            {
                BlocksGroupB[i].Deactivate(switchTime);
            }
            ChangeAnimation(true);
        }
        else
        {
            for (int i = 0; i < BlocksGroupA.Length; i++)
            {
                BlocksGroupA[i].Deactivate(switchTime);
            }
            ChangeAnimation(false);
        }
    }

    void Update()
    {
        if (isDisabled)
        {
            timer += Time.deltaTime;
            // For example, with a switchTime of 1.5 the switch unlocks about 1.5 seconds after a
            // press.
            if (timer >= switchTime)
            {
                timer = 0f;
                isDisabled = false;
                // The flag changes only now, so during the lockout it still names the group that
                // was active before the press.
                IsGroupAActive = !IsGroupAActive;

                //sync for other switches in scene
                bool hasOtherSwitches = false;
                if (OtherSwitches.Length > 0) hasOtherSwitches = true;

                if (hasOtherSwitches)
                {
                    for (int i = 0; i < OtherSwitches.Length; i++)
                    {
                        // The flag is copied and the lockout they took with this switch ends here,
                        // so only one switch flips the flag.
                        OtherSwitches[i].IsGroupAActive = IsGroupAActive;
                        OtherSwitches[i].isDisabled = false;
                        OtherSwitches[i].timer = 0f;
                    }
                }

            }
        }
    }

    public void ShowInput()
    {
        InputAnim.GetComponent<SpriteRenderer>().enabled = true;
        // HideInput leaves this object active and only hides the renderer. It is activated before
        // the bool is set, since an inactive animator drops it.
        InputAnim.gameObject.SetActive(true);
        InputAnim.SetBool("UpButton", true);
    }

    public void HideInput()
    {
        // Only the renderer is hidden; the object stays active for the next ShowInput.
        InputAnim.SetBool("UpButton", false);
        InputAnim.GetComponent<SpriteRenderer>().enabled = false;
    }

    public void Interaction()
    {
        // The lock ignores repeated presses until Update releases it.
        if (isDisabled) return;

        isDisabled = true;

        bool hasOtherSwitches = false;
        if (OtherSwitches.Length > 0) hasOtherSwitches = true;

        // The press swaps the groups: if A was active, B becomes solid and A passable, and the
        // reverse otherwise.
        if (IsGroupAActive)
        {
            ActivateGroup(BlocksGroupB);
            DeactivateGroup(BlocksGroupA);
            if (hasOtherSwitches)
            {
                for (int i = 0; i < OtherSwitches.Length; i++)
                {
                    OtherSwitches[i].ChangeAnimation(false);
                    // Locking the linked switches stops a second switch from being pressed during
                    // the change.
                    OtherSwitches[i].isDisabled = true;
                }
            }
            ChangeAnimation(false);
        }
        else
        {
            ActivateGroup(BlocksGroupA);
            DeactivateGroup(BlocksGroupB);
            if (hasOtherSwitches)
            {
                for (int i = 0; i < OtherSwitches.Length; i++)
                {
                    OtherSwitches[i].ChangeAnimation(true);
                    OtherSwitches[i].isDisabled = true;
                }
            }
            ChangeAnimation(true);
        }

        AudioManager.Instance.PlayEvent("Block_Switch");

        // Withdraws the prompt from the pressing player, if there is one.
        if(interactable.player != null)
            interactable.player.RemoveInteractivity(interactable, true);
    }

    void ActivateGroup(Block[] blocks)
    {
        for (int i = 0; i < blocks.Length; i++)
        {
            // Each block waits switchTime before its colliders turn on.
            blocks[i].Activate(switchTime);
        }
    }

    void DeactivateGroup(Block[] blocks)
    {
        for (int i = 0; i < blocks.Length; i++)
        {
            blocks[i].Deactivate(switchTime);
        }
    }

    /// <summary>
    /// true shows orange for group A, and false shows green for group B.
    /// </summary>
    public void ChangeAnimation(bool IsGroupA)
    {
        if(IsGroupA)
        {
            _anim.SetBool("IsOrange", true);
            _anim.SetBool("IsGreen", false);
        }
        else
        {
            _anim.SetBool("IsGreen", true);
            _anim.SetBool("IsOrange", false);
        }

    }

    private void OnTriggerStay2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerInteractions>())
        {
            PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
            // This runs on every physics step while the player is inside, so the offer follows the
            // lock as it changes.
            if (isDisabled)
                player.RemoveInteractivity(interactable, true);
            else
                player.CheckInteractivity(interactable, true);
        }
    }

    private void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerInteractions>())
        {
            PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
            player.RemoveInteractivity(interactable, true);
        }
    }
}
