/*
 * Converts the game's EnemyType into the matching enemy enums used by specific and flex bounty
 * quests. Both methods map the same seven enemy kinds in the same way, and any other EnemyType
 * falls back to Melee.
 */
using UnityEngine;

public static class EnumHelper
{
    /// <summary>
    /// An EnemyType with no case here maps to Melee, so a bounty would count that enemy as a basic
    /// melee kill.
    /// </summary>
    public static SpecificBountyEnemies GetSpecificEnemyType(EnemyType type)
    {
        switch (type)
        {
            case EnemyType.BasicMelee:
                return SpecificBountyEnemies.Melee;
            case EnemyType.BasicRanged:
                return SpecificBountyEnemies.Ranged;
            case EnemyType.AdvancedMelee:
                return SpecificBountyEnemies.AdvMelee;
            case EnemyType.AdvancedRanged:
                return SpecificBountyEnemies.AdvRanged;
            case EnemyType.SpecialistTransmuter:
                return SpecificBountyEnemies.SpTransmuter;
            case EnemyType.SpecialistDisabler:
                return SpecificBountyEnemies.SpDisabler;
            case EnemyType.SpecialistBuffer:
                return SpecificBountyEnemies.SpBuffer;
            default:
                return SpecificBountyEnemies.Melee;
        }
    }

    /// <summary>
    /// Matches GetSpecificEnemyType case for case. Both switches need the same change when enemy
    /// types change.
    /// </summary>
    public static FlexBountyEnemies GetFlexEnemyType(EnemyType type)
    {
        switch (type)
        {
            case EnemyType.BasicMelee:
                return FlexBountyEnemies.Melee;
            case EnemyType.BasicRanged:
                return FlexBountyEnemies.Ranged;
            case EnemyType.AdvancedMelee:
                return FlexBountyEnemies.AdvMelee;
            case EnemyType.AdvancedRanged:
                return FlexBountyEnemies.AdvRanged;
            case EnemyType.SpecialistTransmuter:
                return FlexBountyEnemies.SpTransmuter;
            case EnemyType.SpecialistDisabler:
                return FlexBountyEnemies.SpDisabler;
            case EnemyType.SpecialistBuffer:
                return FlexBountyEnemies.SpBuffer;
            default:
                return FlexBountyEnemies.Melee;
        }
    }
}
