/*
 * Keeps a set of stations powered for a timed window that players extend by feeding the generator
 * Power items. Start picks the window length from the castle settings by player count and begins
 * active with a full progression bar. Update counts the timer down, and at zero calls OnPowerOff
 * on each affected station and records the shutdown in LevelStats. An interaction destroys the
 * carried item, then either refills the timer or reactivates the generator. Both paths call
 * OnPowerOn on every station and reset the bar.
 */
using System;
using UnityEngine;

/// <summary>
/// Script ins charge of making the Power Generator object useful within the map, turns the other interactables ON if there's an item thrown on it, 
/// and the other way around if neither one is left. Also, it logically is in charge of feeding power to anything in need of it.
/// </summary>
[RequireComponent(typeof(Interactable))]
public class PowerGenerator : MonoBehaviour
{
    public bool IsActive { get; set; }
    private CastleSettings settings;
    private ProgressionBar progressionBar;

    private float powerTime; //The time it stays activated
    private float powerTimer; //The remaining power time

    public Interactable[] affectedStations; //All the affected stations

    private Interactable interactable;

    private void Awake()
    {
        settings = Resources.Load<CastleSettings>("Settings/Castle Settings");
        interactable = GetComponent<Interactable>();
        progressionBar = GetComponent<ProgressionBar>();
        interactable.OnInteraction = Interaction;
    }

    private void Start()
    {
        // A count of 0 falls back to WaveManager.Temp_NumberOfPlayers. Any other count leaves
        // powerTime at 0, so the first Update drives powerTimer below zero and deactivates the
        // generator at once.
        switch (GameManager.Instance.PlayersInfo.Count)
        {
            case 1:
                powerTime = settings.PowerGenerator.Players1;
                break;
            case 2:
                powerTime = settings.PowerGenerator.Players2;
                break;
            case 3:
                powerTime = settings.PowerGenerator.Players3;
                break;
            case 4:
                powerTime = settings.PowerGenerator.Players4;
                break;

            case 0:
                if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
                    powerTime = settings.PowerGenerator.Players1;

                if (WaveManager.Instance.Temp_NumberOfPlayers == 2)
                    powerTime = settings.PowerGenerator.Players2;

                if (WaveManager.Instance.Temp_NumberOfPlayers == 3)
                    powerTime = settings.PowerGenerator.Players3;

                if (WaveManager.Instance.Temp_NumberOfPlayers == 4)
                    powerTime = settings.PowerGenerator.Players4;
                break;
        }

        powerTimer = powerTime;
        IsActive = true;

        progressionBar.Duration = powerTime;
        progressionBar.IsActive = true;
        progressionBar.ResetBar();
    }
    private void Interaction()
    {
        // The held item is destroyed and the player's slot is cleared before power is restored.
        interactable.player.CurrentItem.GetComponent<Item>().DestroyItem();
        interactable.player.CurrentItem = null;
        if (IsActive)
            ReplenishPower();
        else
            Activate();
    }
    private void Update()
    {
        if (IsActive)
        {
            powerTimer -= Time.deltaTime;
            if(powerTimer <= 0)
            {
                Deactivate();
                // Clearing IsActive stops the countdown and sends the next interaction to Activate
                // instead of ReplenishPower.
                IsActive = false;
            }
        }
    }

    private void Deactivate()
    {
        for (int i = 0; i < affectedStations.Length; i++)
        {
            affectedStations[i].OnPowerOff();
        }    
        
        LevelStats.Instance.AddPowerGeneratorStats(false);
        progressionBar.IsActive = false;
    }

    private void ReplenishPower()
    {
        powerTimer = powerTime;
        
        // A refill is recorded in LevelStats with true, the same way as a reactivation.
        LevelStats.Instance.AddPowerGeneratorStats(true);
        
        for (int i = 0; i < affectedStations.Length; i++)
        {
            affectedStations[i].OnPowerOn();
        }
        
        progressionBar.ResetBar();
        progressionBar.IsActive = true;
    }

    private void Activate()
    {
        for (int i = 0; i < affectedStations.Length; i++)
        {
            affectedStations[i].OnPowerOn();
        }

        IsActive = true;
        powerTimer = powerTime;
        LevelStats.Instance.AddPowerGeneratorStats(true);
        progressionBar.ResetBar();
        progressionBar.IsActive = true;
    }

    private void OnTriggerStay2D(Collider2D hit)
    {
        var player = hit.GetComponent<PlayerInteractions>();
        if (player)
        {
            if (player.CurrentItem != null)
            {
                // Only a Power item makes the generator interactive. A player holding any other
                // item is neither offered nor refused interactivity here, so whatever state they
                // had before stays in place.
                if (player.CurrentItem.GetComponent<Item>().id == ItemId.Power)
                {
                    player.CheckInteractivity(interactable, false);
                    return;
                }
            }
            else
            {
                player.RemoveInteractivity(interactable, false);
                return;
            }           
        }
    }

    private void OnTriggerExit2D(Collider2D hit)
    {
        // Leaving the trigger always removes interactivity, whatever the player holds.
        var player = hit.GetComponent<PlayerInteractions>();
        if (player)
            player.RemoveInteractivity(interactable, false);
    }
}
