/*
 * Finds every CannonBase in the loaded scenes, logs an error and stops if there are none, then
 * checks the cannon count against an array of CannonData entries before looping over each cannon
 * and entry pair.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CannonManager : MonoBehaviour
{
    public static CannonManager Instance { get; set; }

    private void Awake()
    {
        // Each Awake overwrites Instance, so the most recently awakened manager wins.
        Instance = this;
    }

    public void ReadCannonData()
    {
        List<CannonBase> cannons = GetCannons();
        if (!cannons.Any())
        {
            Debug.LogError($"[CANNON MANAGER] => Error: No cannons were found.");
            return;
        }

        CannonData[] jsonCannons = new CannonData[0];
        if (cannons.Count != jsonCannons.Length)
        {
            Debug.LogError($"[CANNON MANAGER] => Error: Number of cannons in the data file differs from the number of cannons in the level.");
            return;
        }
        
        for (int i = 0; i < cannons.Count; i++)
        {
            CannonBase cannon = cannons[i];

            for (int j = 0; j < jsonCannons.Length; j++)
            {
                CannonData jsonCannon = jsonCannons[j];

            }
        }
    }

    private void ReadJsonData()
    {

    }

    private List<CannonBase> GetCannons()
    {
        // FindObjectsOfType skips inactive objects, so disabled cannons are not counted.
        var cannons = FindObjectsOfType<CannonBase>().ToList<CannonBase>();

        return cannons;
    }
}
