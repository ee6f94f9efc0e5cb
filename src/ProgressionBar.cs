/*
 * A timed bar that scales the bar's x from zero up to its starting width over Duration seconds
 * while IsActive, or back down when IsDepleting is set. When it reaches the end, it raises
 * OnProgressBarEvent and, if SelfDestruct is set, destroys its object. Otherwise IsActive stays
 * true, so the event fires again every frame until StopBar or DisableBar.
 */
using UnityEngine;
using UnityEngine.Events;

public class ProgressionBar : MonoBehaviour
{
    public event UnityAction OnProgressBarEvent;

    public GameObject barHolder;
    public Transform bar;

    /// <summary>
    /// Full width, read from the bar's scale in Awake before any scaling.
    /// </summary>
    private float finalBarScaleX;

    private float timer = 0.1f;

    public float Duration { get; set; }

    public bool IsActive { get; set; }

    public bool IsDepleting;

    public bool SelfDestruct;

    private void Awake()
    {
        finalBarScaleX = bar.localScale.x;
    }

    /// <summary>
    /// IsDepleting and Duration must be set before Start runs, because Start uses them to pick the
    /// starting point.
    /// </summary>
    void Start()
    {
        if (IsDepleting)
        {
            timer = Duration;
        }
        else
        {
            timer = 0;
        }
    }

    void Update()
    {
        if (IsActive)
        {
            if (!IsDepleting)
            {
                timer += Time.deltaTime;

                if (timer >= Duration)
                {
                    OnProgressBarEnd();
                }
            }
            else
            {
                timer -= Time.deltaTime;

                if (timer <= 0)
                {
                    OnProgressBarEnd();
                }
            }

            var updateScale = bar.localScale;
            // With a full width of 2 and Duration 4, timer 1 gives 2 * 0.25 = 0.5. A Duration of 0
            // makes this divide by zero.
            updateScale.x = finalBarScaleX * (timer / Duration);
            bar.localScale = updateScale;
        }
    }

    public void EnableBar()
    {
        barHolder.SetActive(true);
        IsActive = true;
        if (barHolder.GetComponent<Animator>())
        {
            barHolder.GetComponent<Animator>().enabled = true;
        }
    }

    public void StopBar()
    {
        IsActive = false;
        if (barHolder.GetComponent<Animator>())
        {
            barHolder.GetComponent<Animator>().enabled = false;
        }
    }

    public void ResetBar()
    {
        if (IsDepleting)
        {
            timer = Duration;
        }
        else
        {
            // A filling bar restarts at 0.1 s here rather than 0 as in Start, so with Duration 2
            // it shows 5% width.
            timer = 0.1f;
        }

        var updateScale = bar.localScale;
        updateScale.x = finalBarScaleX * (timer / Duration);
        bar.localScale = updateScale;
    }

    public void DisableBar()
    {
        barHolder.SetActive(false);
        IsActive = false;
        if (barHolder.GetComponent<Animator>())
        {
            barHolder.GetComponent<Animator>().enabled = false;
        }
    }

    public void OnProgressBarEnd()
    {
        OnProgressBarEvent?.Invoke();
        if (SelfDestruct)
        {
            Destroy(gameObject);
        }
    }
}
