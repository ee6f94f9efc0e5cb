/*
 * Runs a disabler enemy's cast against a station. It picks a free station and claims it, then
 * fills a progress bar over CastTime while Casting is called each frame. It then disables the
 * station through a short coroutine and releases the claim. Start sets the cast, clean, range and
 * cooldown values from settings by player count, and Awake routes cast speed buffs and debuffs
 * into one shared timer multiplier. EnemySpecialistDisabler's states call GetStation to choose or
 * resume a target and Casting to advance it, while StopCast and RemoveTargetFromStation take down
 * the visuals and the claim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

#region EnemyCastDisable

public class EnemyCastDisable : MonoBehaviour
{
    private SpecialistDisablerEnemySettings settings;
    private EnemySpecialistDisabler EnemyBase { get; set; }

    public Transform ProgressBarHolder;
    /// <summary>
    /// Scale given back to the progress bar holder whenever a cast shows the bar; Start sets its x
    /// sign to match the sign of the enemy's x scale.
    /// </summary>
    Vector3 initialProgressBarHolderScale;

    public Transform ProgressBar;
    public GameObject StationTargetIndicatorPrefab;

    public float CastRange { get; set; }
    public float CastTime { get; set; }
    public float CastCooldown { get; set; }
    public float CleanTime { get; set; }
    public StationDisable Station { get; set; }
    public GameObject stationTargetIndicator { get; set; }

    /// <summary>
    /// Scales how fast castingTimer advances: 1 is normal speed, and BuffCastSpeed and
    /// DebuffCastSpeed change it by adding or subtracting.
    /// </summary>
    private float timerMultiplier;
    /// <summary>
    /// Full-width x scale of ProgressBar, read in Awake before any cast changes it; bar progress is
    /// drawn as a fraction of this value.
    /// </summary>
    private float finalBarScaleX;
    private float castingTimer;
    public float CooldownTimer { get; set; }
    private float initialTimerMultiplier = 1f;

    public Material DisabledMaterial;
    /// <summary>
    /// Set once the pre-release animation and sound have played, so they fire only once per cast;
    /// CastCoroutine clears it when it ends.
    /// </summary>
    bool changedAnimation;

    void Awake()
    {
        EnemyBase = GetComponent<EnemySpecialistDisabler>();
        EnemyBase.OnCastSpeedBuff.Add(new UnityAction<float>(BuffCastSpeed));
        EnemyBase.OnCastSpeedDebuff.Add(new UnityAction<float>(DebuffCastSpeed));

        // Instantiated without a parent, so the indicator is a root object placed by world
        // position, and RemoveTargetFromStation has to destroy it on its own.
        stationTargetIndicator = Instantiate(StationTargetIndicatorPrefab, Vector3.zero, Quaternion.identity);
        stationTargetIndicator.SetActive(false);

        timerMultiplier = initialTimerMultiplier;
        finalBarScaleX = ProgressBar.localScale.x;
    }
    void Start()
    {
        settings = (SpecialistDisablerEnemySettings)EnemyBase.settings;

        // A player count of 0 falls back to WaveManager's player number. Any other count, or a
        // fallback number outside 1 to 4, leaves all four values as they were.
        switch (GameManager.Instance.PlayersInfo.Count)
        {
            case 1:
                CastTime = settings.CastTime.Players1;
                CleanTime = settings.CleanTime.Players1;
                CastRange = settings.CastRange.Players1;
                CastCooldown = settings.CooldownTime.Players1;
                break;
            case 2:
                CastTime = settings.CastTime.Players2;
                CleanTime = settings.CleanTime.Players2;
                CastRange = settings.CastRange.Players2;
                CastCooldown = settings.CooldownTime.Players2;
                break;
            case 3:
                CastTime = settings.CastTime.Players3;
                CleanTime = settings.CleanTime.Players3;
                CastRange = settings.CastRange.Players3;
                CastCooldown = settings.CooldownTime.Players3;
                break;
            case 4:
                CastTime = settings.CastTime.Players4;
                CleanTime = settings.CleanTime.Players4;
                CastRange = settings.CastRange.Players4;
                CastCooldown = settings.CooldownTime.Players4;
                break;
            case 0:
                if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
                {
                    CastTime = settings.CastTime.Players1;
                    CleanTime = settings.CleanTime.Players1;
                    CastRange = settings.CastRange.Players1;
                    CastCooldown = settings.CooldownTime.Players1;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)
                {
                    CastTime = settings.CastTime.Players2;
                    CleanTime = settings.CleanTime.Players2;
                    CastRange = settings.CastRange.Players2;
                    CastCooldown = settings.CooldownTime.Players2;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)
                {
                    CastTime = settings.CastTime.Players3;
                    CleanTime = settings.CleanTime.Players3;
                    CastRange = settings.CastRange.Players3;
                    CastCooldown = settings.CooldownTime.Players3;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)
                {
                    CastTime = settings.CastTime.Players4;
                    CleanTime = settings.CleanTime.Players4;
                    CastRange = settings.CastRange.Players4;
                    CastCooldown = settings.CooldownTime.Players4;
                }
                break;
        }

        // Shifts the range by up to half a unit either way, so a setting of 6 ends up somewhere
        // from 5.5 to 6.5.
        float randomize = UnityEngine.Random.Range(-0.5f, 0.5f);
        CastRange += randomize;

        // The bar starts hidden; an enemy with a negative x scale gives the holder a mirrored x of
        // -1 for later casts.
        ProgressBarHolder.localScale = new Vector3(0f, 0f,0f);
        if (EnemyBase.transform.localScale.x < 0)
        {
            initialProgressBarHolderScale = new Vector3(-1f,1f,1f);
        }
        else
        {
            initialProgressBarHolderScale = new Vector3(1f,1f,1f);
        }
    }

    float GetCastRange()
    {
        float targetAreaX = 0f;
        RaycastHit2D[] hits;

        // Casts toward the gate and takes the x of the first TargetArea hit; with no hit, targetAreaX stays
        // 0 and the range is measured from x = 0.
        if (EnemyBase.castleGate.transform.localPosition.x > EnemyBase._tr.position.x)
        {
            hits = Physics2D.RaycastAll(EnemyBase._tr.localPosition, Vector2.right, Mathf.Infinity);
        }
        else
        {
            hits = Physics2D.RaycastAll(EnemyBase._tr.localPosition, Vector2.left, Mathf.Infinity);
        }

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].transform.GetComponent<TargetArea>())
            {
                targetAreaX = hits[i].transform.localPosition.x;
                break;
            }
        }

        float randomize = UnityEngine.Random.Range(-0.5f, 0.5f);
        // Example: a TargetArea at x 3 and the gate at x -5 give 8, then a random amount between
        // -0.5 and 0.5 is added.
        float finalRange = Mathf.Abs(targetAreaX - EnemyBase.castleGate.transform.localPosition.x) + randomize;
        return finalRange;
    }

    public void GetStation()
    {

        // Holding a station already means the cast is resumed: the state and visuals return, but
        // castingTimer and the bar width are not reset, so progress carries on.
        if (Station)
        {
            EnemyBase.ChangeState(EnemySpecialistDisabler.States.Casting);
            EnemyBase.ChangeAnimation(true);
            ProgressBarHolder.localScale = initialProgressBarHolderScale;
            stationTargetIndicator.SetActive(true);
        }
        else
        {
            // stationsInRange is the level's own list, not a copy; only cannonsInRange is new, and
            // only it has items removed.
            List<StationDisable> stationsInRange = LevelManager.Instance.DisableableStations;
            List<StationDisable> cannonsInRange = new List<StationDisable>();
            for (int i = 0; i < stationsInRange.Count; i++)
            {
                if (stationsInRange[i].GetComponent<Cannon>())
                {
                    cannonsInRange.Add(stationsInRange[i]);
                }
            }

            // Cannons are tried first in random order. A busy or disabled pick is removed, and i--
            // cancels the loop's increment, so i stays at 0 while the list shrinks. The loop ends
            // on the first free cannon or when none remain; for example, three cannons with two
            // busy need at most three draws.
            for (int i = 0; i < cannonsInRange.Count; i++)
            {
                int randomStation = Random.Range(0, cannonsInRange.Count);

                if (cannonsInRange[randomStation].IsBeingTargeted || cannonsInRange[randomStation].IsDisabled)
                {
                    cannonsInRange.RemoveAt(randomStation);
                    i--;
                    continue;
                }
                else
                {
                    TargetStation(cannonsInRange[randomStation]);
                    return;
                }
            }

            // With no free cannon, one random station of any kind gets a single try; if it is busy
            // or disabled, the enemy goes Idle with no station.
            int randomStationElse = Random.Range(0, stationsInRange.Count);

            if (stationsInRange[randomStationElse].IsBeingTargeted || stationsInRange[randomStationElse].IsDisabled)
            {
                Station = null;
                EnemyBase.ChangeState(EnemySpecialistDisabler.States.Idle);
                return;
            }

            TargetStation(stationsInRange[randomStationElse]);
        }
    }
    public void TargetStation(StationDisable station)
    {
        Station = station;
        // Claims the station so that other disablers' GetStation passes it over; the claim is
        // released in CastCoroutine or RemoveTargetFromStation.
        Station.IsBeingTargeted = true;
        // Empties the bar before the holder is shown, so a new cast starts at zero width.
        ProgressBar.localScale = new Vector3(0f, ProgressBar.localScale.y, ProgressBar.localScale.z);
        ProgressBarHolder.localScale = initialProgressBarHolderScale;

        stationTargetIndicator.transform.position = new Vector3(station.transform.position.x, station.transform.position.y, station.transform.position.z);

        stationTargetIndicator.SetActive(true);

        EnemyBase.ChangeState(EnemySpecialistDisabler.States.Casting);
        EnemyBase.ChangeAnimation(true);
        AudioManager.Instance.PlayEvent("Sp_Disabler_Cast", gameObject);
    }

    public void Casting()
    {
        if (Station)
        {
            // Example: with CastTime 4 and a multiplier of 1, castingTimer is 2 after 2 s and the
            // bar is half of finalBarScaleX; with a multiplier of 1.25 the bar fills in 3.2 s.
            castingTimer += Time.deltaTime * timerMultiplier;
            float newScaleX = finalBarScaleX * (castingTimer / CastTime);

            ProgressBar.localScale = new Vector3(newScaleX, ProgressBar.localScale.y, ProgressBar.localScale.z);

            // Switches the animation and plays the sound 1.1 s of timer before the end, for
            // example at 2.9 when CastTime is 4.
            if (castingTimer >= CastTime - 1.1f && !changedAnimation)
            {
                EnemyBase.ChangeAnimation(false);
                AudioManager.Instance.PlayEvent("Sp_Disabler_Puke", gameObject);
                changedAnimation = true;
            }

            // Completion zeroes castingTimer and restarts CooldownTimer from 0, then hides and
            // empties the bar for the next cast.
            if (castingTimer >= CastTime)
            {
                castingTimer = 0f;
                CooldownTimer = 0f;

                ProgressBarHolder.localScale = new Vector3(0f, 0f, 0f);
                ProgressBar.localScale = new Vector3(0f, ProgressBar.localScale.y, ProgressBar.localScale.z);

                // StartCoroutine runs only up to the coroutine's first yield, so the CleanTime
                // below is set on the station before DisableStation runs 0.3 s later; Station must
                // still point to this station when the coroutine resumes.
                StartCoroutine(CastCoroutine());

                Station.CleanTime = CleanTime;
                EnemyBase.ChangeState(EnemySpecialistDisabler.States.Idle);
            }
        }
    }

    public IEnumerator CastCoroutine()
    {
        // IsCast on the indicator is pulsed for 0.1 s. The station is disabled 0.2 s after that,
        // and the indicator stays visible for 0.4 s more.
        stationTargetIndicator.GetComponent<Animator>().SetBool("IsCast", true);
        yield return new WaitForSeconds(0.1f);
        stationTargetIndicator.GetComponent<Animator>().SetBool("IsCast", false);
        yield return new WaitForSeconds(0.2f);
        Station.DisabledMaterial = DisabledMaterial;
        Station.DisableStation();
        Station.IsBeingTargeted = false;
        // Clearing Station releases this enemy's hold, so the next GetStation looks for a new
        // target.
        Station = null;
        AudioManager.Instance.PlayEvent("Sp_Disabler_Vomit_Impact", gameObject);
        yield return new WaitForSeconds(0.4f);
        if (stationTargetIndicator != null)
        {
            stationTargetIndicator.SetActive(false);
        }
        changedAnimation = false;
    }

    //Speed Multipliers
    public void BuffCastSpeed(float value)
    {
        // Adds a percentage of the base of 1: a value of 25 gives 1.25, and a later debuff of 25
        // brings it back to exactly 1.
        timerMultiplier += initialTimerMultiplier * (value * 0.01f);
    }
    public void DebuffCastSpeed(float value)
    {
        timerMultiplier -= initialTimerMultiplier * (value * 0.01f);
    }
    /// <summary>
    /// Hides the bar and the indicator but keeps Station, its claim and castingTimer, so GetStation
    /// can resume the same cast.
    /// </summary>
    public void StopCast()
    {
        ProgressBarHolder.localScale = new Vector3(0f, 0f, 0f);

        if (stationTargetIndicator != null)
        {
            stationTargetIndicator.SetActive(false);
        }
    }
    /// <summary>
    /// Drops the claim so other disablers can target the station, and destroys the root-level
    /// indicator, which would otherwise stay in the scene.
    /// </summary>
    public void RemoveTargetFromStation()
    {
        if (Station != null)
        {
            Station.IsBeingTargeted = false;
        }

        if (stationTargetIndicator != null)
        {
            Destroy(stationTargetIndicator);
        }
    }
}

#endregion
