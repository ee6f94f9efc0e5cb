/*
 * Lets a player pull a lever that moves each linked cannon to the next target area, rotation and
 * launch velocity in its list, wrapping back to the first entry after the last. Awake loads the
 * castle settings for the cooldown and hooks the lever's handlers into the Interactable. Start
 * appends each cannon's current state to its lists so the starting position is one of the stops.
 * After a pull, isDisable blocks further pulls and takes interactivity away from players in the
 * trigger until Update has run out the cooldown.
 */
using UnityEngine;

/// <summary>
/// Inherits MonoBehaviour
/// Script dedicated to the CannonLever class
/// </summary>
[RequireComponent(typeof(Interactable))]
public class CannonLever : MonoBehaviour
{
    //--------------------------------------------------------------- Components -------------------------------------------------------
    private Interactable interactable;
    /// <summary>
    /// transitionDuration serves as the lever cooldown and is also the duration passed to each
    /// Cannon.ChangeTarget, so the two always have the same value.
    /// </summary>
    private CastleSettings settings;
    private Animator _anim;

    //--------------------------------------------------- Lever properties -------------------------------------------------------------
    public bool isDisable { get; set; }
    private float transitionDuration; //The CD of the cannon lever
    private float timer; //Timer of the CD
    public Animator InputAnim;

    //----------------------------------------------- Buffer for the target areas  -----------------------------------------------------
    public CannonLeverInfo[] CannonsInfo;

    // Initializing all components values
    private void Awake()
    {
        settings = Resources.Load<CastleSettings>("Settings/Castle Settings");
        interactable = GetComponent<Interactable>();
        // OnInteraction is assigned with '=', which replaces any earlier handler, while the
        // highlight handlers are added with '+='.
        interactable.OnInteraction = Interaction;
        interactable.OnHighlight += ShowInput;
        interactable.OnReturnToNormal += HideInput;
        transitionDuration = settings.CannonTransitionDuration;

        _anim = GetComponent<Animator>();
    }

    //Add the initial target Areas of the cannon components, so that we can easily get back to our original state
    private void Start()
    {
        // For example, with A and B set in the inspector and a cannon currently aiming at C,
        // TargetAreas becomes [A, B, C], and the pulls then cycle C to A, A to B, and B to C.
        foreach (CannonLeverInfo cannonInfo in CannonsInfo)
        {
            cannonInfo.TargetAreas.Add(cannonInfo.Cannon.CannonBase.TargetArea);
            // eulerAngles.z is the cannon's current angle in degrees, from 0 to 360.
            cannonInfo.Rotations.Add(cannonInfo.Cannon.transform.eulerAngles.z);
            cannonInfo.Velocities.Add(new Vector2(cannonInfo.Cannon.CannonBase.V0x, cannonInfo.Cannon.CannonBase.V0y));
        }

    }
    //Update the timer if disabled
    void Update()
    {
        if (isDisable) {
            timer += Time.deltaTime;

            // The timer is reset to zero so that the next cooldown starts fresh.
            if (timer >= transitionDuration) {
                timer = 0;

                isDisable = false;
            }
        }
    }

    public void ShowInput()
    {
        InputAnim.GetComponent<SpriteRenderer>().enabled = true;
        InputAnim.SetBool("UpButton", true);
        InputAnim.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlike ShowInput, this leaves the InputAnim object active and only hides its renderer.
    /// </summary>
    public void HideInput()
    {
        InputAnim.SetBool("UpButton", false);
        InputAnim.GetComponent<SpriteRenderer>().enabled = false;
    }

    //Interact with the cannon and change the values that we need it to change, velocity and target area
    private void Interaction()
    {
        if (!isDisable)
        {
            for (int i = 0; i < CannonsInfo.Length; i++)
            {
                Cannon tempCannon = CannonsInfo[i].Cannon; 
                CannonBase tempCannonBase = tempCannon.CannonBase;
                // The three lists must be the same length and line up by index, because Rotations
                // and Velocities are read at the index where TargetAreas matched. If the cannon's
                // current target is in none of the entries, that cannon is left unchanged.
                for (int j = 0; j < CannonsInfo[i].TargetAreas.Count; j++)
                {
                    if (tempCannonBase.TargetArea == CannonsInfo[i].TargetAreas[j])
                    {
                        if (j == CannonsInfo[i].TargetAreas.Count - 1)
                        {
                            tempCannon.ChangeTarget(CannonsInfo[i].TargetAreas[0], CannonsInfo[i].Rotations[0],
                            transitionDuration, new Vector2(CannonsInfo[i].Velocities[0].x, CannonsInfo[i].Velocities[0].y));
                            break;
                        }
                        else
                        {
                            tempCannon.ChangeTarget(CannonsInfo[i].TargetAreas[j + 1], CannonsInfo[i].Rotations[j + 1],
                            transitionDuration, new Vector2(CannonsInfo[i].Velocities[j + 1].x, CannonsInfo[i].Velocities[j + 1].y));
                            break;
                        }
                    }
                }
            }

            LeverChangeDirection();
            isDisable = true;
            AudioManager.Instance.PlayEvent("Cannon_Lever", gameObject);
        }
    }

    public void LeverChangeDirection()
    {
        // Each pull flips the IsRight animator flag, so the lever sprite switches sides.
        _anim.SetBool("IsRight", !_anim.GetBool("IsRight"));
    }

    //Does the settle down for the interactivity of incoming players
    private void OnTriggerStay2D(Collider2D hit)
    {
        PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
        if (player)
        {
            // While the cooldown runs, players standing in the trigger lose interactivity on every
            // physics step and get it back once isDisable clears.
            if(this.isDisable)
                player.RemoveInteractivity(interactable, true);
            else
                player.CheckInteractivity(interactable, true);
        }
    }
    void OnTriggerExit2D(Collider2D hit)
    {
        PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
        if (player)
            player.RemoveInteractivity(interactable, true);
    }
}
