/*
 * Runs a buffer enemy that patrols each frame until it is stunned, cheering or dead, while its
 * EnemyPassiveBuff component holds the buff. A stun returns it to Patrol once EnemyIdleStun
 * reports the stun over. Death waits one second before destroying the object.
 */
using UnityEngine;
using DG.Tweening;

public class EnemySpecialistBuffer : EnemyBase
{
    private enum States { Patrol, Stunned, Dead, Cheer, None }
    /// <summary>
    /// The state starts as Patrol, the first enum member. Cheer and None have no Update case, so
    /// they halt all behaviour.
    /// </summary>
    private States currentState;

    private EnemyMovementPatrol movement;
    private EnemyIdleStun idleStun;
    private EnemyPassiveBuff passiveBuff;

    private float idleTimer;

    public override void Awake()
    {
        type = EnemyType.SpecialistBuffer;
        settings = Resources.Load<SpecialistBuffEnemySettings>("Settings/Enemies/Specialist Buffer");
        movement = GetComponent<EnemyMovementPatrol>();
        idleStun = GetComponent<EnemyIdleStun>();
        passiveBuff = GetComponent<EnemyPassiveBuff>();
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
            case States.Patrol:
                movement.Patrol();
                break;
            case States.Stunned:
                {
                    if (idleStun.StunEnd)
                    {
                        currentState = States.Patrol;
                    }
                }
                break;
            case States.Dead:
                // The collider is switched off for the second before destruction.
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
    /// Any bullet hit removes its buff at once; the hit kills it, through the base's OnDeath, only
    /// when its last hit point goes.
    /// </summary>
    public override void DamageTaken(BulletDamage bullet)
    {
        base.DamageTaken(bullet);
        // This switches Update to the death countdown once hit points reach zero or below.
        if (HitPoints <= 0)
        {
            currentState = States.Dead;
        }
        // The buff is disabled even on the killing hit, after the state change.
        passiveBuff.DisableBuff();
    }

    public override void Stunned(float stunTime)
    {
        _rb2D.velocity = Vector2.zero;
        base.Stunned(stunTime);
        // Patrol stops until idleStun.StunEnd turns true.
        currentState = States.Stunned;
        _anim.SetBool("IsStunned", true);
    }

    public override void Cheer()
    {
        base.Cheer();
        currentState = States.Cheer;
        _rb2D.velocity = Vector2.zero;
        _anim.SetBool("IsStunned", false);
        _anim.SetBool("IsDead", false);
        _anim.SetBool("IsCheer", true);
    }

    public override void OnDeath()
    {
        // The enemy leaves LevelManager's list before its motion is cleared and the dead animation
        // is set; base.OnDeath runs last.
        LevelManager.Instance.RemoveEnemySpawnerIdList(SpawnerId, this);
        _rb2D.velocity = Vector2.zero;
        currentState = States.Dead;
        _rb2D.velocity = Vector2.zero;
        _anim.SetBool("IsDead", true);
        _anim.SetBool("IsStunned", false);
        StopAllCoroutines();

        base.OnDeath();
    }

    public void Reset()
    {
        CircleCollider2D col = GetComponent<CircleCollider2D>();
        col.radius = .2f;
        // Editor defaults: a trigger collider of radius 0.2, no gravity and fixed rotation.
        col.isTrigger = true;
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        rb.freezeRotation = true;
    }
}
