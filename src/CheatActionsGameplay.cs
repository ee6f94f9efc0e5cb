/*
 * Debug actions for a running level: force a win or loss through GameManager, switch on
 * invincibility, and call the matching cannon cheat on every Cannon in the scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CheatActionsGameplay : MonoBehaviour
{
    public void Cheat_Victory()
    {
        GameManager.Instance.OnLevelComplete();
    }

    public void Cheat_Defeat()
    {
        GameManager.Instance.OnGameOver();
    }

    public void Cheat_Invincibility()
    {
        LevelManager.Instance.IsInvincible = true;
    }


    // CANNON 

    private List<Cannon> GetAllCannons()
    {
        // Returns null rather than an empty list when the scene holds no Cannon, so each caller
        // checks for null before looping, as the three cannon cheats do.
        var cannons = FindObjectsOfType<Cannon>().ToList();
        
        if (!cannons.Any())
        {
            return null;
        }

        return cannons;
    }

    public void Cheat_LoadCannonDmg()
    {
        var cannons = GetAllCannons();

        if (cannons is null) return;

        foreach (var c in cannons)
        {
            c.CheatLoadCannonDmg();
        }
    }

    public void Cheat_LoadCannonStun()
    {
        var cannons = GetAllCannons();

        if (cannons is null) return;

        foreach (var c in cannons)
        {
            c.CheatLoadCannonStun();
        }
    }

    public void Cheat_LoadCannonSlow()
    {
        var cannons = GetAllCannons();

        if (cannons is null) return;

        foreach (var c in cannons)
        {
            c.CheatLoadCannonSlow();
        }
    }
}
