/*
 * Lets a station be disabled and then cleaned by a player over CleanTime seconds. DisableStation
 * marks the Interactable as disabled, fires its OnDisabled listeners and starts listening for
 * interactions. Interaction begins cleaning and locks the player in place. Update grows the bar
 * and, when cleaning finishes, fires OnEnabled and releases the player.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class StationDisable : MonoBehaviour
{
    private Interactable interactable;

    public float CleanTime { get; set; }
    public bool IsBeingTargeted { get; set; }
    public bool IsDisabled { get; set; }
    public Material DisabledMaterial { get; set; }
    private bool isCleaning;
    private float cleanTimer;
    private PlayerInteractions currentPlayer;
    public GameObject DisableBarHolder;
    public Transform DisableBar;
    /// <summary>
    /// The bar's x scale captured in Awake counts as full progress.
    /// </summary>
    private float finalProgressionBarValue;

    private void Awake()
    {
        interactable = GetComponent<Interactable>();
        DisableBarHolder.SetActive(false);
        finalProgressionBarValue = DisableBar.localScale.x;
    }

    private void Start()
    {
        // Registers with the level manager's list of disableable stations. The OnEnabled hook
        // clears this component's own flag whenever the station is re-enabled.
        LevelManager.Instance.DisableableStations.Add(this);
        interactable.OnEnabled += Cleaned;
    }

    private void Update()
    {
        if (isCleaning)
        {
            cleanTimer += Time.deltaTime;
            // Progress is linear. For example, with a full scale of 2 and a CleanTime of 4, one
            // second of cleaning gives a width of 2 × 0.25 = 0.5.
            float barWidth = finalProgressionBarValue * (cleanTimer / CleanTime);
            Vector3 barScale = new Vector3(barWidth, DisableBar.localScale.y,
                DisableBar.localScale.z);
            DisableBar.localScale = barScale;
            if (cleanTimer >= CleanTime)
            {
                isCleaning = false;
                cleanTimer = 0;
                // The cleaning handler is removed before OnEnabled fires, so the station's own
                // re-enable logic takes over interactions again.
                interactable.OnInteraction -= Interaction;
                interactable.OnEnabled.Invoke();
                interactable.OnClean();
                DisableBarHolder.SetActive(false);
                currentPlayer.PlayerBase.InputBlocked = false;
                currentPlayer.RemoveInteractivity(interactable, false);
                currentPlayer.RemoveInteractivity(interactable, true);
                currentPlayer.CraftAnimation(false, 1);
                currentPlayer = null;

                AudioManager.Instance.PlayEvent("Cleaning_Cannon_End", gameObject);
                AudioManager.Instance.StopEvent("Cleaning_Cannon", gameObject);
            }
        }
    }

    public void DisableStation()
    {
        interactable.DisabledMaterial = DisabledMaterial;
        IsDisabled = true;
        interactable.OnDisabled.Invoke();
        // Added after OnDisabled, so the station's own Disable handler has already run when
        // cleaning becomes possible.
        interactable.OnInteraction += Interaction;
        interactable.IsDisabled = true;
        
        LevelStats.Instance.StationsDisabled++;
        QuestManager.Instance.OnEnemySpellOrDamagedCastle(EnemyDamageType.SpDisabler);
    }

    private void Cleaned()
    {
        IsDisabled = false;
        interactable._spr.material = interactable.InitialMaterial;
    }

    private void Interaction()
    {
        if (isCleaning)
            return;

        Vector3 barScale = new Vector3(0, DisableBar.localScale.y, DisableBar.localScale.z);
        DisableBar.localScale = barScale;
        DisableBarHolder.SetActive(true);
        interactable._spr.color = interactable.SprInitColor;
        // IsDisabled is cleared while IsDisabledCleaning is set, so stations see cleaning in
        // progress rather than a plain disabled state.
        interactable.IsDisabled = false;
        interactable.IsDisabledCleaning = true;
        
        isCleaning = true;
        currentPlayer = interactable.player;
        currentPlayer.PlayerBase.InputBlocked = true;
        currentPlayer.StopMovement();
        currentPlayer.CraftAnimation(true, 1);
        AudioManager.Instance.PlayEvent("Cleaning_Cannon", gameObject);
    }
}
