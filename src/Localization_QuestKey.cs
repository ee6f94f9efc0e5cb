/*
 * Quest identifiers in resource, completion and bounty groups plus LevelComplete; Undefined is
 * value 0, so a default-initialized field holds it.
 */
using UnityEngine;

public enum Localization_QuestKey
{
    Undefined,
    Resource_NoStun,
    Resource_NoDalila,
    Resource_SansaoOnly,
    Resource_SansaoLimited,
    Completion_Perfect,
    Completion_NoAdMelee,
    Completion_NoAdRanged,
    Completion_NoBasicMelee,
    Completion_NoBasicRanged,
    Completion_CleanCastle,
    Completion_NoTransmuting,
    Completion_NoMeleeDmg,
    Completion_NoRangedDmg,
    Completion_NoSpellHere,
    Bounty_KillScore,
    Bounty_GatheringTiming,
    Bounty_DivideAndConquer,
    /// <summary>
    /// LevelComplete is last, at value 18.
    /// </summary>
    LevelComplete,
}
