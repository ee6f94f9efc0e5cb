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
    /// Builds a flag set of every enemy source that affected the castle this level; no damage at
    /// all yields 0.
    /// </summary>
    public EnemyDamageType GetCompletionDamages()
    {
        var levelStats = LevelStats.Instance;
        // Example: melee hits 2 and stations disabled 1 gives Melee | SpDisabler.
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
    /// Always returns seven entries, one per tracked resource, including those with a count of
    /// zero.
    /// </summary>
    public List<ResourcesEntry> CraftedResources()
    {
        var levelStats = LevelStats.Instance;
        var craftedResources = new List<ResourcesEntry>();

        int rawFuel = levelStats.RawFuel;
        craftedResources.Add(new ResourcesEntry { NumberOfResources = rawFuel, ResourceType = QuestResourceType.RawFuel });

        int fuel = levelStats.Fuel;
        craftedResources.Add(new ResourcesEntry { NumberOfResources = fuel, ResourceType = QuestResourceType.Fuel });

        int rawAmmo = levelStats.RawAmmo;
        craftedResources.Add(new ResourcesEntry { NumberOfResources = rawAmmo, ResourceType = QuestResourceType.RawAmmo });

        int baseAmmo = levelStats.BaseAmmo;
        craftedResources.Add(new ResourcesEntry { NumberOfResources = baseAmmo, ResourceType = QuestResourceType.BaseAmmo });

        int damageAmmo = levelStats.DamageAmmo;
        craftedResources.Add(new ResourcesEntry { NumberOfResources = damageAmmo, ResourceType = QuestResourceType.DamageBullet });

        int slowAmmo = levelStats.SlowAmmo;
        craftedResources.Add(new ResourcesEntry { NumberOfResources = slowAmmo, ResourceType = QuestResourceType.SlowBullet });
        
        int stunAmmo = levelStats.StunAmmo;
        craftedResources.Add(new ResourcesEntry { NumberOfResources = stunAmmo, ResourceType = QuestResourceType.StunBullet });

        return craftedResources;
    }
}
