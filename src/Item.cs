/*
 * An object a player can pick up, carry and throw. Awake registers Interaction with the
 * Interactable and reports every id other than the three ammo kinds to LevelStats. Grabbing
 * parents the item to the player's ItemHolder and makes it intangible, and FixedUpdate then moves
 * the rigidbody to the holder on each physics step. A second interaction by the same player
 * unparents the item, gives it the throw velocity and restores its normal physics.
 */
using UnityEngine;

/// <summary>
/// Class that represents all the behaviours in charge of the objects being interacted with on the map. It's got its own states of being picked 
/// by a player.
/// </summary>
[RequireComponent(typeof(Interactable))]
public class Item : MonoBehaviour
{
    #region Components
    private float initialGravity;
    private Rigidbody2D _rb;
    private CircleCollider2D _col;
    private BoxCollider2D _trig;
    private Interactable interactable;
    public ItemId id;
    private PlayerInteractions currentPlayer;
    #endregion
    #region Variables
    public bool IsPicked { get; set; }
    #endregion
    private void Awake()
    {
        interactable = GetComponent<Interactable>();
        interactable.OnInteraction = Interaction;
        _rb = GetComponent<Rigidbody2D>();
        _col = GetComponent<CircleCollider2D>();
        _trig = GetComponent<BoxCollider2D>();
        // The gravity is stored so that Tangible can restore it after Intangible has set it to
        // zero.
        initialGravity = _rb.gravityScale;

        #region Item Type Logic
        // The three ammo cases do nothing, so only the other ids are counted in LevelStats.
        switch (id)
        {
            case ItemId.DamageAmmo:
                break;
            case ItemId.SlowAmmo:
                break;
            case ItemId.StunAmmo:
                break;
            default:
                LevelStats.Instance.AddItemStats(id);
                break;
        }
        #endregion  
    }

    public void OnEnable()
    {
        // On each enable, collisions between the item's circle collider and the collider of each
        // PlayerBase in the scene at that moment are ignored. Players spawned later are not
        // covered.
        PlayerBase[] _otherPlayers = FindObjectsOfType<PlayerBase>();
        for (int i = 0; i < _otherPlayers.Length; i++)
        {
            Physics2D.IgnoreCollision(_col, _otherPlayers[i].GetComponent<Collider2D>(), true);
        }
    }

    private void FixedUpdate()
    {
        if (IsPicked)
        {
            if(transform.parent != null)
                _rb.MovePosition(transform.parent.position);
            // This runs on every physics step while the item is held, which keeps it unhighlighted
            // and clears interactable.player each time.
            interactable.ReturnToNormal();
        }
    }

    //Two interactions, pick and throw. Depending on the player's 'CurrentItem' state, one option can override the other.
    public void Interaction()
    {
        // Interaction reads interactable.player as the acting player. A free item is grabbed only
        // if that player holds nothing.
        if (IsPicked)
        {
            ThrowInteraction();
        }
        else if (interactable.player.CurrentItem == null)
        {
            GrabInteraction();  
        }
    }

    private void GrabInteraction()
    {
        if (!IsPicked)
        {
            IsPicked = true;
            PlayerInteractions player = interactable.player;
            this.currentPlayer = interactable.player;
            player.CurrentItem = this.interactable;
            player.PlayerBase.ElevateNumberIndicator();
            transform.SetParent(interactable.player.ItemHolder);
            Intangible();

            AudioManager.Instance.PlayEvent("All_Grab", gameObject);
        }
    }
    
    private void ThrowInteraction()
    {
        // Only the player who grabbed the item can throw it. Any other player's interaction does
        // nothing.
        if (currentPlayer != interactable.player)
            return;

        if (IsPicked)
        {
            // IsPicked is cleared first so FixedUpdate stops pinning the item to the holder before
            // the throw velocity is applied.
            IsPicked = false;
            PlayerInteractions player = interactable.player;
            player.PlayerBase.LowerNumberIndicator();
            transform.parent = null;
            player.CurrentItem = null;
            currentPlayer = null;
            _rb.velocity = player.ThrowDirection();
                
            AudioManager.Instance.PlayEvent("All_Throw", gameObject);

            interactable.ReturnToNormal();

            Tangible();
        }
    }

    //While held, the trigger box is deactivated and the item becomes intangible; once thrown, it becomes tangible again.
    public void Intangible()
    {

        _trig.enabled = false;
        _rb.gravityScale = 0;
        // While held, the item uses continuous collision detection and the GrabbedItem layer.
        // Tangible switches it back to discrete detection and the Item layer.
        _rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        gameObject.layer = LayerMask.NameToLayer("GrabbedItem");
    }

    public void Tangible()
    {
        _trig.enabled = true;
        _rb.gravityScale = initialGravity;
        _rb.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
        gameObject.layer = LayerMask.NameToLayer("Item");
    }

    public void DestroyItem()
    {
        Destroy(gameObject);
    }

    //Checks whether the player can interact with the item
    public void OnTriggerStay2D(Collider2D hit)
    {
        var player = hit.GetComponent<PlayerInteractions>();
        if (player)
        {
            // A player who already holds an item or has blocked input loses interactivity with
            // this item. Any other player gains it.
            if (player.CurrentItem != null || player.PlayerBase.InputBlocked)
            {
                player.RemoveInteractivity(interactable, false);
                return;                
            }
            else
            {
                player.CheckInteractivity(interactable, false);
                return;                
            }
        }
    }

    private void OnTriggerExit2D(Collider2D hit)
    {
        var player = hit.GetComponent<PlayerInteractions>();
        if (player)
            player.RemoveInteractivity(interactable, false);
    }
}
