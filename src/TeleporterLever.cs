/*
 * Lever that fires a set of teleporters, then locks itself and its linked levers for a recharge
 * period. Interaction starts each teleporter's Teleport and puts every listed lever into cooldown.
 * Update counts the recharge time, and the trigger callbacks offer or withdraw the interaction
 * from a player depending on whether the lever is recharging.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(TeleporterLever))]
public class TeleporterLever : MonoBehaviour
{
    public Animator InputAnim;
    private Interactable interactable;
    private CastleSettings settings;
    private float rechargeTime;
    private bool isRecharghing;
    /// <summary>
    /// Reset to 0 only when a recharge completes, so calling EnterCooldown during a running
    /// recharge does not restart it.
    /// </summary>
    private float rechargeTimer;
    public Teleporter[] Teleporters;
    public TeleporterLever[] TeleporterLevers;
    public Animator _anim { get; set; }

    void Awake()
    {
        settings = Resources.Load("Settings/Castle Settings") as CastleSettings;

        interactable = GetComponent<Interactable>();
        // This is an assignment rather than +=, so it replaces any earlier interaction handler;
        // the highlight handlers are added instead.
        interactable.OnInteraction = Interaction;
        interactable.OnHighlight += ShowInput;
        interactable.OnReturnToNormal += HideInput;
        rechargeTime = settings.TeleporterRechargeTime;

        _anim = GetComponent<Animator>();
    }

	public void Update()
	{
        if (isRecharghing)
		{
            rechargeTimer += Time.deltaTime;
            if (rechargeTimer >= rechargeTime)
			{
                rechargeTimer = 0;
                isRecharghing = false;
			}
		}
	}

    public void ShowInput()
    {
        InputAnim.GetComponent<SpriteRenderer>().enabled = true;
        InputAnim.SetBool("UpButton", true);
        InputAnim.gameObject.SetActive(true);
    }
    public void HideInput()
    {
        InputAnim.SetBool("UpButton", false);
        InputAnim.GetComponent<SpriteRenderer>().enabled = false;
    }

    void Interaction()
    {
        // The flag is set before the loops, so this lever locks even if it is not in
        // TeleporterLevers; its cooldown animation trigger fires only if it is listed.
        if (isRecharghing)
            return;
		else
			isRecharghing = true;
		for (int i = 0; i < Teleporters.Length; i++)
		{
			Teleporters[i].Teleport();
		}
        for (int i = 0; i < TeleporterLevers.Length; i++)
        {
            TeleporterLevers[i].EnterCooldown();
        }
    }

    public void EnterCooldown()
	{
        _anim.SetTrigger("IsCooldown");
		isRecharghing = true;
	}

    void OnTriggerStay2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerInteractions>())
        {
            PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
            // While recharging, the lever is withdrawn from the player on each physics step, and
            // it is offered again once Update clears the flag.
            if (isRecharghing)
                player.RemoveInteractivity(interactable, true);
            else
                player.CheckInteractivity(interactable, true);
        }
    }

    void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerInteractions>())
        {
            PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
            player.RemoveInteractivity(interactable, true);
        }
    }
    public void PlaySFXLever()
    {
        AudioManager.Instance.PlayEvent("Portal_Lever", gameObject);
    }
}
