/*
 * Builds the watcher for a quest slot based on QuestType and copies the quest's targets into it.
 * For resource and completion quests it also registers an end-of-level validation delegate on
 * QuestManager. Slot 1 uses OnCompleteValidationQ1, and any other index uses
 * OnCompleteValidationQ2. Each delegate captures its watcher and calls QuestStatsFinder only when
 * invoked, so the stats are read at validation time, not at load. Bounty watchers get no delegate
 * here.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class QuestLoader
{
    /// <summary>
    /// One finder is shared by every delegate this loader creates. The finder holds no state and
    /// reads LevelStats.Instance on each call.
    /// </summary>
    private readonly QuestStatsFinder _stats = new QuestStatsFinder();

    /// <summary>
    /// The type argument must match the quest's runtime class. For example, a ResourceQuest passed
    /// with FlexibleBounty makes SetWatcherValues cast a BountyWatcher to ResourceWatcher, which
    /// throws InvalidCastException.
    /// </summary>
    public QuestWatcher AddWatcher(int questIndex, QuestType type, Quest quest)
    {
        var qm = QuestManager.Instance;

        switch (type)
        {
            case QuestType.Resource:
                var resourceWatcher = new ResourceWatcher(questIndex, quest);
                SetWatcherValues(quest, resourceWatcher);
                // Plain assignment replaces any delegate already in the slot. Only an index of
                // exactly 1 reaches Q1, and 0, 2 or any other value writes Q2.
                if (questIndex == 1)
                    qm.OnCompleteValidationQ1 = delegate
                        { qm.ValidateQuest(resourceWatcher, _stats.CraftedResources()); };
                else
                    qm.OnCompleteValidationQ2 = delegate
                        { qm.ValidateQuest(resourceWatcher, _stats.CraftedResources()); };
                return resourceWatcher;

            // The bounty cases only build and fill the watcher. No validation delegate is assigned
            // for them.
            case QuestType.FlexibleBounty:
                var flexibleBountyWatcher = new BountyWatcher(questIndex, QuestType.FlexibleBounty, BountyType.Flexible, quest);
                SetWatcherValues(quest, flexibleBountyWatcher);
                return flexibleBountyWatcher;

            case QuestType.SpecificBounty:
                var specificBountyWatcher = new BountyWatcher(questIndex, QuestType.SpecificBounty, BountyType.Specific, quest);
                SetWatcherValues(quest, specificBountyWatcher);
                return specificBountyWatcher;

            case QuestType.GenericBounty:
                var genericBountyWatcher = new BountyWatcher(questIndex, QuestType.GenericBounty, BountyType.Generic, quest);
                SetWatcherValues(quest, genericBountyWatcher);
                return genericBountyWatcher;

            case QuestType.CompletionCastleHealth:
                var completionCastleHealthWatcher = new CompletionWatcher(questIndex, QuestType.CompletionCastleHealth, quest);
                SetWatcherValues(quest, completionCastleHealthWatcher);
                if (questIndex == 1)
                    qm.OnCompleteValidationQ1 = delegate
                        { qm.ValidateQuest(completionCastleHealthWatcher, _stats.GetCastleHpPercentage()); };
                else
                    qm.OnCompleteValidationQ2 = delegate
                        { qm.ValidateQuest(completionCastleHealthWatcher, _stats.GetCastleHpPercentage()); };
                return completionCastleHealthWatcher;

            case QuestType.CompletionEnemyDamage:
                var completionEnemyDamageWatcher = new CompletionWatcher(questIndex, QuestType.CompletionEnemyDamage, quest);
                SetWatcherValues(quest, completionEnemyDamageWatcher);
                if (questIndex == 1)
                    qm.OnCompleteValidationQ1 = delegate
                        { qm.ValidateQuest(completionEnemyDamageWatcher, _stats.GetCompletionDamages()); };
                else
                    qm.OnCompleteValidationQ2 = delegate
                        { qm.ValidateQuest(completionEnemyDamageWatcher, _stats.GetCompletionDamages()); };
                return completionEnemyDamageWatcher;
            // An unhandled type returns null and leaves QuestManager's delegates untouched.
            default:
                return null;
        }
    }

    /// <summary>
    /// The three type checks are independent, but each shown quest class derives from only one of
    /// ResourceQuest, BountyQuest or CompletionQuest, so at most one branch runs.
    /// </summary>
    internal void SetWatcherValues(Quest quest, QuestWatcher watcher)
    {
        if (quest is ResourceQuest)
        {
            var resourceQuest = (ResourceQuest)quest;
            var resourceWatcher = (ResourceWatcher)watcher;
            resourceWatcher.SetQuestParameters(resourceQuest.QuestItems);
            // Logs only the resource type names. A null QuestItems makes the Select call throw
            // ArgumentNullException.
            Debug.Log("[Q.Loader]: Resources craft items: " + string.Join(", ", resourceQuest.QuestItems
                .Select(i => i.ResourceType.ToString())
                .ToArray()));
        }

        if (quest is BountyQuest)
        {
            var bountyWatcher = (BountyWatcher)watcher;
            var bountyQuest = (BountyQuest)quest;
            // Dispatches on the stored BountyType field, not the runtime class.
            // BountyType.Flexible on a SpecificBounty would throw at the cast, and an unmatched
            // value sets no parameters.
            switch (bountyQuest.BountyType)
            {
                case BountyType.Flexible:
                    var flexibleBounty = (FlexibleBounty)bountyQuest;
                    bountyWatcher.SetQuestParameters(flexibleBounty.Condition, flexibleBounty.EnemyTypes);
                    Debug.Log("[Q.Loader]: Bounty: " + flexibleBounty.Condition + " 1 of each: " + flexibleBounty.EnemyTypes);
                    break;
                case BountyType.Specific:
                    var specificBounty = (SpecificBounty)bountyQuest;
                    bountyWatcher.SetQuestParameters(specificBounty.Condition, specificBounty.QuestEnemies);
                    Debug.Log("[Q.Loader]: Bounty: " + specificBounty.Condition + " these enemies: " + string.Join(", ", specificBounty.QuestEnemies
                        .Select(e => e.EnemyType.ToString())
                        .ToArray()));
                    break;
                case BountyType.Generic:
                    var genericBounty = (GenericBounty)bountyQuest;
                    bountyWatcher.SetQuestParameters(genericBounty.Condition, genericBounty.TypesOfEnemies);
                    Debug.Log("[Q.Loader]: Bounty: " + genericBounty.Condition + " " + genericBounty.TypesOfEnemies + " different types of enemies.");
                    break;
            }
        }

        if (quest is CompletionQuest)
        {
            var completionWatcher = (CompletionWatcher)watcher;
            var completionQuest = (CompletionQuest)quest;
            // Dispatches on quest.Type. A completion quest whose Type is neither case gets no
            // parameters set.
            switch (quest.Type)
            {
                case QuestType.CompletionCastleHealth:
                    var castleHealthQuest = (CompletionCastleHealth)completionQuest;
                    completionWatcher.SetQuestParameters(castleHealthQuest.CastleHealthPercentage);
                    Debug.Log("[Q.Loader]: Completion target Castle HP: " + castleHealthQuest.CastleHealthPercentage);
                    break;
                case QuestType.CompletionEnemyDamage:
                    var enemyDamageQuest = (CompletionEnemyDamage)completionQuest;
                    completionWatcher.SetQuestParameters(enemyDamageQuest.EnemyTypes);
                    Debug.Log("[Q.Loader]: Completion don't take damage from enemies: " + enemyDamageQuest.EnemyTypes);
                    break;
            }
        }
    }
}
