/*
 * Gives enemies inside a buffer specialist's area attack, move and cast speed buffs taken from its
 * SpecialistBuffEnemySettings, and removes them when those enemies leave. Entered enemies are
 * recorded once in buffedEnemies. A stun, received through the enemy's OnStun event, or a call to
 * DisableBuff removes the buffs from every recorded enemy, clears the list and hides BuffArea.
 * After a stun, the area returns once the stun time has passed.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class EnemyPassiveBuff : MonoBehaviour
{
    private EnemySpecialistBuffer EnemyBase;
    public float AttackSpeedBuff { get; set; }
    public float MoveSpeedBuff { get; set; }
    public float CastSpeedBuff { get; set; }

    public Collider2D BuffArea;

    private SpecialistBuffEnemySettings settings;

    private List<EnemyBase> buffedEnemies = new();

    public void Awake()
    {
        EnemyBase = GetComponent<EnemySpecialistBuffer>();
        // Subscribed in Awake, so a stun can reach this component before Start has read the
        // settings.
        EnemyBase.OnStun += StopBuff;
    }

    public void Start()
    {
        // The cast throws if the enemy's settings are of another type.
        settings = (SpecialistBuffEnemySettings)EnemyBase.settings;
        AttackSpeedBuff = settings.AttackSpeedBuff;
        MoveSpeedBuff = settings.MovementSpeedBuff;
        CastSpeedBuff = settings.CastSpeedBuff;
    }

    public void StopBuff(float stunTime)
    {
        // Stopping the running wait means a new stun restarts it, so the area returns stunTime
        // after the latest stun.
        StopAllCoroutines();
        StartCoroutine(StunnedCoroutine(stunTime));
    }

    private IEnumerator StunnedCoroutine(float stunTime)
    {
        BuffArea.enabled = false;
        BuffArea.gameObject.SetActive(false);
        for (int i = 0; i < buffedEnemies.Count; i++)
        {
            if (buffedEnemies[i] != null)
            {
                buffedEnemies[i].AttackSpeedDebuff(AttackSpeedBuff);
                buffedEnemies[i].MoveSpeedDebuff(MoveSpeedBuff);
                buffedEnemies[i].CastSpeedDebuff(CastSpeedBuff);
            }
            else
            {
                // Destroyed enemies are dropped, and i steps back so the next entry is not
                // skipped.
                buffedEnemies.RemoveAt(i);
                i--;
            }
        }
        // Emptied so a second stun does not debuff them again; the area lists them anew as it
        // buffs them on re-entry.
        buffedEnemies.Clear();

        yield return new WaitForSeconds(stunTime);
        BuffArea.enabled = true;
        // Reactivating the area lets its trigger report enemies inside again, which buffs them
        // anew.
        BuffArea.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same removal as a stun, but the area stays off with no timed return.
    /// </summary>
    public void DisableBuff()
    {
        BuffArea.enabled = false;
        BuffArea.gameObject.SetActive(false);
        for (int i = 0; i < buffedEnemies.Count; i++)
        {
            if (buffedEnemies[i] != null)
            {
                buffedEnemies[i].AttackSpeedDebuff(AttackSpeedBuff);
                buffedEnemies[i].MoveSpeedDebuff(MoveSpeedBuff);
                buffedEnemies[i].CastSpeedDebuff(CastSpeedBuff);
            }
            else
            {
                buffedEnemies.RemoveAt(i);
                i--;
            }
        }
        buffedEnemies.Clear();
    }

    public void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.GetComponent<EnemyBase>())
        {
            EnemyBase enemy = hit.GetComponent<EnemyBase>();
            // The buffs are applied before the duplicate check; the loop only keeps the list free
            // of repeats.
            enemy.AttackSpeedBuff(AttackSpeedBuff);
            enemy.MoveSpeedBuff(MoveSpeedBuff);
            enemy.CastSpeedBuff(CastSpeedBuff);

            for (int i = 0; i < buffedEnemies.Count; i++)
            {
                if (buffedEnemies[i] == enemy) return;
            }

            buffedEnemies.Add(enemy);
        }
    }

    public void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.GetComponent<EnemyBase>())
        {
            EnemyBase enemy = hit.GetComponent<EnemyBase>();
            // Uses the same three amounts as on entry, so the changes cancel.
            enemy.AttackSpeedDebuff(AttackSpeedBuff);
            enemy.MoveSpeedDebuff(MoveSpeedBuff);
            enemy.CastSpeedDebuff(CastSpeedBuff);

            for (int i = 0; i < buffedEnemies.Count; i++)
            {
                // Entries are unique, so removal stops at the first match.
                if (buffedEnemies[i] == enemy)
                {
                    buffedEnemies.RemoveAt(i);
                    return;
                }
            }
        }
    }
}
