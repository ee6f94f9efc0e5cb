/*
 * Handles impact for a damage bullet. It shakes the camera, freezes the bullet, shows a ground
 * effect prepared in Awake and plays the impact sounds. It then damages every live enemy in the
 * struck area, reports the kill count to LevelStats and checks quest watchers 2 and 3 with the
 * Kill condition.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(BulletBase))]
public class BulletDamage : MonoBehaviour
{
    public int Damage;
    /// <summary>
    /// Read after the damage loop and reported to LevelStats; this class never writes it.
    /// </summary>
    public int enemiesKilled { get; set; }

    BulletBase BulletBase;
    TargetArea currentTargetArea;

    public GameObject BulletHitGroundEffectPfab;
    GameObject BulletHitGroundEffect;



    private void Awake()
    {
        BulletBase = GetComponent<BulletBase>();
        // Replaces any handler already on BulletBase, so this component alone reacts to the hit.
        BulletBase.OnBulletHit = TargetAreaHit;
        // Created inactive up front so the impact only has to move and enable it.
        BulletHitGroundEffect = Instantiate(BulletHitGroundEffectPfab);
        BulletHitGroundEffect.SetActive(false);
    }


    public void TargetAreaHit()
    {
        LevelManager.Instance.CameraShake.Shake(0.235f,0.01f);
        BulletBase._rb2D.simulated = false;
        currentTargetArea = BulletBase.TargetArea;

        BulletHitGroundEffect.SetActive(true);
        BulletHitGroundEffect.transform.position = currentTargetArea.transform.position;
        // Offsets the effect from the area's pivot.
        BulletHitGroundEffect.transform.position += new Vector3(0.07f, 0.72f, 0f);

        AudioManager.Instance.PlayEvent("Ammo_Blue_Impact");
        AudioManager.Instance.PlayEvent("Stop_Cannon_Travel");

        // Destruction is delayed three seconds, so the damage loop and quest checks below still
        // run on this object.
        SelfDestruct();

        // Destroyed enemies compare equal to null under Unity's overloaded equality. They are
        // removed in place, and i-- keeps the index on the element that shifted into the freed
        // slot.
        for (int i = 0; i < currentTargetArea.enemies.Count; i++)
        {
            if (currentTargetArea.enemies[i] == null)
            {
                currentTargetArea.enemies.RemoveAt(i);
                i--;
            }
            else
            {
                currentTargetArea.enemies[i].DamageTaken(this);
            }

        }

        LevelStats.Instance.AddOneBulletDamageStats(enemiesKilled);

        QuestManager manager = QuestManager.Instance;

        // Quest index 1 goes with Quest2Watcher and index 2 with Quest3Watcher.
        BulletBase.ValidateBountyQuest(manager.Quest2Watcher, 1, BountyCondition.Kill, currentTargetArea.enemies);
        BulletBase.ValidateBountyQuest(manager.Quest3Watcher, 2, BountyCondition.Kill, currentTargetArea.enemies);
        
    }

    public void SelfDestruct()
    {
        Destroy(gameObject, 3);
        Destroy(BulletHitGroundEffect, 3);
    }
}
