/*
 * Turns PlayerInput readings into Rigidbody2D velocity and Animator parameters for walking,
 * jumping and stair climbing. Update runs the ground check, tracks the rising and falling phases
 * of a jump and starts jumps. FixedUpdate handles walking, facing and stairs. IsGrounded,
 * IsJumping, IsJumpTransition and IsClimbingStairs carry state between these passes. Climbing sets
 * gravity to zero, snaps the body to the stair's x and turns off collision with that stair;
 * LeaveStairs restores gravity and collision.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PlayerBase))]

public class PlayerMovement : MonoBehaviour
{
    private PlayerBase PlayerBase;
    private bool IsGrounded;
    private bool IsJumpTransition;
    private bool IsJumping;
    private bool IsAboveStairs;
    public bool IsClimbingStairs;
    private Stair currentStair;
    public float previousPosY;
    public LayerMask groundLayer;
    public LayerMask stairLayer;
    private Rewired.Player rewiredPlayer;

    public float HorizontalSpeedMultiplier { get; set; }
    public float VerticalSpeed { get; set; }
    public float JumpForce { get; set; }
    public float HorizontalSpeed { get; set; }
    public float VerticalInput { get; set; }
    public float WalkSfxTimer { get; set; }

    private void Awake()
    {
        PlayerBase = GetComponent<PlayerBase>();

        // The speeds come from PlayerBase.Settings, which must be assigned before Awake runs.
        HorizontalSpeedMultiplier = PlayerBase.Settings.MoveSpeed;
        VerticalSpeed = PlayerBase.Settings.ClimbSpeed;
        JumpForce = PlayerBase.Settings.JumpHeight;
}

    private void Start()
    {
        rewiredPlayer = PlayerBase.RewiredPlayer;
    }

    private void Update()
    {
        // Runs before the pause check, so grounded and jump state stay current even while
        // deactivated or paused.
        CheckGround();

        if (PlayerBase.IsDeactivated || PlayerBase.GameIsPaused)
        {
            return;
        }

        if (IsJumping)
        {
            // Once the height stops rising (3.2 last frame, 3.2 or less now) the falling animation
            // starts, and IsJumpTransition keeps this to once per jump.
            if (transform.position.y <= previousPosY && !IsJumpTransition)
            {
                PlayerBase.Animator.SetBool("IsJumpTransition", true);
                PlayerBase.Animator.SetBool("IsJumpDown", true);
                IsJumpTransition = true;
            }

            previousPosY = transform.position.y;
        }

        GetInput();
    }

    private void FixedUpdate()
    {
        if (PlayerBase.IsDeactivated || PlayerBase.GameIsPaused)
        {
            return;
        }

        ProcessRigidbodyInput();
    }

    private void ProcessRigidbodyInput()
    {
        if (PlayerBase.InputBlocked)
        {
            return;
        }

        // Stored on every unblocked step, even without walking, for ThrowDirection to read.
        HorizontalSpeed = PlayerBase.PlayerInput.GetJoystickAxisX * HorizontalSpeedMultiplier;
        VerticalInput = PlayerBase.PlayerInput.GetJoystickAxisY;

        // A dead zone of 0.3: smaller stick values keep the current facing.
        if (PlayerBase.PlayerInput.GetJoystickAxisX > 0.3f)
        {
            PlayerBase.SpriteRenderer.flipX = false;
        }
        else if (PlayerBase.PlayerInput.GetJoystickAxisX < -0.3f)
        {
            PlayerBase.SpriteRenderer.flipX = true;
        }

        if (IsClimbingStairs)
        {
            PlayerBase.Animator.SetFloat("Stairs", VerticalInput);
        }

        // Walking needs at least 0.5 of stick; below that only the Walk parameter is zeroed and
        // the x velocity is left as it was.
        if (Mathf.Abs(PlayerBase.PlayerInput.GetJoystickAxisX) >= .5f)
        {
            // Returning here also skips the stair handling below for this step.
            if (GameManager.Instance.AllPlayersInputBlock)
            {
                return;
            }

            PlayerBase.Rigidbody.velocity = new Vector2(HorizontalSpeed, PlayerBase.Rigidbody.velocity.y);
            PlayerBase.Animator.SetFloat("Walk", PlayerBase.PlayerInput.GetJoystickAxisX);
        }
        else
        {
            PlayerBase.Animator.SetFloat("Walk", 0f);
        }

        // A firm sideways push of 0.8 or more while on a stair hops off it with the jump animation
        // and sideways speed.
        if (Mathf.Abs(PlayerBase.PlayerInput.GetJoystickAxisX) >= .8f)
        {
            if (GameManager.Instance.AllPlayersInputBlock)
            {
                return;
            }

            if (IsClimbingStairs)
            {
                if (PlayerBase.Rigidbody.velocity.y < .2f)
                {
                    PlayerBase.Animator.SetBool("IsJumpTransition", true);
                }

                PlayerBase.Animator.SetBool("IsJump", true);
                PlayerBase.Rigidbody.velocity = new Vector2(HorizontalSpeed, PlayerBase.Rigidbody.velocity.y);
                LeaveStairs();
                IsJumping = true;
                IsJumpTransition = false;
            }
        }

        if (VerticalInput > 0.5f)
        {
            // The 0.1-unit downward ray from the body's origin must touch stairLayer; with no hit,
            // climbing ends.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, .1f, stairLayer);

            if (hit.collider == null)
            {
                LeaveStairs();
                return;
            }
            else if (hit.transform.GetComponent<Stair>() != null)
            {
                currentStair = hit.transform.GetComponent<Stair>();
                PlayerBase.Rigidbody.velocity = new Vector2(0, VerticalSpeed);
                PlayerBase.Rigidbody.gravityScale = 0;
                IsClimbingStairs = true;

                currentStair.IgnoreCollision(PlayerBase.Collider2D, true);

                // Centering on the stair's x keeps the body lined up while it moves with gravity
                // off.
                transform.position = new Vector3(currentStair.transform.position.x, transform.position.y, transform.position.z);

                PlayerBase.Animator.SetBool("IsStairs", true);
                PlayerBase.Animator.SetBool("IsJump", false);
            }
        }
        else if (VerticalInput < -0.5f)
        {
            // The descending probe starts 0.5 lower than the climbing probe.
            RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(0, -0.5f, 0), Vector2.down, .1f, stairLayer);

            if (hit.collider == null)
            {
                LeaveStairs();
                return;
            }
            else if (hit.transform.GetComponent<Stair>() != null)
            {
                currentStair = hit.transform.GetComponent<Stair>();
                PlayerBase.Rigidbody.velocity = new Vector2(0, -VerticalSpeed);
                PlayerBase.Rigidbody.gravityScale = 0;
                IsClimbingStairs = true;

                currentStair.IgnoreCollision(PlayerBase.Collider2D, true);

                transform.position = new Vector3(currentStair.transform.position.x, transform.position.y, transform.position.z);

                SfxStairsDown();
            }

            // These flags are set even when the probe hits something without a Stair component.
            PlayerBase.Animator.SetBool("IsJump", false);
            PlayerBase.Animator.SetBool("IsStairs", true);
        }
        else if (IsClimbingStairs)
        {
            PlayerBase.Rigidbody.velocity = Vector2.zero;
            StopAllStairsSounds();
        }
    }

    private void LeaveStairs()
    {
        IsClimbingStairs = false;
        // Restores the gravity that PlayerBase stored in Awake.
        PlayerBase.ResetGravityScale();

        if (currentStair != null)
        {
            currentStair.IgnoreCollision(PlayerBase.Collider2D, false);
            currentStair = null;
        }

        StopAllStairsSounds();

        PlayerBase.Animator.SetBool("IsStairs", false);
    }

    private void GetInput()
    {
        if (PlayerBase.InputBlocked)
        {
            return;
        }

        // Jumps only from the ground, replacing the vertical velocity with JumpForce and keeping
        // the horizontal one.
        if (PlayerBase.PlayerInput.GetJumpButton && IsGrounded)
        {
            PlayerBase.Rigidbody.velocity = new Vector2(PlayerBase.Rigidbody.velocity.x, JumpForce);
            PlayerBase.Animator.SetBool("IsJump", true);

            StartCoroutine(JumpAnimationDelay());
        }
    }

    /// <summary>
    /// IsJumping is set 0.1 s late because, if set at once, the next CheckGround would still see
    /// ground and clear the jump flags straight away.
    /// </summary>
    private IEnumerator JumpAnimationDelay()
    {
        yield return new WaitForSeconds(0.1f);
        IsJumping = true;
    }

    private void CheckGround()
    {
        // A horizontal ray starting 0.2 left of center and 0.5 below, 0.4 long, so it covers 0.2
        // either side of center.
        Vector3 rayPosition = new Vector3(transform.position.x - 0.2f, transform.position.y - .5f, transform.position.z);
        Debug.DrawRay(rayPosition, Vector2.right * .4f, Color.red);

        if (Physics2D.Raycast(rayPosition, Vector2.right, .4f, groundLayer))
        {
            IsGrounded = true;

            if (IsJumping)
            {
                PlayerBase.Animator.SetBool("IsJump", false);
                PlayerBase.Animator.SetBool("IsJumpTransition", false);
                PlayerBase.Animator.SetBool("IsJumpDown", false);
                IsJumpTransition = false;
                IsJumping = false;
            }
        }
        else
        {
            IsGrounded = false;
            // Leaving the ground any way, including walking off a ledge, counts as jumping and
            // shows the falling animation.
            IsJumping = true;
            PlayerBase.Animator.SetBool("IsJumpTransition", true);
            PlayerBase.Animator.SetBool("IsJumpDown", true);
        }
    }

    public void PlaySfxWalk()
    {
        // The two dog characters use their own footstep event.
        string eventName = (PlayerBase.Character == CharacterId.Bidu || 
            PlayerBase.Character == CharacterId.Floquinho) ? "Dog_Walk" : "All_Walk";

        AudioManager.Instance.PlayEvent(eventName, gameObject);
    }

    public void PlaySfxJump()
    {
        AudioManager.Instance.PlayEvent("All_Jump_IN", gameObject);
    }

    public void PlaySfxLand()
    {
        AudioManager.Instance.PlayEvent("All_Jump_OUT", gameObject);
    }

    public void SfxStairsUp()
    {
        AudioManager.Instance.PlayEvent("All_Stairs_Up", gameObject);
    }

    /// <summary>
    /// Non-null while the descending sound runs, so the per-step call from ProcessRigidbodyInput
    /// starts it only once; StopAllStairsSounds resets it.
    /// </summary>
    private uint? _stairsDownLoop;
    private void SfxStairsDown()
    {
        if (_stairsDownLoop == null)
        {
            _stairsDownLoop = AudioManager.Instance.PlayEvent("All_Stairs_Down", gameObject);
        }
    }

    public void StopAllStairsSounds()
    {
        AudioManager.Instance.StopEvent("All_Stairs_Up", gameObject);
        AudioManager.Instance.StopEvent("All_Stairs_Down", gameObject);
        _stairsDownLoop = null;
    }
}
