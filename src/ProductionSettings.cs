/*
 * Asset holding item and bullet tuning values as FloatByPlayers and IntByPlayers fields, created
 * from the TaldeVan menu: fuel and ammo amounts, stun and slow durations, slow percentages and a
 * slow-area prefab.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Production Settings", menuName = "TaldeVan/Create Production Settings", order = 1)]
public class ProductionSettings : ScriptableObject
{
    [Header("Items Settings")]
    public FloatByPlayers Fuel;
    public FloatByPlayers BaseAmmo;
    public FloatByPlayers DamageAmmo;
    public FloatByPlayers StunAmmo;
    public FloatByPlayers SlowAmmo;

    [Header("Bullets Settings")]
    public FloatByPlayers StunBulletDuration;

    [Header("")]
    public IntByPlayers MoveSlowBulletPercentage;
    public IntByPlayers AttackSlowBulletPercentage;
    public FloatByPlayers SlowBulletDuration;
    public GameObject SlowAreaPrefab;
}
