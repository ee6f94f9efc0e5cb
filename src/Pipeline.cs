using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mechanic behind the pipeline object. It requires a connected pipeline for it to work because it's in charge of getting the item from the player, 
/// as well as the connected pipeline is in charge of grabbing what the item is going to pass to this one, much like an observer pattern, it is essential
/// to understand that each pipeline is half an entire system.
/// </summary>
public class Pipeline : MonoBehaviour
{
    private Interactable interactable;
    public Transform ItemHolder;
    /// <summary>
    /// Delay in seconds between an item going into this pipe and it appearing at the connected one.
    /// </summary>
    public float TimeOfArrival;
    public bool IsOccupied { get; set; }
    public Pipeline ConnectedPipeline;
    public Item currentItem { get; set; }
    private void Awake()
    {
        interactable = GetComponent<Interactable>();
        interactable.OnInteraction = Interaction;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    private void Interaction()
    {
        // With an item waiting at this end, interacting hands it to the player and frees both ends
        // of the pipe.
        if (currentItem != null)
        {
            // IsPicked is cleared first so that invoking the item's interaction takes the grab
            // path instead of the throw.
            currentItem.IsPicked = false;
            // The item's Interactable must point at this pipe's player before its interaction is
            // invoked.
            currentItem.GetComponent<Interactable>().player = interactable.player;
            currentItem.GetComponent<Interactable>().OnInteraction.Invoke();
            currentItem = null;
            IsOccupied = false;
            ConnectedPipeline.IsOccupied = false;
        }
        else
            StartCoroutine(SendingItem());
    }

    public IEnumerator SendingItem()
    {
        // Requires the player to hold an item; the trigger logic only offers this interaction when
        // CurrentItem is set.
        Item passedItem = interactable.player.CurrentItem.GetComponent<Item>();
        // Both ends are marked occupied so neither side accepts another item while this one is in
        // transit.
        IsOccupied = true;
        ConnectedPipeline.IsOccupied = true;
        passedItem.transform.parent = null;
        // Hidden during transit; it is reactivated at the far end after TimeOfArrival seconds.
        passedItem.gameObject.SetActive(false);
        interactable.player.CurrentItem = null;
        currentItem = null;
        yield return new WaitForSeconds(TimeOfArrival);
        passedItem.gameObject.SetActive(true);
        // Parenting briefly to the far holder puts the item at that holder's world position, then
        // detaches it.
        passedItem.transform.parent = ConnectedPipeline.ItemHolder;
        passedItem.transform.localPosition = Vector3.zero;
        passedItem.transform.parent = null;
        ConnectedPipeline.currentItem = passedItem;
        yield break;
    }

    private void OnTriggerStay2D(Collider2D hit)
    {
        var player = hit.GetComponent<PlayerInteractions>();
        if (player)
        {
            if (currentItem != null)
            {
                if (player.CurrentItem == null)
                {
                    player.CheckInteractivity(interactable, true);
                    return;
                }
            }
            else
            {
                // An empty pipe takes an item only when no transfer is using the pair.
                if (!IsOccupied && player.CurrentItem != null)
                {
                    player.CheckInteractivity(interactable, true);
                    return;
                }
            }
            player.RemoveInteractivity(interactable, true);
        }
    }

    private void OnTriggerExit2D(Collider2D hit)
    {
        var player = hit.GetComponent<PlayerInteractions>();
        if (player)
            player.RemoveInteractivity(interactable, true);
    }
}
