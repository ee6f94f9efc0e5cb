/*
 * Checks bounty quest goals against enemy results supplied at check time, holding one of three
 * criteria: a flag set of enemy types, a per-type list of required counts, or a number of distinct
 * enemies. Each SetQuestParameters overload stores the shared BountyCondition plus one criterion
 * and leaves the others untouched, so the Verify overload used must match the setter that was
 * called.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BountyWatcher : QuestWatcher
{
	public BountyWatcher(int questIndex, QuestType questType, BountyType bountyType, Quest quest)
	{
		QuestIndex = questIndex;
		QuestType = questType;
		BountyType = bountyType;
		QuestBeingWatched = quest;
	}

	public BountyType BountyType { get; private set; }
	public BountyCondition QuestCondition { get; private set; }
	public FlexBountyEnemies EnemyTypes { get; private set; }
    public List<QuestEnemies> Enemies { get; private set; }
    public int DifferentEnemies { get; private set; }
    
	public void SetQuestParameters(BountyCondition condition, FlexBountyEnemies enemyTypes)
	{
		QuestCondition = condition;
		EnemyTypes = enemyTypes;
	}

    public void SetQuestParameters(BountyCondition condition, List<QuestEnemies> amountOfEnemies)
    {
        QuestCondition = condition;
        Enemies = amountOfEnemies;
    }

    public void SetQuestParameters(BountyCondition condition, int differentEnemies)
    {
        QuestCondition = condition;
        DifferentEnemies = differentEnemies;
    }

    /// <summary>
    /// Passes only if every required type appears among the hits with at least its count, and any
    /// matching hit below its count fails at once. Example: required A:3, B:2 with hits A:4, B:2
    /// gives meetAmount 2 and true, while hits A:4, B:1 return false at B.
    /// </summary>
    public override bool Verify(List<QuestEnemies> enemiesHit)
    {
        if (!enemiesHit.Any()) return false;
        // Fewer hit entries than required entries means some required type cannot be present.
        if (enemiesHit.Count < Enemies.Count) return false;
        
	    // A single Any requirement compares the summed hits of all types, so hits of 2 and 3 meet
	    // a requirement of 5.
	    if (Enemies.Count == 1 && Enemies[0].EnemyType == SpecificBountyEnemies.Any)
        {
            Debug.Log("[Bounty]: Any type: Total enemies killed: " + enemiesHit.Sum(e => e.NumberOfEnemies));
            return enemiesHit.Sum(e => e.NumberOfEnemies) >= Enemies[0].NumberOfEnemies;
        }
        
        
        var meetAmount = 0;
        for (int i = 0; i < Enemies.Count; i++)
        {
            var required = Enemies[i];
	        
            for (int j = 0; j < enemiesHit.Count; j++)
            {
                var hit = enemiesHit[j];
	            
                if (hit.EnemyType != required.EnemyType) continue;
                Debug.Log($"[Bounty]: Hit enemies type: {hit.EnemyType}, amount: {hit.NumberOfEnemies}");
                Debug.Log($"[Bounty]: Quest enemies type: {required.EnemyType}, amount: {required.NumberOfEnemies}");
                if (hit.NumberOfEnemies >= required.NumberOfEnemies)
                {
                    Debug.Log($"[Bounty]: {required.EnemyType} meets the necessary amount !");
                    meetAmount++;
                }
                else
                {
                    Debug.Log($"[Bounty]: {required.EnemyType} DOESN'T meet the necessary amount ! Quest failed.");
                    return false;
                }
            }
        }
        
        return meetAmount == Enemies.Count;
    }

    public override bool VerifyGenericBounty(int differentEnemiesHit)
    {
	    Debug.LogWarning($"[Bounty]: VERIFY => Number of different enemies which were {QuestCondition}: {differentEnemiesHit}");
	    Debug.LogWarning($"[Bounty]: VERIFY => Enemies required: {DifferentEnemies}");
		return differentEnemiesHit >= DifferentEnemies;
    }

    public override bool Verify(FlexBountyEnemies shotTypes)
    {
	    Debug.LogWarning($"[Bounty]: VERIFY => Enemies which were {QuestCondition}: {shotTypes}");
	    Debug.LogWarning($"[Bounty]: VERIFY => Enemies required: {EnemyTypes}");
		// HasFlag is true only when every required bit is present in shotTypes, and extra shot
		// types do not matter.
		return shotTypes.HasFlag(EnemyTypes);
    }
}
