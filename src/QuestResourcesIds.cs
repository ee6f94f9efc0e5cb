using UnityEngine;

/// <summary>
/// Values are powers of two like FlexBountyEnemies, but this enum has no Flags attribute and Any is
/// zero, so a value is meant to name one enemy kind or any.
/// </summary>
public enum SpecificBountyEnemies
{
    Any = 0,
    Melee = 1,
    Ranged = 2,
    AdvMelee = 4,
    AdvRanged = 8,
    SpBuffer = 16,
    SpTransmuter = 32,
    SpDisabler = 64,
}

/// <summary>
/// Flags: combine kinds with bitwise or, for example Melee | Ranged = 3; All is 127, the sum of all
/// seven bits.
/// </summary>
[System.FlagsAttribute]
public enum FlexBountyEnemies
{
    None = 0,
    Melee = 1,
    Ranged = 2,
    AdvMelee = 4,
    AdvRanged = 8,
    SpBuffer = 16,
    SpTransmuter = 32,
    SpDisabler = 64,
    All = 127
}

/// <summary>
/// Values from GenericBounty on are powers of two, but FlexibleBounty is 1 and SpecificBounty is 2,
/// so they also fit bit tests; Undefined is zero and matches no bit.
/// </summary>
public enum QuestType
{
    Undefined,
    FlexibleBounty,
    SpecificBounty,
    GenericBounty = 4,
    Resource = 8,
    CompletionCastleHealth = 16,
    CompletionEnemyDamage = 32,
    LevelComplete = 64
}

public enum QuestState
{
    Incomplete,
    InProgress = Incomplete,
    Complete,
    Failed
}

public enum QuestResourceType
{
    RawFuel,
    Fuel,
    RawAmmo,
    BaseAmmo,
    DamageBullet,
    SlowBullet,
    StunBullet,
}

/// <summary>
/// Same names and bits as FlexBountyEnemies: one bit for each enemy kind that hurt the castle or
/// cast a spell.
/// </summary>
[System.FlagsAttribute]
public enum EnemyDamageType
{
    Melee = 1,
    Ranged = 2,
    AdvMelee = 4,
    AdvRanged = 8,
    SpBuffer = 16,
    SpTransmuter = 32,
    SpDisabler = 64
}

/// <summary>
/// How a bullet hit counts for a bounty quest.
/// </summary>
[System.FlagsAttribute]
public enum BountyCondition
{
    Kill = 1,
    Stun = 2,
    Slow = 4
}

public enum BountyType
{
    Flexible,
    Specific,
    Generic
}
