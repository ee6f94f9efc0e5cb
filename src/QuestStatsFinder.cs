/*
 * Reads the current level's statistics from LevelStats.Instance and reshapes them into the values
 * that quest validation compares with targets. These are the castle HP percentage, a combined
 * EnemyDamageType and a list of crafted resource counts. Every call reads fresh values, so results
 * reflect the moment of validation.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestStatsFinder
{
    public int GetCastleHpPercentage()
    {
        var levelStats = LevelStats.Instance;
        return levelStats.GetCastleHealthPercentage();
    }

    /// <summary>
    /// Starts with no flags and ORs in one flag for each counter above zero. For example,
    /// CastleBasicMelee 3, EnemiesTransmuted 1 and everything else 0 gives Melee | SpTransmuter.
    /// The last two flags come from transmutation and disabled-station counts rather than castle
    /// damage counters.
    /// </summary>
    public EnemyDamageType GetCompletionDamages()
    {
        var levelStats = LevelStats.Instance;
        EnemyDamageType status = 0;
        if (levelStats.CastleBasicMelee > 0)
        {
            status |= EnemyDamageType.Melee;
        }
        if (levelStats.CastleBasicRanged > 0)
        {
            status |= EnemyDamageType.Ranged;
        }
        if (levelStats.CastleAdvancedMelee > 0)
        {
            status |= EnemyDamageType.AdvMelee;
        }
        if (levelStats.CastleAdvancedRanged > 0)
        {
            status |= EnemyDamageType.AdvRanged;
        }
        if (levelStats.EnemiesTransmuted > 0)
        {
            status |= EnemyDamageType.SpTransmuter;
        }
        if (levelStats.StationsDisabled > 0)
        {
            status |= EnemyDamageType.SpDisabler;
        }

        return status;
    }

    /// <summary>
    /// Always returns seven entries in this fixed order, zero counts included. The ammo counters
    /// map to the bullet resource types, for example DamageAmmo to DamageBullet.
    /// </summary>
    public List<ResourcesEntry> CraftedResources()
    {
        var levelStats = LevelStats.Instance;
        var craftedResources = new List<ResourcesEntry>();

        craftedResources.Add(new ResourcesEntry { NumberOfResources = levelStats.RawFuel, ResourceType = QuestResourceType.RawFuel });

        craftedResources.Add(new ResourcesEntry { NumberOfResources = levelStats.Fuel, ResourceType = QuestResourceType.Fuel });

        craftedResources.Add(new ResourcesEntry { NumberOfResources = levelStats.RawAmmo, ResourceType = QuestResourceType.RawAmmo });

        craftedResources.Add(new ResourcesEntry { NumberOfResources = levelStats.BaseAmmo, ResourceType = QuestResourceType.BaseAmmo });

        craftedResources.Add(new ResourcesEntry { NumberOfResources = levelStats.DamageAmmo, ResourceType = QuestResourceType.DamageBullet });

        craftedResources.Add(new ResourcesEntry { NumberOfResources = levelStats.SlowAmmo, ResourceType = QuestResourceType.SlowBullet });
        
        craftedResources.Add(new ResourcesEntry { NumberOfResources = levelStats.StunAmmo, ResourceType = QuestResourceType.StunBullet });

        return craftedResources;
    }
}
