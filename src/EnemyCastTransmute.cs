/*
 * Lets a transmuter enemy pick another living enemy and fill a cast bar over CastTime, then call
 * Transmute for TransmuteTime if the target is a basic melee or ranged enemy. Start reads cast
 * time, range, cooldown and transmute time from settings by player count, and Awake connects cast
 * speed buffs to timerMultiplier. The owner calls GetEnemyTarget to choose or resume a target,
 * then Cast each frame; Cast sends the owner back to Idle once no target is held. The
 * isBeingTargeted flag on the target stops two transmuters from picking the same enemy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

#region EnemyCastTransmute
public class EnemyCastTransmute : MonoBehaviour
{
    private SpecialistTrasmuterEnemySettings settings;
    public EnemySpecialistTransmuter EnemyBase { get; set; }

    public Transform ProgressBarHolder;
    Vector3 initialProgressBarHolderScale;

    public Transform ProgressBar;
    public GameObject EnemyTargetIndicatorPrefab;

    public float CastRange { get; set; }
    public float CastTime { get; set; }
    public float CastCooldown { get; set; }
    public float TransmuteTime { get; set; }

    public EnemyBase targetEnemy { get; set; }
    public GameObject enemyTargetIndicator { get; set; }

    /// <summary>
    /// Public, and changed by the buff handlers; castingTimer advances by deltaTime times this
    /// value.
    /// </summary>
    public float timerMultiplier { get; set; }
    private float castingTimer;
    /// <summary>
    /// Base of 1, set in Awake; buffs and debuffs are percentages of it.
    /// </summary>
    private float initialTimerMultiplier;
    public float CooldownTimer { get; set; }

    private float finalBarScaleX;

    void Awake()
    {
        EnemyBase = GetComponent<EnemySpecialistTransmuter>();
        EnemyBase.OnCastSpeedBuff.Add(new UnityAction<float>(BuffCastSpeed));
        EnemyBase.OnCastSpeedDebuff.Add(new UnityAction<float>(DebuffCastSpeed));

        // Instantiated without a parent, so RemoveTargetEnemy has to destroy it explicitly.
        enemyTargetIndicator = Instantiate(EnemyTargetIndicatorPrefab, Vector3.zero, Quaternion.identity);
        enemyTargetIndicator.SetActive(false);

        initialTimerMultiplier = 1f;
        timerMultiplier = initialTimerMultiplier;
        finalBarScaleX = ProgressBar.localScale.x;
    }

    void Start()
    {
        settings = (SpecialistTrasmuterEnemySettings)EnemyBase.settings;

        // A player count of 0 reads WaveManager's player number. Any other count, or a fallback
        // number outside 1 to 4, leaves the values as they were.
        switch (GameManager.Instance.PlayersInfo.Count)
        {
            case 1:
                CastTime = settings.CastTime.Players1;
                CastRange = settings.CastRange.Players1;
                CastCooldown = settings.CooldownTime.Players1;
                TransmuteTime = settings.TransmutationTime.Players1;
                break;
            case 2:
                CastTime = settings.CastTime.Players2;
                CastRange = settings.CastRange.Players2;
                CastCooldown = settings.CooldownTime.Players2;
                TransmuteTime = settings.TransmutationTime.Players2;
                break;
            case 3:
                CastTime = settings.CastTime.Players3;
                CastRange = settings.CastRange.Players3;
                CastCooldown = settings.CooldownTime.Players3;
                TransmuteTime = settings.TransmutationTime.Players3;
                break;
            case 4:
                CastTime = settings.CastTime.Players4;
                CastRange = settings.CastRange.Players4;
                CastCooldown = settings.CooldownTime.Players4;
                TransmuteTime = settings.TransmutationTime.Players4;
                break;
            case 0:
                if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
                {
                    CastTime = settings.CastTime.Players1;
                    CastRange = settings.CastRange.Players1;
                    CastCooldown = settings.CooldownTime.Players1;
                    TransmuteTime = settings.TransmutationTime.Players1;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)
                {
                    CastTime = settings.CastTime.Players2;
                    CastRange = settings.CastRange.Players2;
                    CastCooldown = settings.CooldownTime.Players2;
                    TransmuteTime = settings.TransmutationTime.Players2;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)
                {
                    CastTime = settings.CastTime.Players3;
                    CastRange = settings.CastRange.Players3;
                    CastCooldown = settings.CooldownTime.Players3;
                    TransmuteTime = settings.TransmutationTime.Players3;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)
                {
                    CastTime = settings.CastTime.Players4;
                    CastRange = settings.CastRange.Players4;
                    CastCooldown = settings.CooldownTime.Players4;
                    TransmuteTime = settings.TransmutationTime.Players4;
                }
                break;
        }

        // Range is shifted by up to 0.2 units either way.
        float randomTransmuter = UnityEngine.Random.Range(-0.2f, 0.2f);
        CastRange += randomTransmuter;

        ProgressBarHolder.localScale = new Vector3(0f, 0f, 0f);
        if (EnemyBase.transform.localScale.x < 0)
        {
            initialProgressBarHolderScale = new Vector3(-1f,1f,1f);
        }
        else
        {
            initialProgressBarHolderScale = new Vector3(1f,1f,1f);
        }
    }

    float GetCastRange()
    {
        float targetAreaX = 0f;
        RaycastHit2D[] hits;

        // Gets the range from the first TargetArea hit toward the gate; without a hit, targetAreaX stays 0.
        if (EnemyBase.castleGate.transform.localPosition.x > EnemyBase._tr.position.x)
        {
            hits = Physics2D.RaycastAll(EnemyBase._tr.localPosition, Vector2.right, Mathf.Infinity);
        }
        else
        {
            hits = Physics2D.RaycastAll(EnemyBase._tr.localPosition, Vector2.left, Mathf.Infinity);
        }

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].transform.GetComponent<TargetArea>())
            {
                targetAreaX = hits[i].transform.localPosition.x;
                break;
            }
        }

        float randomize = UnityEngine.Random.Range(-0.5f, 0.5f);
        // Example: a TargetArea at x 2 and the gate at x 9 give 7, then a random amount between
        // -0.5 and 0.5 is added.
        float finalRange = Mathf.Abs(targetAreaX - EnemyBase.castleGate.transform.localPosition.x) + randomize;
        return finalRange;
    }

    public void GetEnemyTarget()
    {
        List<EnemyBase> enemiesA0 = new List<EnemyBase>();
        List<EnemyBase> enemiesB0 = new List<EnemyBase>();
        int randomTarget;


        // An existing target resumes casting without a new pick and without resetting
        // castingTimer.
        if (targetEnemy)
        {
            EnemyBase.ChangeState(EnemySpecialistTransmuter.States.Casting);
            ProgressBarHolder.localScale = initialProgressBarHolderScale;

            enemyTargetIndicator.SetActive(true);
            AudioManager.Instance.PlayEvent("Sp_Transmuter_Cast", gameObject);
        }
        else
        {
            // enemiesA0 ends up holding this enemy's own side and enemiesB0 the other side,
            // swapped for a B0 spawner; both refer to LevelManager's lists, not copies. Any other
            // SpawnerId leaves both lists new and empty, so no target is found.
            if (EnemyBase.SpawnerId == SpawnerId.A0)
            {
                enemiesA0 = LevelManager.Instance.EnemiesAliveOnA0;
                enemiesB0 = LevelManager.Instance.EnemiesAliveOnB0;
            }
            else if (EnemyBase.SpawnerId == SpawnerId.B0)
            {
                enemiesA0 = LevelManager.Instance.EnemiesAliveOnB0;
                enemiesB0 = LevelManager.Instance.EnemiesAliveOnA0;
            }

            // The enemy's own side is preferred; the other side is used only when the own list is
            // empty.
            if (enemiesA0.Count > 0)
            {
                randomTarget = UnityEngine.Random.Range(0, enemiesA0.Count);
                targetEnemy = enemiesA0[randomTarget];

                // A pick already claimed by another transmuter ends this attempt with no target
                // instead of drawing again.
                if (targetEnemy.isBeingTargeted)
                {
                    targetEnemy = null;
                    return;
                }

                targetEnemy.isBeingTargeted = true;
                // Places the indicator 1.5 units above the target's local position.
                enemyTargetIndicator.transform.position = new Vector3(targetEnemy.transform.localPosition.x, targetEnemy.transform.localPosition.y + 1.5f, targetEnemy.transform.localPosition.z); ;
                ProgressBarHolder.localScale = initialProgressBarHolderScale;

                enemyTargetIndicator.SetActive(true);
                EnemyBase.SetAnimation(true);
                EnemyBase.ChangeState(EnemySpecialistTransmuter.States.Casting);
                AudioManager.Instance.PlayEvent("Sp_Transmuter_Cast",gameObject);
            }
            else if (enemiesA0.Count <= 0 && enemiesB0.Count > 0)
            {
                randomTarget = UnityEngine.Random.Range(0, enemiesB0.Count);
                targetEnemy = enemiesB0[randomTarget];

                if (targetEnemy.isBeingTargeted)
                {
                    targetEnemy = null;
                    return;
                }

                targetEnemy.isBeingTargeted = true;
                enemyTargetIndicator.transform.position = new Vector3(targetEnemy.transform.localPosition.x, targetEnemy.transform.localPosition.y + 1.5f, targetEnemy.transform.localPosition.z); ;
                ProgressBarHolder.localScale = initialProgressBarHolderScale;
                enemyTargetIndicator.SetActive(true);
                EnemyBase.SetAnimation(true);
                EnemyBase.ChangeState(EnemySpecialistTransmuter.States.Casting);
                AudioManager.Instance.PlayEvent("Sp_Transmuter_Cast",gameObject);
            }
            else
            {
                targetEnemy = null;
            }
        }
    }

    public void Cast()
    {
        if (targetEnemy)
        {
            castingTimer += Time.deltaTime * timerMultiplier;
            float newScaleX = finalBarScaleX * (castingTimer / CastTime);

            ProgressBar.localScale = new Vector3(newScaleX, ProgressBar.localScale.y, ProgressBar.localScale.z);
            // The indicator follows the moving target each frame while the bar fills; with
            // CastTime 5 and a multiplier of 1, the bar is full after 5 s.
            enemyTargetIndicator.transform.position = new Vector3(targetEnemy.transform.localPosition.x, targetEnemy.transform.localPosition.y, targetEnemy.transform.localPosition.z); ;

            if (castingTimer >= CastTime)
            {
                CooldownTimer = 0f;

                castingTimer = 0f;

                ProgressBarHolder.localScale = new Vector3(0f, 0f, 0f);
                ProgressBar.localScale = new Vector3(0f, ProgressBar.localScale.y, ProgressBar.localScale.z);

                enemyTargetIndicator.SetActive(false);
                // Only basic melee and ranged enemies get Transmute, but the sounds, stats and
                // quest event below run for any target.
                if (targetEnemy.GetComponent<EnemyBasicMelee>() != null)
                {
                    targetEnemy.GetComponent<EnemyBasicMelee>().Transmute(TransmuteTime);
                }
                else if (targetEnemy.GetComponent<EnemyBasicRanged>() != null)
                {
                    targetEnemy.GetComponent<EnemyBasicRanged>().Transmute(TransmuteTime);
                }
                AudioManager.Instance.PlayEvent("Stop_Sp_Cast", gameObject);
                AudioManager.Instance.PlayEvent("Sp_Transmuter_Transforming",gameObject);
                LevelStats.Instance.EnemiesTransmuted++;
                QuestManager.Instance.OnEnemySpellOrDamagedCastle(EnemyDamageType.SpTransmuter);

                // Clearing targetEnemy makes the next Cast call take the else branch, which sends
                // the owner back to Idle.
                targetEnemy = null;
            }
        }
        else
        {
            // Also reached when the target was destroyed mid-cast, since destroyed Unity objects
            // test as false: the timer, bar and indicator are reset and the owner goes Idle.
            castingTimer = 0f;
            ProgressBarHolder.localScale = new Vector3(0f, 0f, 0f);
            enemyTargetIndicator.SetActive(false);
            EnemyBase.ChangeState(EnemySpecialistTransmuter.States.Idle);
            EnemyBase.SetAnimation(false);
        }
    }

    //Speed Multipliers
    public void BuffCastSpeed(float value)
    {
        // Example: a value of 20 adds 0.2, and a debuff subtracts the same amount, so an equal
        // buff and debuff cancel out.
        timerMultiplier += initialTimerMultiplier * (value * 0.01f);
    }
    public void DebuffCastSpeed(float value)
    {
        timerMultiplier -= initialTimerMultiplier * (value * 0.01f);
    }

    /// <summary>
    /// Hides the bar and the indicator but keeps targetEnemy and castingTimer.
    /// </summary>
    public void StopCast()
    {
        ProgressBarHolder.localScale = new Vector3(0f, 0f, 0f);
        enemyTargetIndicator.SetActive(false);
    }

    /// <summary>
    /// Frees the target for other transmuters and destroys the root-level indicator.
    /// </summary>
    public void RemoveTargetEnemy()
    {
        if (targetEnemy != null)
        {
            targetEnemy.isBeingTargeted = false;
        }

        Destroy(enemyTargetIndicator);
    }
}
#endregion
