/*
 * Collects per-level counters: items, special bullets fired, power generator switches, the largest
 * number of enemies hit by one bullet, and castle damage by enemy type. It is reached through a
 * static Instance that each Awake overwrites, so the newest instance wins. Other code calls the
 * Add methods as events happen, and AnalyticsManager reads the totals when the level ends. Castle
 * damage is also reported to the QuestManager. Counters start at their defaults, and nothing here
 * resets them.
 */
using UnityEngine;
using Rewired;

public class LevelStats : MonoBehaviour
{

    public static LevelStats Instance;

    public int RawFuel { get; set; }
    public int Fuel { get; set; }
    public int RawAmmo { get; set; } 
    public int BaseAmmo { get; set; }
    public int DamageAmmo { get; set; }
    public int SlowAmmo { get; set; }
    public int StunAmmo { get; set; }
    public int Power { get; set; }
    
    public int DamageBullet { get; set; }
    public int SlowBullet { get; set; }
    public int StunBullet { get; set; }
    public int EnemiesSlowed { get; set; }
    public int EnemiesStunned { get; set; }
    public int OneBulletDamage { get; set; }
    public int OneBulletSlow { get; set; }
    public int OneBulletStun { get; set; }
    public int PowerGeneratorOff { get; set; }
    public int PowerGeneratorOn { get; set; }

    public float CastleBasicMelee { get; set; }
    public float CastleBasicRanged { get; set; }
    public float CastleAdvancedMelee { get; set; }
    public float CastleAdvancedRanged { get; set; }
    public int CastleLifePercentage { get; set; }
    public float CastleBuffDamage { get; set; }

    public int StationsDisabled { get; set; }
    public int EnemiesTransmuted { get; set; }
    public int EnemiesBuffed { get; set; }

    public void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// ItemIds that are not listed fall through to default and are not counted.
    /// </summary>
    public void AddItemStats(ItemId item)
    {
        switch (item)
        {
            case ItemId.RawFuel:
                RawFuel++;
                break;
            case ItemId.Fuel:
                Fuel++;
                break;
            case ItemId.RawAmmo:
                RawAmmo++;
                break;
            case ItemId.BaseAmmo:
                BaseAmmo++;
                break;
            case ItemId.DamageAmmo:
                DamageAmmo++;
                break;
            case ItemId.SlowAmmo:
                SlowAmmo++;
                break;
            case ItemId.StunAmmo:
                StunAmmo++;
                break;
            case ItemId.Power:
                Power++;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only the three special ammo types count; any other id, BaseAmmo included, is ignored.
    /// </summary>
    public void AddBulletStats(ItemId bullet)
    {
        switch (bullet)
        {
            case ItemId.DamageAmmo:
                DamageBullet++;
                break;
            case ItemId.SlowAmmo:
                SlowBullet++;
                break;
            case ItemId.StunAmmo:
                StunBullet++;
                break;
            default:
                break;
        }
    }

    public void AddPowerGeneratorStats(bool powerOn)
    {
        if (powerOn)
        {
            PowerGeneratorOn++;
        }
        else
        {
            PowerGeneratorOff++;
        }
    }

    /// <summary>
    /// This keeps the largest value seen rather than a sum: calls with 3 and then 2 leave
    /// OneBulletDamage at 3.
    /// </summary>
    public void AddOneBulletDamageStats(int enemies)
    {
        if (enemies > OneBulletDamage)
        {
            OneBulletDamage = enemies;
        }
    }

    public void AddOneBulletStunStats(int enemies)
    {
        if (enemies > OneBulletStun)
        {
            OneBulletStun = enemies;
        }
    }

    /// <summary>
    /// Damage from the specialist types adds to no total here, but it still reaches the
    /// QuestManager under its mapped type.
    /// </summary>
    public void AddEnemyDamageStats(EnemyType enemy, float damage)
    {
        switch (enemy)
        {
            case EnemyType.BasicMelee:
                CastleBasicMelee += damage;
                break;
            case EnemyType.BasicRanged:
                CastleBasicRanged += damage;
                break;
            case EnemyType.AdvancedMelee:
                CastleAdvancedMelee += damage;
                break;
            case EnemyType.AdvancedRanged:
                CastleAdvancedRanged += damage;
                break;
        }

        var type = GetCurrentType(enemy);
        QuestManager.Instance.OnEnemySpellOrDamagedCastle(type);
        QuestManager.Instance.OnCastleDamaged();
    }
    public EnemyDamageType GetCurrentType(EnemyType type)
    {
        switch (type)
        {
            case EnemyType.BasicMelee:
                return EnemyDamageType.Melee;
            case EnemyType.BasicRanged:
                return EnemyDamageType.Ranged;
            case EnemyType.AdvancedMelee:
                return EnemyDamageType.AdvMelee;
            case EnemyType.AdvancedRanged:
                return EnemyDamageType.AdvRanged;
            case EnemyType.SpecialistDisabler:
                return EnemyDamageType.SpDisabler;
            case EnemyType.SpecialistTransmuter:
                return EnemyDamageType.SpTransmuter;
        }
        // Enemy types not listed above fall back to Melee.
        return EnemyDamageType.Melee;
    }

    /// <summary>
    /// The value comes from LevelManager; the CastleLifePercentage property is not used here.
    /// </summary>
    public int GetCastleHealthPercentage()
    {
        return LevelManager.Instance.GetFixedHealthPercentage();
    }
}
