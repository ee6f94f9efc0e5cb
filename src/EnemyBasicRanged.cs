/*
 * Drives a basic ranged enemy through a state machine polled each Update. After Spawn's hop it
 * walks until it is in attack range of the castle gate. It then alternates Idle and Attack through
 * EnemyAttackRanged's AttackEnd flag, and it also handles stun, cheer and death. Transmute swaps
 * it after a delay for an advanced ranged enemy that carries over any remaining stun. LevelManager
 * holds it by spawner id from Start until death or transmutation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(EnemyAttackRanged))]
[RequireComponent(typeof(EnemyMovementWalk))]
public class EnemyBasicRanged : EnemyBase
{
    private enum States
    {
        Walk,
        Attack,
        Idle,
        Stunned,
        Dead,
        Cheer,

        Spawn,
        None
    }

    /// <summary>
    /// The state defaults to Walk, the first enum member, until Spawn or another call changes it.
    /// </summary>
    private States currentState;
    private EnemyAttackRanged attack;
    private EnemyMovementWalk movement;
    private EnemyIdleStun idleStun;

    private float idleTimer;

    public GameObject AdvancedRangedPrefab;

    public override void Awake()
    {
        type = EnemyType.BasicRanged;
        settings = Resources.Load<BaseEnemySettings>("Settings/Enemies/Basic Ranged");
        attack = GetComponent<EnemyAttackRanged>();
        movement = GetComponent<EnemyMovementWalk>();
        idleStun = GetComponent<EnemyIdleStun>();
        attack.EnemyBase = this;
        base.Awake();
    }

    public override void Start()
    {
        LevelManager.Instance.AddEnemySpawnerIdList(SpawnerId, this);
        base.Start();
    }

    public override void Update()
    {
        base.Update();

        switch (currentState)
        {
            case States.Walk:
                movement.Walk();
                // Only horizontal distance counts: with the gate at x 0 and a range of 3.0, the
                // enemy keeps walking at 3.1 and stops at 2.9.
                if (Mathf.Abs(transform.position.x - castleGate.transform.position.x) <= attack.AttackRange)
                {
                    _rb2D.velocity = Vector2.zero;
                    currentState = States.Idle;
                    _anim.SetBool("IsIdle", true);
                    
                }
                break;
            case States.Attack:
                // Idle clears AttackEnd just before switching here, so each visit starts exactly
                // one attack, and the state goes back to Idle at once.
                if (!attack.AttackEnd)
                {
                    attack.Attack();
                }
                currentState = States.Idle;
                break;
            case States.Idle:
                // The timer runs only while no attack is in progress. With AttackDelay 1.5 and a
                // 0.5 animation delay, a new attack starts every 2.0 s.
                if (attack.AttackEnd)
                {
                    idleTimer += Time.deltaTime;
                    if (idleTimer >= attack.AttackDelay)
                    {
                        idleTimer = 0;
                        attack.AttackEnd = false;
                        currentState = States.Attack;
                    }
                }
                break;
            case States.Stunned:
                // Walk re-checks the range on the next frame, so an enemy stunned at the gate goes
                // straight back to Idle.
                if (idleStun.StunEnd)
                {
                    currentState = States.Walk;
                }
                break;
            case States.Cheer:
                break;
            case States.Dead:
                // The collider is off, so no more hits register during the one second before the
                // object is destroyed.
                DeathTimer += Time.deltaTime;
                _col.enabled = false;
                if (DeathTimer >= 1.0f)
                {
                    Destroy(gameObject);
                }
                break;
        }
    }

    public void Spawn()
    {
        currentState = States.Spawn;
        StartCoroutine(SpawnCoroutine());
    }

    IEnumerator SpawnCoroutine()
    {
        float randomX = 0f;
        float randomXrange = 0.5f;
        // The sideways offset, up to 0.5, has the opposite sign to the gate's side, so the hop
        // moves away from the gate.
        if (castleGate.transform.position.x > _tr.position.x)
        {
            randomX = Random.Range(-randomXrange, 0f);
        }
        else
        {
            randomX = Random.Range(0f, randomXrange);
        }
        float randomY = Random.Range(-0.2f, 0.2f);
        float randomForce = Random.Range(1.5f, 2.5f);

        float originalY = _tr.position.y;
        _tr.DOLocalMoveX(_tr.position.x + randomX, 0.9f);
        // The enemy rises 1.5 to 2.5 over 0.35 s. The delayed tween then drops it to within 0.2 of
        // its starting height over the next 0.35 s, and the delay keeps the two Y tweens from
        // overlapping.
        _tr.DOLocalMoveY(_tr.position.y + randomForce, 0.35f).SetEase(Ease.OutQuad);
        _tr.DOLocalMoveY(originalY - randomY, 0.35f).SetEase(Ease.InQuad).SetDelay(0.35f);

        _anim.SetTrigger("IsSpawning"); //Animation
        yield return new WaitForSeconds(2.0f);
        // After the 2 s hop the enemy walks, or enters Stunned if a stun is still running.
        if (!IsStunned)
        {
            currentState = States.Walk;
        }
        else
        {
            currentState = States.Stunned;
            _anim.SetBool("IsStunned", true);
        }
    }

    public void Transmute(float transmutationTime)
    {
        StartCoroutine(TransmuteCoroutine(transmutationTime));
    }

    IEnumerator TransmuteCoroutine(float transmutationTime)
    {
        // None matches no Update case, so the enemy stands still until it is replaced.
        currentState = States.None;
        _rb2D.velocity = Vector2.zero;
        _anim.SetBool("IsTransmuting", true);
        _anim.SetBool("IsStunned", false);
        yield return new WaitForSeconds(transmutationTime);
        EnemyAdvancedRanged advEnemy = Instantiate(AdvancedRangedPrefab, transform.position, Quaternion.identity).GetComponent<EnemyAdvancedRanged>();
        if (IsStunned)
        {
            // This hands over the stun that is left: a duration of 3.0 with 1.2 elapsed gives the
            // new enemy 1.8 s.
            advEnemy.TransmuteSpawn(true, idleStun.StunDuration - idleStun.timer);
        }
        else
        {
            advEnemy.TransmuteSpawn();
        }
        LevelManager.Instance.RemoveEnemySpawnerIdList(SpawnerId, this);
        Destroy(gameObject);
    }

    public override void DamageTaken(BulletDamage bullet)
    {
        base.DamageTaken(bullet);
    }

    public override void Stunned(float stunTime)
    {
        _rb2D.velocity = Vector2.zero;
        base.Stunned(stunTime);
        // A spawn or transmute coroutine keeps its state; it reads IsStunned when it ends.
        if (currentState != States.Spawn && currentState != States.None)
        {
            currentState = States.Stunned;
        }
        _anim.SetBool("IsStunned", true);
    }

    public override void Cheer()
    {
        base.Cheer();
        currentState = States.Cheer;
        _rb2D.velocity = Vector2.zero;
        // StopAttack halts the attack component's coroutines and StopAllCoroutines halts this
        // one's spawn or transmute, so cheering cancels a pending transmutation.
        attack.StopAttack();
        StopAllCoroutines();
        _anim.SetBool("IsTransmuting", false);
        _anim.SetBool("IsStunned", false);
        _anim.SetBool("IsAttacking", false);
        _anim.SetBool("IsDead", false);
        _anim.SetBool("IsCheer", true);
    }

    public override void OnDeath()
    {
        LevelManager.Instance.RemoveEnemySpawnerIdList(SpawnerId, this);
        attack.StopAttack();
        currentState = States.Dead;
        _rb2D.velocity = Vector2.zero;
        _anim.SetBool("IsDead", true);
        _anim.SetBool("IsTransmuting", false);
        _anim.SetBool("IsStunned", false);
        StopAllCoroutines();
        AudioManager.Instance.PlayEvent("Basic_Ranged_Death");
        base.OnDeath();
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added. It sets a 0.2 collider radius,
    /// no gravity and fixed rotation.
    /// </summary>
    public void Reset()
    {
        CircleCollider2D col = GetComponent<CircleCollider2D>();
        col.radius = .2f;
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        rb.freezeRotation = true;
    }
}
