/*
 * Defines a tree of enemy setting assets. BaseEnemySettings carries preview time, HP and move
 * speed, and each subclass adds the fields its enemy kind needs. Normal enemies add attack values,
 * advanced enemies add the basic enemies spawned on hit, and specialists add buff percentages or
 * cast timings. Values that change with team size are stored as IntByPlayers or FloatByPlayers.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Advanced Enemy Settings", menuName = "TaldeVan/Enemies/Create Advanced Enemy Settings", order = 1)]
public class AdvancedEnemySettings : NormalEnemySettings
{
    [Header("Basic enemies spawn on hit")]

    public IntByPlayers BasicEnemiesSpawned;
}

/// <summary>
/// Has no CreateAssetMenu attribute, so only its subclasses appear in the asset menu.
/// </summary>
public class BaseEnemySettings : ScriptableObject
{
    public IntByPlayers EnemyPreviewTime;
    public IntByPlayers Hp;
    public FloatByPlayers MoveSpeed;
}

[CreateAssetMenu(fileName = "Normal Enemy Settings", menuName = "TaldeVan/Enemies/Create Normal Enemy Settings", order = 0)]
public class NormalEnemySettings : BaseEnemySettings
{
	[Header("Attack Settings")]
	public FloatByPlayers AttackRange;
	public FloatByPlayers AttackDamage;
	public FloatByPlayers AttackDelay;
}

[CreateAssetMenu(fileName = "Specialist Buffer", menuName = "TaldeVan/Enemies/Create Specialist Buff Enemy Settings", order = 1)]
public class SpecialistBuffEnemySettings : BaseEnemySettings
{
    /// <summary>
    /// Range limits the inspector slider to 1 to 100. Values assigned from code are not clamped.
    /// </summary>
    [Range(1f, 100f)]
    public float AttackSpeedBuff;
    [Range(1f, 100f)]
    public float MovementSpeedBuff;
    [Range(1f, 100f)]
    public float CastSpeedBuff;
}

[CreateAssetMenu(fileName = "Specialist Cast", menuName = "TaldeVan/Enemies/Create Specialist Cast Enemy Settings", order = 1)]
public class SpecialistCastEnemySettings : BaseEnemySettings
{
	public FloatByPlayers CastRange;
    public FloatByPlayers CastTime;
    public FloatByPlayers CooldownTime;
}

[CreateAssetMenu(fileName = "Specialist Disabler", menuName = "TaldeVan/Enemies/Create Specialist Disabler Enemy Settings", order = 1)]
public class SpecialistDisablerEnemySettings : SpecialistCastEnemySettings
{
    public FloatByPlayers CleanTime;
}

[CreateAssetMenu(fileName = "Specialist Transmuter", menuName = "TaldeVan/Enemies/Create Specialist Transmuter Enemy Settings", order = 1)]
public class SpecialistTrasmuterEnemySettings : SpecialistCastEnemySettings
{
    public FloatByPlayers TransmutationTime;
}
