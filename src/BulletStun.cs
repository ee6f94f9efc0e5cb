/*
 * Handles impact for a stun bullet. It freezes the bullet, stuns every live enemy in the struck
 * area for a duration chosen in Awake by player count, and reports how many were stunned. It then
 * spawns a stun visual that holds the area's enemy list and checks quest watchers 2 and 3 with the
 * Stun condition. While in flight, any AreaEffectStun the bullet enters is disabled.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(BulletBase))]
public class BulletStun : MonoBehaviour
{
    float StunTime;
    ProductionSettings settings;

    BulletBase BulletBase;
    TargetArea currentTargetArea;
    /// <summary>
    /// Counts the enemies stunned by this bullet's hit for LevelStats.
    /// </summary>
    int enemiesStunned = 0;
    public AreaEffectStun stunEffect;

    public void Awake()
    {
        settings = Resources.Load<ProductionSettings>("Settings/Production Settings");
        BulletBase = GetComponent<BulletBase>();
        BulletBase.OnBulletHit = TargetAreaHit;

        // Same tier choice as the slow bullet. Player counts outside 1–4 that also fail the 0
        // fallback leave StunTime at 0.
        switch (GameManager.Instance.PlayersInfo.Count)
        {
            case 1:
                StunTime = settings.StunBulletDuration.Players1;
                break;
            case 2:
                StunTime = settings.StunBulletDuration.Players2;
                break;
            case 3:
                StunTime = settings.StunBulletDuration.Players3;
                break;
            case 4:
                StunTime = settings.StunBulletDuration.Players4;
                break;
            case 0:
                if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
                {
                    StunTime = settings.StunBulletDuration.Players1;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)
                {
                    StunTime = settings.StunBulletDuration.Players2;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)
                {
                    StunTime = settings.StunBulletDuration.Players3;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)
                {
                    StunTime = settings.StunBulletDuration.Players4;
                }
                break;
        }
    }

    public void TargetAreaHit()
    {
        BulletBase._rb2D.simulated = false;
        currentTargetArea = BulletBase.TargetArea;

        // Null (destroyed) enemies are removed in place, and i-- revisits the shifted slot. The
        // list is therefore clean before it is shared with the effect below.
        for (int i = 0; i < currentTargetArea.enemies.Count; i++)
        {
            if (currentTargetArea.enemies[i] == null)
            {
                currentTargetArea.enemies.RemoveAt(i);
                i--;
                continue;
            }

            currentTargetArea.enemies[i].Stunned(StunTime);
            enemiesStunned++;
        }

        LevelStats.Instance.AddOneBulletStunStats(enemiesStunned);

        // Lifts the visual 0.9 units above the target area's pivot.
        AreaEffectStun effect = Instantiate(stunEffect, currentTargetArea.transform.position, Quaternion.identity).GetComponent<AreaEffectStun>();
        effect.transform.position += new Vector3(0f, 0.9f, 0f);
        effect.Duration = StunTime;
        effect.Timer = StunTime;
        // Gives the effect the area's own list object, not a copy, so later changes to the area's
        // enemies are visible through it.
        effect.StunnedEnemies = currentTargetArea.enemies;

        AudioManager.Instance.PlayEvent("Ammo_Yellow_Impact");
        AudioManager.Instance.PlayEvent("Stop_Cannon_Travel");
        
        QuestManager manager = QuestManager.Instance;

        // Passing Stun makes wasKilled false, so an enemy qualifies only through its Stun and Slow
        // state.
        BulletBase.ValidateBountyQuest(manager.Quest2Watcher, 1, BountyCondition.Stun, currentTargetArea.enemies);
        BulletBase.ValidateBountyQuest(manager.Quest3Watcher, 2, BountyCondition.Stun, currentTargetArea.enemies);
    }

    public void OnTriggerEnter2D(Collider2D hit) 
    {
        // Disables an existing stun area that the bullet flies through.
        if (hit.GetComponent<AreaEffectStun>())
        {
            AreaEffectStun stunArea = hit.GetComponent<AreaEffectStun>();
            stunArea.Disable();
        }
    }
}
