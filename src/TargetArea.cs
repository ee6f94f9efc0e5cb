using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class TargetArea : MonoBehaviour
{
    [Header("Area's properties")]
    [Tooltip("The id used for finding the area's respective cannon, VERY IMPORTANT !!!!!!")]
    public int Id;
    public List<EnemyBase> enemies { get; set; }
    private SpriteRenderer _spr;
    private void Awake()
    {
        _spr = GetComponent<SpriteRenderer>();
    }

    public void Start()
    {
        // Created in Start, so trigger callbacks that arrive before Start would see a null list.
        enemies = new List<EnemyBase>();
        // Starts fully transparent; ShowArea and HideArea fade only the alpha, over 0.5 seconds.
        HideArea();
    }

    public void ShowArea()
    {
        _spr.DOColor(new Color(1, 1, 1, 1), 0.5f);
    }

    public void HideArea()
    {
        _spr.DOColor(new Color(1, 1, 1, 0), 0.5f);
    }

    //The area keeps track of a list of enemies inside it, that way the cannon has a target to aim towards.
    public void OnTriggerStay2D(Collider2D hit)
    {
        EnemyBase enemy = hit.GetComponent<EnemyBase>();
        if (enemy)
        {
            // Destroyed enemies compare equal to null in Unity and are pruned here. The decrement
            // keeps the index on the element that shifted into the removed slot.
            for (int i = 0; i < enemies.Count; i++)
            {
                if (enemies[i] == null)
                {
                    enemies.RemoveAt(i);
                    i--;
                    continue;
                }
                if (enemy == enemies[i])
                    return;

            }
            // Added only if not already present, so the list holds each enemy once despite
            // repeated stay events.
            enemies.Add(enemy);
        }
    }
    //Removing the enemy from the list when it leaves the area, as well as any destroyed enemies.
    public void OnTriggerExit2D(Collider2D hit)
    {
        EnemyBase enemy = hit.GetComponent<EnemyBase>();
        if (enemy)
        {
            for (int i = 0; i < enemies.Count; i++)
            {
                // Same pruning as in the stay handler, so exits also clean up destroyed entries.
                if (enemies[i] == null)
                {
                    enemies.RemoveAt(i);
                    i--;
                    continue;
                }
                if (enemy == enemies[i])
                {
                    enemies.RemoveAt(i);
                    break;
                }

            }
        }
    }
}
