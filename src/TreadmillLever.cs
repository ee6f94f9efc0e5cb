/*
 * Lever that reverses a group of treadmills and keeps the IsRight animation on itself and on its
 * linked levers in step with them. Each interaction toggles every listed treadmill's
 * RightDirection before calling its ChangeDirection. It then shows the first treadmill's new
 * direction on all the levers.
 */
using UnityEngine;
using UnityEngine.Events;

public class TreadmillLever : MonoBehaviour
{
    public Animator InputAnim;

    Interactable interactable;
    public Treadmill[] Treadmill;
    public TreadmillLever[] OtherLevers;
    Animator _anim;

    void Awake()
    {
        _anim = GetComponent<Animator>();
    }

    void Start()
    {
        interactable = GetComponent<Interactable>();
        interactable.OnInteraction = Interaction;
        interactable.OnHighlight += ShowInput;
        interactable.OnReturnToNormal += HideInput;

        // Treadmill must hold at least one entry, because the first one sets the direction shown
        // by every lever.
        ChangeDirection(Treadmill[0].RightDirection);
    }

    public void ShowInput()
    {
        InputAnim.GetComponent<SpriteRenderer>().enabled = true;
        InputAnim.SetBool("UpButton", true);
        InputAnim.gameObject.SetActive(true);
    }
    public void HideInput()
    {
        InputAnim.SetBool("UpButton", false);
        InputAnim.GetComponent<SpriteRenderer>().enabled = false;
    }

    void Interaction()
    {
        for (int i = 0; i < Treadmill.Length; i++)
        {
            // Each treadmill is toggled on its own, so treadmills that start in opposite
            // directions stay opposite, while the levers show only the first one.
            Treadmill[i].RightDirection = !Treadmill[i].RightDirection;
            Treadmill[i].ChangeDirection();
        }

        for (int i = 0; i < OtherLevers.Length; i++)
        {
            OtherLevers[i].ChangeDirection(Treadmill[0].RightDirection);
        }

        ChangeDirection(Treadmill[0].RightDirection);
    }

    public void ChangeDirection(bool isRight)
    {
        _anim.SetBool("IsRight", isRight);
    }

    void OnTriggerStay2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerInteractions>())
        {
            PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
            // There is no cooldown, so the lever is offered on every physics step while the player
            // is inside the trigger.
            player.CheckInteractivity(interactable, true);
        }
    }

    void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerInteractions>())
        {
            PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
            player.RemoveInteractivity(interactable, true);
        }
    }
}
