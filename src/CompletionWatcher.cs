/// <summary>
/// Holds completion criteria for a quest: a minimum castle HP percentage and a set of forbidden
/// enemy damage types. The HP check passes at or above the threshold, and the damage check passes
/// only when no given flag overlaps the forbidden ones.
/// </summary>
public class CompletionWatcher : QuestWatcher
{
	public CompletionWatcher(int questIndex, QuestType questType, Quest quest)
	{
		QuestIndex = questIndex;
		QuestType = questType;
		QuestBeingWatched = quest;
	}
	
	public int QuestHpPercentage { get; private set; }
    public EnemyDamageType QuestDamageTypes { get; private set; }
    
	public void SetQuestParameters(int castleHp)
	{
		QuestHpPercentage = castleHp;
	}

    public void SetQuestParameters(EnemyDamageType damageTypes)
    {
        QuestDamageTypes = damageTypes;
    }

    public override bool Verify(int castleHpPercentage)
    {
        return castleHpPercentage >= QuestHpPercentage;
    }

    public override bool Verify(EnemyDamageType enemyTypes)
    {
        if ((QuestDamageTypes & enemyTypes) != 0) return false;
        
        return true;
    }
}
