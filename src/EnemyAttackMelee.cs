/*
 * Sets a melee enemy's damage, range and attack delay from settings by player count. Each attack
 * runs as a coroutine that starts the animation, waits AttackAnimationDelay, damages the castle,
 * records the damage and clears the animation flag. AttackEnd is true whenever no attack is in
 * progress. Attack-speed buffs and debuffs registered on EnemyBase shift AttackDelay by a
 * percentage of its starting value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class EnemyAttackMelee : MonoBehaviour
{
    private float startAttackDelay;
    public float AttackAnimationDelay;

    public EnemyBase EnemyBase { get; set; }

    public float AttackDamage { get; set; }
    public float AttackRange { get; set; }
    public float AttackDelay { get; set; }

    public bool AttackEnd { get; set; }

    public void Awake()
    {
        EnemyBase = GetComponent<EnemyBase>();
        AttackEnd = true;
    }

    public void Start()
    {

        // This runs in Start, after every Awake, so the owning enemy has already loaded its
        // settings. The cast throws if those settings are not NormalEnemySettings.
        NormalEnemySettings settings = (NormalEnemySettings)EnemyBase.settings;
        // A player count of zero falls back to WaveManager's Temp_NumberOfPlayers. A count above
        // four, or a fallback outside 1 to 4, leaves damage, range and delay at zero.
        switch (GameManager.Instance.PlayersInfo.Count)
        {
            case 1:
                AttackDamage = settings.AttackDamage.Players1;
                AttackRange = settings.AttackRange.Players1;
                // The animation delay is subtracted so that the idle wait plus the animation adds
                // up to the configured delay: 2.0 in settings with a 0.5 animation delay gives
                // 1.5.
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

        // Each enemy gets its own range within 0.2 of the configured one, so 3.0 becomes a value
        // from 2.8 to 3.2.
        AttackRange = Random.Range(AttackRange - 0.2f, AttackRange + 0.2f);
        // This is kept as the base for percentage buffs, so repeated buffs scale from the unbuffed
        // delay instead of compounding.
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
        // This stops every coroutine on this component, so an attack cut off before its animation
        // delay ends deals no damage.
        StopAllCoroutines();
        EnemyBase._anim.SetBool("IsAttacking", false);
        AttackEnd = true;
    }

    public IEnumerator AttackCoroutine()
    {
        EnemyBase._anim.SetBool("IsAttacking", true);
        yield return new WaitForSeconds(AttackAnimationDelay);
        LevelManager.Instance.CastleDamageTaken(AttackDamage, transform.localScale.x < 0f);
        LevelStats.Instance.AddEnemyDamageStats(EnemyBase.type, AttackDamage);
        AttackEnd = true;
        EnemyBase._anim.SetBool("IsAttacking", false);
    }

    public void DebuffSpeed(float value)
    {
        // The value is a percent of the starting delay: a 1.5 s start with value 20 adds 0.3 s,
        // and BuffSpeed with the same value takes it back off.
        AttackDelay += startAttackDelay * (value * 0.01f);
    }

    public void BuffSpeed(float value)
    {
        AttackDelay -= startAttackDelay * (value * 0.01f);
    }

    public void SFXPlayAttack()
    {
        AudioManager.Instance.PlayEvent(EnemyBase.type == EnemyType.BasicMelee ? "Basic_Melee_Attack" : "Advanced_Melee_Attack", gameObject);
    }
}
