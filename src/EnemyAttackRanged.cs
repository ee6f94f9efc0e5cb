/*
 * Sets a ranged enemy's damage, range and attack delay from settings by player count. Each attack
 * runs as a coroutine: play the animation, launch an arrow that jumps to a random point near the
 * castle gate, deal castle damage when it lands, then fade it out a second later. AttackEnd
 * returns to true as soon as the arrow leaves, so the owner's next delay counts during the flight.
 * Speed buffs and debuffs shift AttackDelay by a percentage of its starting value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class EnemyAttackRanged : MonoBehaviour
{
    private float startAttackDelay;
    public float AttackAnimationDelay;

    public Transform ProjectilePosition;

    public EnemyBase EnemyBase { get; set; }

    public float AttackDamage { get; set; }
    public float AttackRange { get; set; }
    public float AttackDelay { get; set; }

    public bool AttackEnd { get; set; }

    public GameObject projectile;

    private void Awake()
    {
        EnemyBase = GetComponent<EnemyBase>();
        AttackEnd = true;
    }

    public void Start()
    {
        // The cast throws for any other settings type. A zero player count uses WaveManager's
        // Temp_NumberOfPlayers, and any count outside 1 to 4 leaves the values at zero.
        NormalEnemySettings settings = (NormalEnemySettings)EnemyBase.settings;
        switch (GameManager.Instance.PlayersInfo.Count)
        {
            case 1:
                AttackDamage = settings.AttackDamage.Players1;
                AttackRange = settings.AttackRange.Players1;
                AttackDelay = settings.AttackDelay.Players1 - AttackAnimationDelay;
                break;
            case 2:
                AttackDamage = settings.AttackDamage.Players2;
                AttackRange = settings.AttackRange.Players2;
                AttackDelay = settings.AttackDelay.Players2 - AttackAnimationDelay;
                break;
            case 3:
                AttackDamage = settings.AttackDamage.Players3;
                AttackRange = settings.AttackRange.Players3;
                AttackDelay = settings.AttackDelay.Players3 - AttackAnimationDelay;
                break;
            case 4:
                AttackDamage = settings.AttackDamage.Players4;
                AttackRange = settings.AttackRange.Players4;
                AttackDelay = settings.AttackDelay.Players4 - AttackAnimationDelay;
                break;
            case 0:
                if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
                {
                    AttackDamage = settings.AttackDamage.Players1;
                    AttackRange = settings.AttackRange.Players1;
                    AttackDelay = settings.AttackDelay.Players1 - AttackAnimationDelay;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)
                {
                    AttackDamage = settings.AttackDamage.Players2;
                    AttackRange = settings.AttackRange.Players2;
                    AttackDelay = settings.AttackDelay.Players2 - AttackAnimationDelay;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)
                {
                    AttackDamage = settings.AttackDamage.Players3;
                    AttackRange = settings.AttackRange.Players3;
                    AttackDelay = settings.AttackDelay.Players3 - AttackAnimationDelay;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)
                {
                    AttackDamage = settings.AttackDamage.Players4;
                    AttackRange = settings.AttackRange.Players4;
                    AttackDelay = settings.AttackDelay.Players4 - AttackAnimationDelay;
                }
                break;
        }
        // Each enemy's range lands within 0.2 of the configured value; for example, 4.0 gives 3.8
        // to 4.2.
        AttackRange = Random.Range(AttackRange - 0.2f, AttackRange + 0.2f);
        startAttackDelay = AttackDelay;
        EnemyBase.OnAttackSpeedDebuff.Add(DebuffSpeed);
        EnemyBase.OnAttackSpeedBuff.Add(BuffSpeed);
    }
    public void Attack()
    {
        StartCoroutine(AttackCoroutine());
    }

    public void StopAttack()
    {
        AttackEnd = true;
        // This cancels any pending damage and fade. An arrow that has already launched keeps its
        // tween, because a DOTween tween is not a coroutine.
        StopAllCoroutines();
        EnemyBase._anim.SetBool("IsAttacking", false);
    }

    public IEnumerator AttackCoroutine()
    {
        EnemyBase._anim.SetBool("IsAttacking", true);
        yield return new WaitForSeconds(AttackAnimationDelay);
        EnemyBase._anim.SetBool("IsAttacking", false);

        // These pick a random landing offset on the gate: up to 0.8 above or 0.35 below, and up to
        // 0.2 to either side.
        float randomGateY = Random.Range(-0.35f, 0.8f);
        float randomGateX = Random.Range(-0.2f, 0.2f);

        GameObject arrow = Instantiate(projectile, ProjectilePosition.position, Quaternion.identity);
        Transform arrowTr = arrow.GetComponent<Transform>();
        // A mirrored enemy (negative x scale) mirrors its arrow too.
        if (transform.localScale.x < 0f)
        {
            arrowTr.localScale = new Vector3(-1, 1, 1);
        }
        Vector3 castleGatePosition = EnemyBase.castleGate.transform.localPosition;
        // The scale ratio is just its sign, ±1, so the arrow stops 0.7 short of the gate on the
        // side it came from. With the gate at x 5 and an offset of 0.1, an unmirrored arrow ends
        // at 4.4 and a mirrored one at 5.8.
        float arrowEndPosX = castleGatePosition.x + randomGateX - (0.7f * arrowTr.localScale.x) / Mathf.Abs(arrowTr.localScale.x);
        Vector3 arrowEndPos = new Vector3(arrowEndPosX, castleGatePosition.y + randomGateY, castleGatePosition.z);
        // This makes one hop of height 0.2 over 0.2 s, linear in time.
        arrowTr.DOJump(arrowEndPos, 0.2f, 1, 0.2f).SetEase(Ease.Linear);

        // AttackEnd is set before the flight wait, so the owner's idle timer is not held up by the
        // arrow's travel.
        AttackEnd = true;
        // The wait matches the jump's 0.2 s, so the damage and the impact sound come as the arrow
        // arrives.
        yield return new WaitForSeconds(0.2f);

        LevelManager.Instance.CastleDamageTaken(AttackDamage, (transform.localScale.x < 0f));
        LevelStats.Instance.AddEnemyDamageStats(EnemyBase.type, AttackDamage);
        AudioManager.Instance.PlayEvent(EnemyBase.type == EnemyType.BasicRanged ? "Basic_Ranged_Arrow_Impact" : "Advanced_Ranged_Arrow_Impact", gameObject);

        yield return new WaitForSeconds(1f);
        // The arrow fades to transparent over one second, starting one second after impact.
        arrow.GetComponent<SpriteRenderer>().DOFade(0f, 1f);
    }

    public void SFXPlayAttack()
    {
        AudioManager.Instance.PlayEvent(EnemyBase.type == EnemyType.BasicRanged ? "Basic_Ranged_Attack" : "Advanced_Ranged_Attack", gameObject);
    }

    public void DebuffSpeed(float value)
    {
        // Buffs and debuffs are percentages of the starting delay: 1.5 s with value 20 adds 0.3 s
        // here, and BuffSpeed removes the same amount.
        AttackDelay += startAttackDelay * (value * 0.01f);
    }

    public void BuffSpeed(float value)
    {
        AttackDelay -= startAttackDelay * (value * 0.01f);
    }
}
