/*
 * Runs a transmuter enemy that walks until it is within CastRange of the castle gate on local x.
 * It then idles while EnemyCastTransmute's cooldown timer fills, asking for an enemy target on
 * arrival and on each Idle frame once the timer passes CastCooldown. Casting, entered only through
 * ChangeState, calls Cast every frame. A stun stops the cast and returns to Walk when it ends, and
 * death first releases the target enemy.
 */
using UnityEngine;
using DG.Tweening;

public class EnemySpecialistTransmuter : EnemyBase
{
    public enum States { Walk, Stunned, Idle, Dead, Cheer, Casting }
    /// <summary>
    /// The state starts as Walk, the first enum member.
    /// </summary>
    private States currentState;
    
    private EnemyCastTransmute transmute;
    private EnemyMovementWalk movement;
    private EnemyIdleStun idleStun;

    public override void Start()
    {
        base.Start();
        
    }

    public override void Awake()
    {
        type = EnemyType.SpecialistTransmuter;
        settings = Resources.Load<SpecialistCastEnemySettings>("Settings/Enemies/Specialist Transmuter");
        transmute = GetComponent<EnemyCastTransmute>();
        movement = GetComponent<EnemyMovementWalk>();
        idleStun = GetComponent<EnemyIdleStun>();
        base.Awake();
    }

    public override void Update()
    {
        base.Update();
        switch (currentState)
        {
            case States.Walk:
                movement.Walk();
                // Only horizontal distance counts: with the gate at x 0 and a CastRange of 2.5,
                // the enemy stops at 2.4 but not at 2.6.
                if (Mathf.Abs(_tr.localPosition.x - castleGate.transform.localPosition.x) <= transmute.CastRange)
                {
                    _rb2D.velocity = Vector2.zero;
                    currentState = States.Idle;
                    transmute.GetEnemyTarget();
                }
                break;
            case States.Idle:
                // CooldownTimer is not reset in this class, so the request repeats on every Idle
                // frame while the timer stays above CastCooldown.
                transmute.CooldownTimer += Time.deltaTime;
                if(transmute.CooldownTimer > transmute.CastCooldown)
                {
                    transmute.GetEnemyTarget();
                }
                break;
            case States.Casting:
                transmute.Cast();
                break;
            case States.Stunned:
                if (idleStun.StunEnd)
                {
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

    /// <summary>
    /// This is public so other components can set any state, Casting included.
    /// </summary>
    public void ChangeState(States nextState)
    {
        currentState = nextState;
    }

    public void SetAnimation(bool isCasting)
    {
        _anim.SetBool("IsCasting", isCasting);
    }

    public override void Stunned(float stunTime)
    {
        _rb2D.velocity = Vector2.zero;
        base.Stunned(stunTime);
        currentState = States.Stunned;
        _anim.SetBool("IsStunned", true);
        // StopCast interrupts any transmutation in progress.
        transmute.StopCast();
    }

    public override void OnDeath()
    {
        // The target is released before the base death handling runs.
        transmute.RemoveTargetEnemy();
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
        // Cheer clears the casting and stun flags but leaves IsDead unchanged.
        _anim.SetBool("IsCasting", false);
        _anim.SetBool("IsStunned", false);
        _anim.SetBool("IsCheer", true);
    }

    public override void DamageTaken(BulletDamage bullet)
    {
        base.DamageTaken(bullet);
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
