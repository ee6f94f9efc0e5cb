/*
 * Runs a disabler enemy that walks toward the castle gate until it is within CastRange. It then
 * waits in Idle while EnemyCastDisable's cooldown timer fills, asking for a station on arrival and
 * whenever the timer passes CastCooldown. Casting, entered only through ChangeState, calls the
 * cast component every frame. A stun interrupts the cast, and death releases the station target
 * first.
 */
using UnityEngine;
using DG.Tweening;

public class EnemySpecialistDisabler : EnemyBase
{
    public enum States { Walk, Stunned, Idle, Dead, Cheer, Casting }
    private States currentState;

    private EnemyMovementWalk movement;
    private EnemyIdleStun idleStun;
    private EnemyCastDisable disable;

    public override void Awake()
    {
        type = EnemyType.SpecialistDisabler;
        settings = Resources.Load<SpecialistDisablerEnemySettings>("Settings/Enemies/Specialist Disabler");
        movement = GetComponent<EnemyMovementWalk>();
        idleStun = GetComponent<EnemyIdleStun>();
        disable = GetComponent<EnemyCastDisable>();
        base.Awake();
        
    }
    public override void Start()
    {
        base.Start();
    }
    public override void Update()
    {
        base.Update();
        switch (currentState)
        {
            case States.Walk:
                movement.Walk();
                // Only local x distance is measured: with the gate at 0 and a CastRange of 2.5,
                // the enemy stops at 2.4.
                if (Mathf.Abs(_tr.localPosition.x - castleGate.transform.localPosition.x) <= disable.CastRange)
                {
                    _rb2D.velocity = Vector2.zero;
                    currentState = States.Idle;
                    disable.GetStation();
                }
                break;
            case States.Idle:
                // This class never resets CooldownTimer, so once it passes CastCooldown,
                // GetStation is called on every Idle frame.
                disable.CooldownTimer += Time.deltaTime;
                if(disable.CooldownTimer > disable.CastCooldown)
                {
                    disable.GetStation();
                }
                break;
            case States.Casting:
                disable.Casting();
                break;
            case States.Stunned:
                if (idleStun.StunEnd)
                {
                    // Going back to Walk re-runs the range check, which calls GetStation again on
                    // arrival.
                    currentState = States.Walk;
                }
                break;
            case States.Cheer:
                break;
            case States.Dead:
                DeathTimer += Time.deltaTime;
                _col.enabled = false;
                if (DeathTimer >= 1.0f)
                {
                    Destroy(gameObject);
                }
                break;
        }
    }
    public override void Stunned(float stunTime)
    {
        _rb2D.velocity = Vector2.zero;
        base.Stunned(stunTime);
        // StopCast ends any cast in progress, and Update then waits for StunEnd before walking
        // again.
        currentState = States.Stunned;
        disable.StopCast();
        _anim.SetBool("IsStunned", true);
    }
    public override void OnDeath()
    {
        // The station target is released before the base death handling runs.
        disable.RemoveTargetFromStation();
        _rb2D.velocity = Vector2.zero;
        currentState = States.Dead;
        _anim.SetBool("IsDead", true);
        _anim.SetBool("IsStunned", false);
        StopAllCoroutines();
        base.OnDeath();
    }

    public override void Cheer()
    {
        base.Cheer();
        currentState = States.Cheer;
        _rb2D.velocity = Vector2.zero;
        _anim.SetBool("IsCasting", false);
        _anim.SetBool("IsStunned", false);
        _anim.SetBool("IsDead", false);
        _anim.SetBool("IsCheer", true);
    }

    public override void DamageTaken(BulletDamage bullet)
    {
        base.DamageTaken(bullet);
        // Any velocity left after the base has handled the hit is cleared.
        _rb2D.velocity = Vector2.zero;
    }

    /// <summary>
    /// This is public so other components can set any state, Casting included.
    /// </summary>
    public void ChangeState(States nextState)
    {
        currentState = nextState;
    }

    public void ChangeAnimation(bool isCasting)
    {
        _anim.SetBool("IsCasting", isCasting);
    }

    public void Reset()
    {
        // Editor defaults: a trigger collider of radius 0.2, no gravity and fixed rotation.
        CircleCollider2D col = GetComponent<CircleCollider2D>();
        col.radius = .2f;
        col.isTrigger = true;
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        rb.freezeRotation = true;
    }
}
