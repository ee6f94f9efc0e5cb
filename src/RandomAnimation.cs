/*
 * Plays a random animation at random intervals: every TimeRangeMin to TimeRangeMax seconds it sets
 * RandomAnim to a value from 0 to RandomAnimationsCount minus 1 and fires AnimTrig.
 */
using UnityEngine;

public class RandomAnimation : MonoBehaviour
{
    private Animator anim;

    public int RandomAnimationsCount;
    private int animationInt;

    private float randomTime;
    private float timer;

    public float TimeRangeMin = 10f;
    public float TimeRangeMax = 15f;

    private bool isTimerRunning = true;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        randomTime = Random.Range(TimeRangeMin, TimeRangeMax);
    }

    private void Start()
    {

    }

    private void Update()
    {
        if (isTimerRunning)
        {
            timer += Time.deltaTime;

            if (timer >= randomTime)
            {
                timer = 0f;
                randomTime = Random.Range(TimeRangeMin, TimeRangeMax);

                // Integer Random.Range excludes the maximum, so a count of 3 gives 0, 1 or 2.
                animationInt = Random.Range(0, RandomAnimationsCount);
                anim.SetInteger("RandomAnim", animationInt);
                anim.SetTrigger("AnimTrig");
            }
        }

    }
}
