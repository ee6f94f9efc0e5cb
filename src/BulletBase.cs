/*
 * Spins a fired projectile, gives it a starting velocity, and when it overlaps a TargetArea hides
 * the sprite, stores that area and raises OnBulletHit, which BulletDamage, BulletSlow or
 * BulletStun assigns in its own Awake. The effect component then calls ValidateBountyQuest with
 * the enemies in the struck area. Depending on the watched quest's type, those enemies are reduced
 * to per-type counts, a combined flag value, or a count of distinct types, and the result goes to
 * QuestManager. Each enemy first becomes a BountyCondition built from the kill flag and its
 * stunned and slowed state. Only enemies whose condition contains every bit of the quest condition
 * are counted.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class BulletBase : MonoBehaviour
{
    /// <summary>
    /// Holds a single handler that is assigned, not subscribed. It must be set before the bullet
    /// reaches a TargetArea, because OnTriggerStay2D invokes it without a null check.
    /// </summary>
    public UnityAction OnBulletHit;
    public ItemId BulletId;
    public Rigidbody2D _rb2D { get; set; }
    public SpriteRenderer _spr { get; set; }
    public TargetArea TargetArea { get; set; }

    private void Awake()
    {
        _rb2D = GetComponent<Rigidbody2D>();
        _spr = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // Vector3.back is (0,0,-1), so the sprite turns about the z axis at 1000 degrees per
        // second, about 16.7 degrees per frame at 60 fps.
        transform.Rotate(Vector3.back * Time.deltaTime * 1000);
    }

    public void FireBullet(Vector2 velocity)
    {
        OnBulletFired(velocity);
    }
    private void OnBulletFired(Vector2 velocity)
    {
        // Overwrites any current velocity instead of adding a force, so the given vector is the
        // exact launch speed and direction.
        _rb2D.GetComponent<Rigidbody2D>().velocity = velocity; //Fire bullet
    }

    /// <summary>
    /// Stay callbacks repeat on every physics step while the colliders overlap. Each effect handler
    /// sets _rb2D.simulated to false, and that is what stops further callbacks and keeps the hit
    /// from firing again.
    /// </summary>
    private void OnTriggerStay2D(Collider2D hit)
    {
        if (hit.GetComponent<TargetArea>())
        {
            _spr.enabled = false;
            TargetArea = hit.GetComponent<TargetArea>();
            OnBulletHit();
        }
    }

    /// <summary>
    /// Returns early for a null watcher, a non-bounty quest, or a quest that is already complete.
    /// bulletCondition only decides whether the Kill bit is included. Stun and Slow bits always
    /// come from each enemy's current state.
    /// </summary>
    public void ValidateBountyQuest(QuestWatcher watcher, int questIndex, BountyCondition bulletCondition, List<EnemyBase> enemiesHit)
    {
        if (watcher == null)
        {
            return;
        }

        if (watcher.QuestBeingWatched.Type != QuestType.FlexibleBounty
            && watcher.QuestBeingWatched.Type != QuestType.SpecificBounty
            && watcher.QuestBeingWatched.Type != QuestType.GenericBounty)
        {
            return;
        }

        // Both casts assume every bounty quest type is stored as a BountyQuest watched by a
        // BountyWatcher. Any other pairing throws InvalidCastException here.
        BountyQuest bountyQuest = (BountyQuest)watcher.QuestBeingWatched;
        BountyWatcher bountyWatcher = (BountyWatcher)watcher;

        if (bountyWatcher.QuestType == QuestType.FlexibleBounty)
        {
            if (bountyWatcher.QuestBeingWatched.IsComplete)
            {
                return;
            }

            bool wasKilled = bulletCondition == BountyCondition.Kill ? true : false;

            // Flexible bounties receive one flag value that combines every qualifying enemy type.
            FlexBountyEnemies flexedEnemies = GetHitEnemyTypes(enemiesHit, bountyQuest.Condition, wasKilled);

            QuestManager.Instance.ValidateQuest(bountyWatcher, questIndex, flexedEnemies);
        }
        else if (bountyWatcher.QuestType == QuestType.SpecificBounty)
        {
            if (bountyWatcher.QuestBeingWatched.IsComplete)
            {
                return;
            }

            bool wasKilled = bulletCondition == BountyCondition.Kill ? true : false;

            // Specific bounties receive a list of types, each paired with how many qualifying
            // enemies of that type were hit.
            List<QuestEnemies> questEnemies = GetHitEnemies(enemiesHit, bountyQuest.Condition, wasKilled);

            QuestManager.Instance.ValidateQuest(bountyWatcher, questIndex, questEnemies);
        }
        else if (bountyWatcher.QuestType == QuestType.GenericBounty)
        {
            if (bountyWatcher.QuestBeingWatched.IsComplete)
            {
                return;
            }

            bool wasKilled = bulletCondition == BountyCondition.Kill ? true : false;

            // Generic bounties only need the number of distinct qualifying types, not which types
            // they were.
            int differentTypeOfEnemiesCount = GetCountOfDifferentEnemyTypes(enemiesHit, bountyQuest.Condition, wasKilled);

            QuestManager.Instance.ValidateGenericBountyQuest(bountyWatcher, questIndex, differentTypeOfEnemiesCount);
        }
    }

    /// <summary>
    /// Builds one QuestEnemies entry per SpecificBountyEnemies type among the qualifying enemies.
    /// For example, two qualifying enemies of type A and one of type B give [{A,2},{B,1}].
    /// </summary>
    private List<QuestEnemies> GetHitEnemies(List<EnemyBase> enemies, BountyCondition questCondition, bool wasKilled)
    {
        List<QuestEnemies> list = new List<QuestEnemies>();

        foreach (EnemyBase enemy in enemies)
        {
            BountyCondition enemyCondition = EnemyCondition(enemy, wasKilled);

            Debug.LogWarning("Hit a " + enemy.type + ", condition is: " + enemyCondition);

            // HasFlag is true only when every bit of questCondition is set in the enemy's
            // condition. An enemy with Kill|Stun satisfies a Kill quest, but one with only Stun
            // fails a Kill|Stun quest. A zero questCondition passes every enemy.
            if (!enemyCondition.HasFlag(questCondition))
            {
                continue;
            }

            SpecificBountyEnemies type = EnumHelper.GetSpecificEnemyType(enemy.type);

            if (!list.Any(qe => qe.EnemyType == type))
            {
                list.Add(new QuestEnemies { EnemyType = type, NumberOfEnemies = 1 });
            }
            else
            {
                list.FirstOrDefault(qe => qe.EnemyType == type).NumberOfEnemies += 1;
            }
        }

        Debug.LogWarning("Enemies which attended the quest condition:");
        foreach (QuestEnemies enemy in list)
        {
            Debug.LogWarning("Enemy: " + enemy.EnemyType);
            Debug.LogWarning("Amount: " + enemy.NumberOfEnemies);
        }

        return list;
    }

    /// <summary>
    /// Collects each qualifying flex type once and then sums the values. For example, types 1 and 4
    /// give 5. The sum equals a bitwise OR only when each FlexBountyEnemies value is a distinct
    /// single bit, and the duplicate check keeps any type from being added twice.
    /// </summary>
    public FlexBountyEnemies GetHitEnemyTypes(List<EnemyBase> enemies, BountyCondition questCondition, bool wasKilled)
    {
        FlexBountyEnemies flexedEnemies = FlexBountyEnemies.None;

        List<int> list = new List<int>();

        foreach (EnemyBase enemy in enemies)
        {
            BountyCondition enemyCondition = EnemyCondition(enemy, wasKilled);

            Debug.LogWarning("Hit a " + enemy.type + ", condition is: " + enemyCondition);

            if (!enemyCondition.HasFlag(questCondition))
            {
                continue;
            }

            int typeIndex = (int)EnumHelper.GetFlexEnemyType(enemy.type);

            if (!list.Any(qe => qe == typeIndex))
            {
                Debug.LogWarning(enemy.type + "condition fulfills the quest condition: " + questCondition + ", add to final enum.");
                list.Add(typeIndex);
            }
        }

        flexedEnemies = (FlexBountyEnemies)list.Sum(e => e);

        return flexedEnemies;
    }

    /// <summary>
    /// Applies the same filter and de-duplication as GetHitEnemyTypes but returns the count. For
    /// example, three qualifying enemies of two flex types give 2.
    /// </summary>
    public int GetCountOfDifferentEnemyTypes(List<EnemyBase> enemies, BountyCondition questCondition, bool wasKilled)
    {
        List<int> list = new List<int>();

        foreach (EnemyBase enemy in enemies)
        {
            BountyCondition enemyCondition = EnemyCondition(enemy, wasKilled);

            Debug.LogWarning("Hit a " + enemy.type + ", condition is: " + enemyCondition);

            if (!enemyCondition.HasFlag(questCondition))
            {
                continue;
            }

            int typeIndex = (int)EnumHelper.GetFlexEnemyType(enemy.type);

            if (!list.Any(qe => qe == typeIndex))
            {
                Debug.LogWarning(enemy.type + "condition fulfills the quest condition: " + questCondition + ", add to final enum.");
                list.Add(typeIndex);
            }
        }

        return list.Count;
    }

    /// <summary>
    /// Starts from Kill or no bits, depending on wasKilled. The three branches together add Stun
    /// when the enemy is stunned and Slow when it is slowed. For example, a killed enemy that is
    /// both stunned and slowed yields Kill|Stun|Slow.
    /// </summary>
    public BountyCondition EnemyCondition(EnemyBase enemy, bool wasKilled)
    {
        BountyCondition condition = wasKilled ? BountyCondition.Kill : (BountyCondition)0;

        if (enemy.IsStunned && !enemy.IsSlowed)
        {
            return condition | BountyCondition.Stun;
        }
        else if (!enemy.IsStunned && enemy.IsSlowed)
        {
            return condition | BountyCondition.Slow;
        }
        else if (enemy.IsStunned && enemy.IsSlowed)
        {
            return condition | BountyCondition.Stun | BountyCondition.Slow;
        }

        return condition;
    }
}
