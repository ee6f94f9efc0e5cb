/*
 * Runs a crafting station that turns a carried material into a product over a timed interval.
 * Interaction matches the player's held item against the materialsProducts recipes, consumes it,
 * and starts the timer. Update advances the timer and fires OnWorkDone, which WorkDone handles.
 * Manual recipes keep the player locked in place and hand over the product through SpawnItem.
 * Automatic recipes run on their own and hold the product until an empty-handed player collects
 * it. Power and disable events from the Interactable pause this work, and OnTriggerStay2D decides
 * each physics step whether to show the player the interaction prompt.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// RequireComponent keeps an Interactable on the object, which Awake subscribes to; Awake also
/// fetches a SpriteRenderer and a ProgressionBar from the same object and expects them to be
/// present.
/// </summary>
[RequireComponent(typeof(Interactable))]
public class Factory : MonoBehaviour
{
    private ProgressionBar progressionBar;
    public Animator InputAnim;
    /// <summary>
    /// Recipe list. An entry's Material is compared with the held item's id, and its Product names
    /// the prefab that Start loads.
    /// </summary>
    public MaterialProduct[] materialsProducts;
    /// <summary>
    /// The recipe being worked on, or the one whose product is waiting. Null means the station is
    /// idle and will accept a new material.
    /// </summary>
    private MaterialProduct currentMaterial;
    private Interactable interactable;

    /// <summary>
    /// Set by PowerOff and PowerOn; OnTriggerStay2D reads it to withhold the prompt while power is
    /// off.
    /// </summary>
    public bool IsPowerOff
    {
        get;
        set;
    }
    
    public bool cantInteract { get; set; }
    
    /// <summary>
    /// True only while the timer counts. Update ignores the timer otherwise, and Interaction
    /// returns at once while it is set.
    /// </summary>
    private bool isActive;
    /// <summary>
    /// True after an automatic recipe finishes and before a player collects its product.
    /// </summary>
    private bool holdingItem;
    /// <summary>
    /// Seconds of work done so far. It is zeroed only on completion, so a pause from power-off or
    /// disabling keeps the progress for the resume.
    /// </summary>
    private float timer;

    /// <summary>
    /// Invoked by Update when the timer reaches the recipe's production time; Awake adds WorkDone
    /// to it.
    /// </summary>
    public UnityAction OnWorkDone;

    /// <summary>
    /// The player locked into a manual craft, or the collecting player for the short span of a
    /// pickup.
    /// </summary>
    private PlayerInteractions currentPlayer;

    private SpriteRenderer _spr;
    /// <summary>
    /// Saved in Awake so WorkDone can restore the look after a recipe's MaterialSprite replaced it.
    /// </summary>
    private Sprite initialSprite;

    private Animator _anim;

    private void Awake()
    {
        interactable = GetComponent<Interactable>();
        _spr = GetComponent<SpriteRenderer>();
        progressionBar = GetComponent<ProgressionBar>();
        interactable.OnInteraction += Interaction;
        interactable.OnPowerOff += PowerOff;
        interactable.OnPowerOn += PowerOn;
        interactable.OnDisabled += Disable;
        interactable.OnEnabled += Enable;
        interactable.OnHighlight += ShowInput;
        interactable.OnReturnToNormal += HideInput;
        // Everything hooked here depends on the Interactable fetched above, so this must run
        // before any event can fire.
        OnWorkDone += WorkDone;
        // The bar stays hidden until an Interaction starts work.
        progressionBar.DisableBar();
        currentMaterial = null;
        initialSprite = _spr.sprite;

        // The animator is optional; every later use checks _anim for null.
        if (GetComponent<Animator>())
        {
            _anim = GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Fills the non-serialized fields of each recipe: the product prefab and a production time
    /// chosen by player count.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < materialsProducts.Length; i++)
        {
            // The enum name completes the path, so a Product of ItemId.Fuel loads
            // "Prefabs/Gameplay/Item/PFAB_Item_Fuel".
            materialsProducts[i].ProductPrefab = Resources.Load<GameObject>("Prefabs/Gameplay/Item/PFAB_Item_" + materialsProducts[i].Product);
            
            var times = Resources.Load<ProductionSettings>("Settings/Production Settings");

            // Each product type reads its own row of the settings. For example, a Fuel recipe with
            // three players in PlayersInfo takes times.Fuel.Players3. A count that matches no case
            // leaves productionTime unchanged.
            if (materialsProducts[i].Product == ItemId.Fuel)
            {
                switch (GameManager.Instance.PlayersInfo.Count)
                {
                    case 1:
                        materialsProducts[i].productionTime = times.Fuel.Players1 ;
                        break;
                    case 2:
                        materialsProducts[i].productionTime = times.Fuel.Players2;
                        break;
                    case 3:
                        materialsProducts[i].productionTime = times.Fuel.Players3;
                        break;
                    case 4:
                        materialsProducts[i].productionTime = times.Fuel.Players4;
                        break;
                    // With no entries in PlayersInfo, the player count falls back to
                    // WaveManager.Instance.Temp_NumberOfPlayers, using the same 1 to 4 mapping.
                    case 0:
                        if (WaveManager.Instance.Temp_NumberOfPlayers == 1)  materialsProducts[i].productionTime = times.Fuel.Players1;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)  materialsProducts[i].productionTime = times.Fuel.Players2;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)  materialsProducts[i].productionTime = times.Fuel.Players3;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)  materialsProducts[i].productionTime = times.Fuel.Players4;
                        break;
                }
            }

            else if (materialsProducts[i].Product == ItemId.BaseAmmo)
            {
                switch (GameManager.Instance.PlayersInfo.Count)
                {
                    case 1:
                        materialsProducts[i].productionTime = times.BaseAmmo.Players1 ;
                        break;
                    case 2:
                        materialsProducts[i].productionTime = times.BaseAmmo.Players2;
                        break;
                    case 3:
                        materialsProducts[i].productionTime = times.BaseAmmo.Players3;
                        break;
                    case 4:
                        materialsProducts[i].productionTime = times.BaseAmmo.Players4;
                        break;
                    case 0:
                        if (WaveManager.Instance.Temp_NumberOfPlayers == 1)  materialsProducts[i].productionTime = times.BaseAmmo.Players1;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)  materialsProducts[i].productionTime = times.BaseAmmo.Players2;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)  materialsProducts[i].productionTime = times.BaseAmmo.Players3;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)  materialsProducts[i].productionTime = times.BaseAmmo.Players4;
                        break;
                }
            }

            else if (materialsProducts[i].Product == ItemId.DamageAmmo)
            {
                switch (GameManager.Instance.PlayersInfo.Count)
                {
                    case 1:
                        materialsProducts[i].productionTime = times.DamageAmmo.Players1;
                        break;
                    case 2:
                        materialsProducts[i].productionTime = times.DamageAmmo.Players2;
                        break;
                    case 3:
                        materialsProducts[i].productionTime = times.DamageAmmo.Players3;
                        break;
                    case 4:
                        materialsProducts[i].productionTime = times.DamageAmmo.Players4;
                        break;
                    case 0:
                        if (WaveManager.Instance.Temp_NumberOfPlayers == 1)  materialsProducts[i].productionTime = times.DamageAmmo.Players1;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)  materialsProducts[i].productionTime = times.DamageAmmo.Players2;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)  materialsProducts[i].productionTime = times.DamageAmmo.Players3;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)  materialsProducts[i].productionTime = times.DamageAmmo.Players4;
                        break;
                }
            }
            
            else if (materialsProducts[i].Product == ItemId.StunAmmo)
            {
                switch (GameManager.Instance.PlayersInfo.Count)
                {
                    case 1:
                        materialsProducts[i].productionTime = times.StunAmmo.Players1;
                        break;
                    case 2:
                        materialsProducts[i].productionTime = times.StunAmmo.Players2;
                        break;
                    case 3:
                        materialsProducts[i].productionTime = times.StunAmmo.Players3;
                        break;
                    case 4:
                        materialsProducts[i].productionTime = times.StunAmmo.Players4;
                        break;
                    case 0:
                        if (WaveManager.Instance.Temp_NumberOfPlayers == 1)  materialsProducts[i].productionTime = times.StunAmmo.Players1;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)  materialsProducts[i].productionTime = times.StunAmmo.Players2;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)  materialsProducts[i].productionTime = times.StunAmmo.Players3;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)  materialsProducts[i].productionTime = times.StunAmmo.Players4;
                        break;
                }
            }
            
            else if (materialsProducts[i].Product == ItemId.SlowAmmo)
            {
                switch (GameManager.Instance.PlayersInfo.Count)
                {
                    case 1:
                        materialsProducts[i].productionTime = times.SlowAmmo.Players1;
                        break;
                    case 2:
                        materialsProducts[i].productionTime = times.SlowAmmo.Players2;
                        break;
                    case 3:
                        materialsProducts[i].productionTime = times.SlowAmmo.Players3;
                        break;
                    case 4:
                        materialsProducts[i].productionTime = times.SlowAmmo.Players4;
                        break;
                    case 0:
                        if (WaveManager.Instance.Temp_NumberOfPlayers == 1)  materialsProducts[i].productionTime = times.SlowAmmo.Players1;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)  materialsProducts[i].productionTime = times.SlowAmmo.Players2;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)  materialsProducts[i].productionTime = times.SlowAmmo.Players3;
                        else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)  materialsProducts[i].productionTime = times.SlowAmmo.Players4;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Counts time only while active. For example, with a productionTime of 5 and a frame time of
    /// 0.02, the work completes on the 250th active frame.
    /// </summary>
    private void Update()
    {
        if (isActive)
        {
            timer += Time.deltaTime;
            if (timer >= currentMaterial.productionTime)
            {
                // The timer is reset and the bar cleared before OnWorkDone runs, so the handlers
                // see a station that is no longer mid-cycle.
                timer = 0;
                progressionBar.ResetBar();
                progressionBar.DisableBar();
                OnWorkDone.Invoke();
            }
        }
    }

    /// <summary>
    /// Completion handler. A manual recipe gives the product straight to the locked player. An
    /// automatic recipe stores the product, records the stat and plays the completion sound.
    /// </summary>
    private void WorkDone()
    {
        if (currentMaterial.manual)
        {
            SpawnItem();
        }
        else
        {
            // currentMaterial stays set here because the pickup branch of Interaction instantiates
            // its ProductPrefab.
            isActive = false;
            holdingItem = true;
            
            if(_anim != null)
            {
                _anim.SetBool("IsWork", false);
                _anim.SetBool("IsReady", true);
            }

            // The product's id is read from the prefab's Item component, so stats and sounds
            // follow the prefab rather than the recipe's Product field.
            ItemId id = currentMaterial.ProductPrefab.GetComponent<Item>().id;
            LevelStats.Instance.AddItemStats(id);
            
            // StunAmmo and SlowAmmo each have their own completion event, and every other product
            // shares the third one.
            if (id == ItemId.StunAmmo)
            {
                AudioManager.Instance.PlayEvent("Altar_Done_Hercules", gameObject);
                
            } 
            else if (id == ItemId.SlowAmmo)
            {
                AudioManager.Instance.PlayEvent("Altar_Done_Dalila", gameObject);
            }
            else
            {
                AudioManager.Instance.PlayEvent("Altar_Done_Sansao", gameObject);
            }

            AudioManager.Instance.PlayEvent("Stop_Altar_Cast", gameObject);
        }

        // Runs for both recipe kinds, undoing the MaterialSprite swap made when the material was
        // inserted.
        _spr.sprite = initialSprite;
    }

    /// <summary>
    /// Work and its bar stop without being reset; PowerOn resumes only automatic recipes that are
    /// not holding their product.
    /// </summary>
    private void PowerOff()
    {
        if (isActive)
        {
            progressionBar.StopBar();
        }

        isActive = false;
        IsPowerOff = true;

        // Releases a player who was locked into a manual craft: input is unblocked, the craft
        // animation stops, and the prompt is removed. The recipe and timer stay, so that player or
        // another one can resume the craft through Interaction.
        if (currentPlayer != null)
        {
            currentPlayer.PlayerBase.InputBlocked = false;
            currentPlayer.CraftAnimation(false, 0);
            currentPlayer.RemoveInteractivity(interactable, false);
            currentPlayer = null;
        }
    }

    /// <summary>
    /// Only an automatic recipe with no finished product restarts here. A manual one waits for a
    /// player, because it needs someone locked at the station.
    /// </summary>
    private void PowerOn()
    {
        IsPowerOff = false;
        if (currentMaterial != null && !currentMaterial.manual && !holdingItem)
        {
            isActive = true;
            progressionBar.EnableBar();
        }
    }

    /// <summary>
    /// Pauses work in the same way PowerOff does and also swaps in the disabled material.
    /// </summary>
    private void Disable()
    {
        if (isActive)
        {
            progressionBar.StopBar();
        }

        _spr.material = interactable.DisabledMaterial;
        isActive = false;
        interactable.IsDisabled = true;
        
        if (currentPlayer != null)
        {
            currentPlayer.PlayerBase.InputBlocked = false;
            currentPlayer.CraftAnimation(false, 0);
            currentPlayer.RemoveInteractivity(interactable, false);
            currentPlayer = null;
        }
        // Unsubscribing stops this station's interactions from reaching Interaction until Enable
        // adds the handler back.
        interactable.OnInteraction -= Interaction;
    }

    /// <summary>
    /// Mirror of Disable: the material is restored, an interrupted automatic recipe resumes, and
    /// interactions are accepted again.
    /// </summary>
    private void Enable()
    {
        interactable.IsDisabled = false;
        _spr.material = interactable.InitialMaterial;
        if (currentMaterial != null && !currentMaterial.manual && !holdingItem)
        {
            isActive = true;
            progressionBar.EnableBar();
        }
        interactable.OnInteraction += Interaction;
    }
    
    /// <summary>
    /// Requires currentPlayer to be set; the manual path of Interaction and its resume branch set
    /// it before the timer can finish.
    /// </summary>
    public void SpawnItem()
    {
        // The product is created as a child of the player's ItemHolder, and its local position is
        // zeroed so it sits exactly at the holder.
        GameObject currentItem = Instantiate(currentMaterial.ProductPrefab, Vector3.zero,
            Quaternion.identity,
            currentPlayer.ItemHolder.transform);
        
        currentItem.transform.localPosition = Vector3.zero;
        // Assigning the player and then invoking the new item's own OnInteraction runs that item's
        // interaction handler on behalf of this player.
        currentItem.GetComponent<Interactable>().player = currentPlayer;
        currentItem.GetComponent<Interactable>().OnInteraction.Invoke();
        currentPlayer.RemoveInteractivity(interactable, false);
        currentPlayer.CraftAnimation(false, 0);
        if(currentPlayer.PlayerBase.Character == CharacterId.DoContra)
            AudioManager.Instance.PlayEvent("Stop_DoContra_Craft", currentPlayer.gameObject);
        
        // Clearing the recipe, the active flag and the player returns the station to idle, ready
        // for a new material.
        currentMaterial = null;

        isActive = false;
        currentPlayer.PlayerBase.InputBlocked = false;
        currentPlayer = null;
    }
    
    /// <summary>
    /// While disabled the prompt animates UpButton, otherwise LeftButton. The renderer is enabled
    /// first so the prompt is visible either way.
    /// </summary>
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

    /// <summary>
    /// Both flags are cleared, whichever one ShowInput set.
    /// </summary>
    public void HideInput()
    {
        InputAnim.SetBool("LeftButton", false);
        InputAnim.SetBool("UpButton", false);
        InputAnim.GetComponent<SpriteRenderer>().enabled = false;
    }
    
    /// <summary>
    /// The action depends on the state. If work is running, nothing happens. If idle, a matching
    /// material starts a recipe. If a recipe is loaded but stopped, a manual craft resumes. If a
    /// product is waiting, it is handed over.
    /// </summary>
    private void Interaction()
    {
        if (isActive)
        {
            return;
        }

        if (!holdingItem)
        {
            if (currentMaterial == null)
            {
                bool validMaterial = false;
                
                // The loop does not stop at the first match, so if several recipes accept the same
                // material the last one is kept. The sprite swap also follows that last match.
                for (int i = 0; i < materialsProducts.Length; i++)
                {
                    if (interactable.player.CurrentItem.GetComponent<Item>().id == materialsProducts[i].Material)
                    {
                        currentMaterial = materialsProducts[i];
                        validMaterial = true;
                        if (currentMaterial.MaterialSprite != null)
                        {
                            _spr.sprite = currentMaterial.MaterialSprite;
                        }
                    }
                }

                // A held item that no recipe accepts leaves the station and the player untouched.
                if (!validMaterial)
                {
                    return;
                }
            
                isActive = true;
            
                // A manual recipe consumes the material, freezes the player in a craft animation,
                // and keeps them as currentPlayer until SpawnItem releases them.
                if (currentMaterial.manual)
                {
                    interactable.player.PlayerBase.InputBlocked = true;
                    interactable.player.CurrentItem.GetComponent<Item>().DestroyItem();
                    interactable.player.CurrentItem = null;
                    interactable.player.CraftAnimation(true,0);
                    interactable.player.StopMovement();
                    interactable.player.PlayerBase.LowerNumberIndicator();
                    // Turns the player toward the station: a player whose x is greater than the
                    // station's x is flipped.
                    if (interactable.player.transform.localPosition.x > transform.position.x)
                    {
                        interactable.player.PlayerBase.SpriteRenderer.flipX = true;
                    }
                    else
                    {
                        interactable.player.PlayerBase.SpriteRenderer.flipX = false;
                    }
                    currentPlayer = interactable.player;
                    
                    // Removes the prompt at once; OnTriggerStay2D also withholds it while isActive
                    // is true.
                    currentPlayer.RemoveInteractivity(interactable, false);

                    // The bar's duration matches productionTime so the bar fills at the same rate
                    // the Update timer advances.
                    progressionBar.Duration = currentMaterial.productionTime;
                    progressionBar.ResetBar();
                    progressionBar.EnableBar();
                }
                else
                {
                    // An automatic recipe consumes the material but leaves the player free.
                    // Completion is then driven by Update alone.
                    interactable.player.CurrentItem.GetComponent<Item>().DestroyItem();
                    interactable.player.PlayerBase.LowerNumberIndicator();
                    interactable.player.CurrentItem = null;

                    progressionBar.Duration = currentMaterial.productionTime;
                    progressionBar.ResetBar();
                    progressionBar.EnableBar();
                    
                    if(_anim != null)
                    {
                        _anim.SetBool("IsWork", true);
                        _anim.SetBool("IsReady", false);
                    }
                    
                    AudioManager.Instance.PlayEvent("Altar_Cast", gameObject);
                    
                    ItemId id = currentMaterial.ProductPrefab.GetComponent<Item>().id;
                    
                    // Any product other than StunAmmo or SlowAmmo counts as a DamageBullet for
                    // quests. The quest credit is given when the craft starts, not when it
                    // finishes.
                    QuestResourceType resourceType = QuestResourceType.DamageBullet;
                    
                    if (id == ItemId.StunAmmo)
                    {
                        resourceType = QuestResourceType.StunBullet;
                    } 
                    else if (id == ItemId.SlowAmmo)
                    {
                        resourceType = QuestResourceType.SlowBullet;
                    }
                    
                    QuestManager.Instance.OnResourceCrafted(resourceType);
                }
            }
            else
            {
                // Resume branch: a recipe is loaded but idle, which only a power-off or disable
                // during a manual craft leaves behind. The bar is enabled without a reset, so it
                // continues from where StopBar left it.
                isActive = true;
                interactable.player.PlayerBase.InputBlocked = true;
                currentPlayer = interactable.player;
                currentPlayer.CraftAnimation(true, 0);
                progressionBar.EnableBar();
            }
        }
        else
        {
            // Pickup of a waiting product, using the same hand-over as SpawnItem, and then a full
            // reset to idle.
            currentPlayer = interactable.player;
            GameObject currentItem = Instantiate(currentMaterial.ProductPrefab, Vector3.zero,
                Quaternion.identity,
                currentPlayer.ItemHolder.transform);
        
            currentItem.transform.localPosition = Vector3.zero;
            currentItem.GetComponent<Interactable>().player = currentPlayer;
            currentItem.GetComponent<Interactable>().OnInteraction.Invoke();
        
            isActive = false;
            holdingItem = false;
            currentMaterial = null;
            currentPlayer = null;
            
            if(_anim != null)
            {
                _anim.SetBool("IsWork", false);
                _anim.SetBool("IsReady", false);
            }
        }
    }

    /// <summary>
    /// Runs every physics step while a player overlaps the station and keeps the prompt in line
    /// with the state. Blocking conditions are checked first, then the cases where the player can
    /// act; anything left over falls through to the removal at the end.
    /// </summary>
    public void OnTriggerStay2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerInteractions>())
        {
            PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
            
            // Power-off and active work both hide the normal prompt.
            if (IsPowerOff)
            {
                player.RemoveInteractivity(interactable, false);
                return;
            }
            
            if (isActive)
            {
                player.RemoveInteractivity(interactable, false);
                return;
            }

            // During cleaning both prompt variants are removed.
            if (interactable.IsDisabledCleaning)
            {
                player.RemoveInteractivity(interactable, true);
                player.RemoveInteractivity(interactable, false);
                return;
            }

            // When disabled, the true variant is shown and the normal one removed.
            if (!interactable.IsDisabled)
            {
                if (!holdingItem)
                {
                    if (currentMaterial == null)
                    {
                        // The prompt appears for a new material only if the carried item matches
                        // some recipe's Material.
                        if (player.CurrentItem != null)
                        {
                            for (int i = 0; i < materialsProducts.Length; i++)
                            {
                                if (materialsProducts[i].Material ==
                                    player.CurrentItem.GetComponent<Item>().id)
                                {
                                    player.CheckInteractivity(interactable, false);
                                    return;
                                }
                            }
                        }
                    }
                    else if (!isActive && player.CurrentItem == null)
                    {
                        // A stopped manual craft can be resumed only with empty hands.
                        player.CheckInteractivity(interactable, false);
                        return;
                    }
                }
                else if (player.CurrentItem == null)
                {
                    // A waiting product can be collected only by an empty-handed player.
                    player.CheckInteractivity(interactable, false);
                    return;
                }
            }
            else
            {
                player.CheckInteractivity(interactable,true);
                player.RemoveInteractivity(interactable, false);
                return;
            }
            
            // Reached when no enabling case matched, such as holding a non-matching item or
            // carrying something while a product waits.
            player.RemoveInteractivity(interactable, false);
        }
    }

    /// <summary>
    /// Removes whichever prompt variant fits the current disabled state.
    /// </summary>
    public void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerInteractions>())
        {
            PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
            if (!interactable.IsDisabled)
            {
                player.RemoveInteractivity(interactable, false);
            }
            else
            {
                player.RemoveInteractivity(interactable, true);
            }
        }
    }
}

/// <summary>
/// Serializable so recipes can be set in the inspector. Only the public fields are serialized;
/// Start fills the two properties at runtime.
/// </summary>
[System.Serializable]
public class MaterialProduct
{
    public ItemId Material;
    public ItemId Product;
    /// <summary>
    /// Selects a player-held craft that finishes through SpawnItem instead of an unattended run
    /// that finishes by storing the product.
    /// </summary>
    public bool manual;
    public Sprite MaterialSprite;

    /// <summary>
    /// Auto-properties are not serialized by Unity, so both of these are empty until Start assigns
    /// them.
    /// </summary>
    public float productionTime { get; set; }
    
    public GameObject ProductPrefab { get; set; }
}
