/*
 * Shows a countdown over a stun area and removes it once its timer runs out or no stunned enemies
 * are recorded. Enemies that stay in the trigger while already stunned are added once to
 * StunnedEnemies. When a stunned enemy leaves, a check runs 0.2 seconds later and calls Disable if
 * the list is empty. Disable plays the end animation and destroys the object half a second later.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class AreaEffectStun : MonoBehaviour
{
    public TextMeshPro TextUI;
    public GameObject secondsGameObject;
    float checkEnemiesTimer;
    bool isCheckingEnemies;

    public float Duration { get; set; }

    public float Timer { get; set; }

    public List<EnemyBase> StunnedEnemies { get; set; }

    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
        StunnedEnemies = new List<EnemyBase>();
    }

    void Start()
    {
        // If nothing has been put in StunnedEnemies by the time Start runs, the area ends at once
        // with its countdown hidden.
        if (StunnedEnemies.Count <= 0)
        {
            Disable();
            TextUI.gameObject.SetActive(false);
            secondsGameObject.SetActive(false);
        }
    }

    void Update()
    {
        Timer -= Time.deltaTime;
        // Rounds up for display, so 1.4 seconds left shows "2".
        TextUI.text = Mathf.CeilToInt(Timer).ToString();

        if (Timer <= 0.5f)
        {
            anim.SetBool("IsEnd", true);
        }

        // Destroys the area immediately, without the half-second delay that Disable uses.
        if (Timer <= 0f)
        {
            Destroy(gameObject);
        }

        // Set by an exit; the emptiness check waits 0.2 seconds and then runs once.
        if (isCheckingEnemies)
        {
            checkEnemiesTimer += Time.deltaTime;
            if (checkEnemiesTimer >= 0.2f)
            {
                checkEnemiesTimer = 0;
                isCheckingEnemies = false;
                if (StunnedEnemies.Count <= 0)
                {
                    Disable();
                }
            }
        }
    }

    public void Disable()
    {
        anim.SetBool("IsEnd", true);
        // Leaves half a second for the end animation, the same lead the countdown gives it.
        Destroy(gameObject, 0.5f);
    }

    public void OnTriggerStay2D(Collider2D hit)
    {
        if (hit.GetComponent<EnemyBase>())
        {
            EnemyBase enemy = hit.GetComponent<EnemyBase>();

            // Only enemies already stunned are recorded, and the loop keeps each one in the list
            // once.
            if (enemy.IsStunned)
            {
                for (int i = 0; i < StunnedEnemies.Count; i++)
                {
                    if (StunnedEnemies[i] == enemy)
                    {
                        return;
                    }
                }

                StunnedEnemies.Add(enemy);
            }
        }
    }

    public void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.GetComponent<EnemyBase>())
        {
            EnemyBase enemy = hit.GetComponent<EnemyBase>();

            // Exits of enemies that are not stunned do not start the check.
            if (enemy.IsStunned)
            {
                isCheckingEnemies = true;
            }
        }
    }
}
