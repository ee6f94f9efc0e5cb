/*
 * Dispenses copies of one item type, set by ItemId, into the hands of an interacting player. Awake
 * subscribes to the Interactable's events and loads the prefab. Disable and Enable toggle the
 * interaction handler and the appearance, while the power flag only affects the prompt.
 * OnTriggerStay2D shows the prompt only to an empty-handed player while the station is powered and
 * neither disabled nor being cleaned.
 */
using UnityEngine;

[RequireComponent(typeof(Interactable))]
public class Storage : MonoBehaviour
{
    public Animator InputAnim;

    public bool IsPowerOff
    {
        get;
        set;
    }
    
    public Interactable interactable;
    public ItemId ItemId;
    private GameObject itemPrefab;

    private SpriteRenderer _spr;

    private string itemPath = "Prefabs/Gameplay/Item/PFAB_Item_";

    private void Awake()
    {
        _spr = GetComponent<SpriteRenderer>();
        interactable = GetComponent<Interactable>();
        interactable.OnInteraction += Interaction;
        interactable.OnPowerOff += PowerOff;
        interactable.OnPowerOn += PowerOn;
        interactable.OnDisabled += Disable;
        interactable.OnEnabled += Enable;
        interactable.OnHighlight += ShowInput;
        interactable.OnReturnToNormal += HideInput;
        // The enum name completes the path, and the prefab is loaded once and reused for every
        // dispense.
        itemPrefab = Resources.Load<GameObject>(itemPath + ItemId);
    }

    private void Interaction()
    {
        // Creates the item in the player's ItemHolder and runs the item's own interaction for that
        // player. The storage's prompt is then removed because the player's hands are now full.
        GameObject currentItem = Instantiate(itemPrefab,Vector3.zero,Quaternion.identity,interactable.player.ItemHolder.transform);
        currentItem.transform.localPosition = Vector3.zero;
        currentItem.GetComponent<Interactable>().player = interactable.player;
        currentItem.GetComponent<Interactable>().OnInteraction.Invoke();
        interactable.player.RemoveInteractivity(interactable, false);
    }
    
    /// <summary>
    /// Only the flag changes. The interaction handler stays subscribed, and OnTriggerStay2D is what
    /// withholds the prompt.
    /// </summary>
    private void PowerOff()
    {
        IsPowerOff = true;
    }

    private void PowerOn()
    {
        IsPowerOff = false;
    }

    public void ShowInput()
    {
        InputAnim.GetComponent<SpriteRenderer>().enabled = true;
        
        if (interactable.IsDisabled)
        {
         InputAnim.SetBool("UpButton", true);
         InputAnim.gameObject.SetActive(true);
        }
        else
        {
            InputAnim.SetBool("LeftButton", true);
            InputAnim.gameObject.SetActive(true);
        }
    }
    
    public void HideInput()
    {
        InputAnim.SetBool("LeftButton", false);
        InputAnim.SetBool("UpButton", false);
        InputAnim.GetComponent<SpriteRenderer>().enabled = false;

    }
    /// <summary>
    /// Unsubscribes the handler so interactions are ignored, then dims the sprite with the disabled
    /// material, or with a half-brightness grey tint if no material is set.
    /// </summary>
    public void Disable()
    {
        interactable.IsDisabled = true;
        interactable.OnInteraction -= Interaction;

        if (interactable.player != null)
        {
            interactable.player.RemoveInteractivity(interactable, false);
        }
        
        if (interactable.DisabledMaterial != null)
        {
            _spr.material = interactable.DisabledMaterial;
        }
        else
        {
            _spr.color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    public void Enable()
    {
        interactable.IsDisabled = false;
        interactable.OnInteraction += Interaction;
        _spr.material = interactable.InitialMaterial;
        // Restores both the material and a white tint, which undoes either form of dimming that
        // Disable applied.
        _spr.color = new Color(1, 1, 1);
        if (interactable.player != null)
        {
            interactable.player.RemoveInteractivity(interactable, true);
        }
    }

    private void OnTriggerStay2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerInteractions>())
        {
            PlayerInteractions player = hit.GetComponent<PlayerInteractions>();

            if (IsPowerOff)
            {
                player.RemoveInteractivity(interactable, false);
                return;
            }
            
            // The disabled check comes before the cleaning check. This works because the cleaning
            // component clears IsDisabled when cleaning starts, so a station being cleaned reaches
            // the next check.
            if (interactable.IsDisabled)
            {
                player.CheckInteractivity(interactable, true);
                player.RemoveInteractivity(interactable, false);
                return;
            }

            // No prompt while the station is being cleaned.
            if (interactable.IsDisabledCleaning)
            {
                player.RemoveInteractivity(interactable, true);
                player.RemoveInteractivity(interactable, false);
                return;
            }
            
            // A player who is already carrying something gets no prompt, since dispensing puts the
            // new item in their ItemHolder.
            if (player.CurrentItem != null)
            {
                player.RemoveInteractivity(interactable, false);
                return;
            }
            
            player.CheckInteractivity(interactable, false);
        }
    }

    /// <summary>
    /// Both prompt variants are removed on exit, whatever state the station is in.
    /// </summary>
    private void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerInteractions>())
        {
            PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
            player.RemoveInteractivity(interactable, false);
            player.RemoveInteractivity(interactable, true);
        }
    }
}
