/*
 * Collects the BoxCollider2D of each direct child on Start so callers can turn collisions between
 * one collider and all of those platforms on or off at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stair : MonoBehaviour
{
    public List<BoxCollider2D> platformers = new List<BoxCollider2D>();

    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Only direct children are checked, and a child without a BoxCollider2D is skipped.
            if (transform.GetChild(i).GetComponent<BoxCollider2D>())
            {
                platformers.Add(transform.GetChild(i).GetComponent<BoxCollider2D>());
            }
        }
    }

    public void IgnoreCollision(Collider2D col, bool ignore)
    {
        for (int i = 0; i < platformers.Count; i++)
        {
            Physics2D.IgnoreCollision(col, platformers[i], ignore);
        }
    }
}
