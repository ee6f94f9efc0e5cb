/*
 * Handles impact for a slow bullet. In Awake it reads move-slow percentage, attack-slow percentage
 * and duration from ProductionSettings for the current player count. On a hit it freezes the
 * bullet and spawns a slow area at the target with those values. While in flight, any
 * AreaEffectSlow the bullet enters is disabled. Unlike the damage and stun bullets, it never
 * touches enemies or quests directly.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(BulletBase))]
public class BulletSlow : MonoBehaviour
{
    float moveSlowPercentage;
    float attackSlowPercentage;
    float Duration;

    GameObject SlowAreaPrefab;
    ProductionSettings settings;

    BulletBase BulletBase;
    TargetArea currentTargetArea;

    private void Awake()
    {
        // Loaded from a Resources path, so the asset must exist at exactly this path under a
        // Resources folder.
        settings = Resources.Load<ProductionSettings>("Settings/Production Settings");
        BulletBase = GetComponent<BulletBase>();
        // Overwrites the hit handler so this component alone responds to a target hit.
        BulletBase.OnBulletHit = TargetAreaHit;
        SlowAreaPrefab = settings.SlowAreaPrefab;
             
        // PlayersInfo.Count picks the tuning tier. A count of 0 falls back to
        // WaveManager.Temp_NumberOfPlayers. Any count outside 0–4, or a fallback value outside
        // 1–4, leaves all three fields at their default of 0.
        switch (GameManager.Instance.PlayersInfo.Count) {
            case 1:
                moveSlowPercentage = settings.MoveSlowBulletPercentage.Players1;
                attackSlowPercentage = settings.AttackSlowBulletPercentage.Players1;
                Duration = settings.SlowBulletDuration.Players1;
                break;
            case 2:
                moveSlowPercentage = settings.MoveSlowBulletPercentage.Players2;
                attackSlowPercentage = settings.AttackSlowBulletPercentage.Players2;
                Duration = settings.SlowBulletDuration.Players2;
                break;
            case 3:
                moveSlowPercentage = settings.MoveSlowBulletPercentage.Players3;
                attackSlowPercentage = settings.AttackSlowBulletPercentage.Players3;
                Duration = settings.SlowBulletDuration.Players3;
                break;
            case 4:
                moveSlowPercentage = settings.MoveSlowBulletPercentage.Players4;
                attackSlowPercentage = settings.AttackSlowBulletPercentage.Players4;
                Duration = settings.SlowBulletDuration.Players4;
                break;
            case 0:
                if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
                {
                    moveSlowPercentage = settings.MoveSlowBulletPercentage.Players1;
                    attackSlowPercentage = settings.AttackSlowBulletPercentage.Players1;
                    Duration = settings.SlowBulletDuration.Players1;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)
                {
                    moveSlowPercentage = settings.MoveSlowBulletPercentage.Players2;
                    attackSlowPercentage = settings.AttackSlowBulletPercentage.Players2;
                    Duration = settings.SlowBulletDuration.Players2;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)
                {
                    moveSlowPercentage = settings.MoveSlowBulletPercentage.Players3;
                    attackSlowPercentage = settings.AttackSlowBulletPercentage.Players3;
                    Duration = settings.SlowBulletDuration.Players3;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)
                {
                    moveSlowPercentage = settings.MoveSlowBulletPercentage.Players4;
                    attackSlowPercentage = settings.AttackSlowBulletPercentage.Players4;
                    Duration = settings.SlowBulletDuration.Players4;
                }
                break;
        }
    }

    /// <summary>
    /// Trigger enter fires once per overlap start, so an existing slow area the bullet passes
    /// through is disabled a single time.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.GetComponent<AreaEffectSlow>())
        {
            AreaEffectSlow slowEffect = hit.GetComponent<AreaEffectSlow>();
            slowEffect.Disable();
        }
    }


    public void TargetAreaHit()
    {
        // Turning simulation off stops movement and further trigger callbacks, so the area is
        // spawned only once.
        BulletBase._rb2D.simulated = false;
        currentTargetArea = BulletBase.TargetArea;

        AreaEffectSlow slowEffect = Instantiate(SlowAreaPrefab, currentTargetArea.transform.position, Quaternion.identity).GetComponent<AreaEffectSlow>();
        // Lifts the area half a unit above the target area's pivot.
        slowEffect.transform.position += new Vector3(0f, 0.5f, 0f);
        slowEffect.duration = Duration;
        // The countdown starts full, so the area lasts the whole chosen duration.
        slowEffect.timer = Duration;
        slowEffect.moveSlowPercentage = moveSlowPercentage;
        slowEffect.attackSlowPercentage = attackSlowPercentage;

        AudioManager.Instance.PlayEvent("Ammo_Pink_Impact");
        AudioManager.Instance.PlayEvent("Stop_Cannon_Travel");
    }
}
