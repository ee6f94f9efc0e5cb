/*
 * Runs a timed slowing zone: each enemy entering the trigger gets a move-speed debuff of
 * moveSlowPercentage, its slowed flag and EnemySlowMaterial, and is recorded in enemiesAffected.
 * Leaving gives the same percentage back and restores that enemy's material. When timer reaches
 * zero, Disable returns the percentage to every enemy still listed, plays the end sound and
 * destroys the zone. Nothing in this class assigns duration, timer or the percentages, so the code
 * that creates the zone must set them.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class AreaEffectSlow : MonoBehaviour
{
    public TextMeshPro TextUI;
    public Material EnemySlowMaterial;
    Animator anim;
    List<EnemyBase> enemiesAffected = new List<EnemyBase>();

    public float moveSlowPercentage { get; set; }

    public float attackSlowPercentage { get; set; }

    public float duration { get; set; }

    public float timer { get; set; }

    void Awake()
    {
        anim = GetComponent<Animator>();
    }


    public void Start()
    {

    }

    void Update()
    {
        timer -= Time.deltaTime;
        // Rounds up for display, so 2.3 seconds left shows "3" and 0.2 shows "1".
        TextUI.text = Mathf.CeilToInt(timer).ToString();

        // The end animation starts half a second before the zone is removed.
        if (timer <= 0.5f)
        {
            anim.SetBool("IsEnd", true);
        }

        if (timer <= 0f)
        {
            timer = duration;
            Disable();
        }
    }

    public void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.GetComponent<EnemyBase>())
        {
            EnemyBase enemy = hit.GetComponent<EnemyBase>();

            // The same percentage goes to MoveSpeedBuff on exit or in Disable, so the two calls
            // cancel.
            enemy.MoveSpeedDebuff(moveSlowPercentage);
            enemy.IsSlowed = true;
            enemy.ChangeMaterial(EnemySlowMaterial);

            enemiesAffected.Add(enemy);

            LevelStats.Instance.EnemiesSlowed++;

            AudioManager.Instance.PlayEvent("Ammo_Pink_Fx_IN");
        }
    }

    public void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.GetComponent<EnemyBase>())
        {
            EnemyBase enemy = hit.GetComponent<EnemyBase>();

            enemy.MoveSpeedBuff(moveSlowPercentage);

            // Destroyed enemies compare equal to null in Unity; they are dropped, and i steps back
            // so the shifted entry is not skipped.
            for (int i = 0; i < enemiesAffected.Count; i++)
            {
                if (enemiesAffected[i] == null)
                {
                    enemiesAffected.RemoveAt(i);
                    i--;
                    continue;
                }
                else if (enemy == enemiesAffected[i])
                {
                    enemiesAffected.RemoveAt(i);
                    enemy.IsSlowed = false;
                    enemy.ChangeMaterial();
                }
            }
        }
    }

    /// <summary>
    /// Hands back the slow to each enemy still listed, then destroys the zone object.
    /// </summary>
    public void Disable()
    {
        gameObject.SetActive(false);

        for (int i = 0; i < enemiesAffected.Count; i++)
        {
            // Enemies destroyed while inside are skipped.
            if (enemiesAffected[i] == null) continue;
            enemiesAffected[i].MoveSpeedBuff(moveSlowPercentage);
            enemiesAffected[i].IsSlowed = false;
            enemiesAffected[i].ChangeMaterial();
        }

        AudioManager.Instance.PlayEvent("Ammo_Pink_Fx_END");

        Destroy(gameObject);
    }
}
