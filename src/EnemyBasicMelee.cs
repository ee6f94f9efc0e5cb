using DG.Tweening;
using System.Collections;
using UnityEngine;

/// <summary>
/// Basic Melle Enemy, attacks warriors, spawned in waves, can be transmuted into EnemyAdvancedMelee.
/// </summary>
//Every Basic Melee enemy has this components
[RequireComponent(typeof(EnemyAttackMelee))]
[RequireComponent(typeof(EnemyMovementWalk))]
public class EnemyBasicMelee : EnemyBase
{
    // States of the Basic Melle enemy
    private enum States { Spawn, Walk, Attack, Idle, Stunned, Dead, Cheer, None};

    // Current state of the Basic Melee
    private States currentState = States.Walk;

    // EnemyAttackMelee reference
    EnemyAttackMelee attack;
    // EnemyMovementWalk reference
    EnemyMovementWalk movement;
    //EnemyStun reference
    EnemyIdleStun idleStun;

    // Timer that controls the idle state transition to attack
    float idleTimer;

    // Advanced Melee enemy to be instantiated
    public GameObject AdvancedMeleePrefab;

    public override void Awake()
    {
        type = EnemyType.BasicMelee;

        // Load the setting scriptable object
        this.settings = Resources.Load<BaseEnemySettings>("Settings/Enemies/Basic Melee");

        // Get the advanced components
        attack = GetComponent<EnemyAttackMelee>();
        movement = GetComponent<EnemyMovementWalk>();
        idleStun = GetComponent<EnemyIdleStun>();

        attack.EnemyBase = this;

        //Call base Awake
        base.Awake();
    }

    public override void Start()
    {
        //Add it to the list, so we can use it for target selection
        LevelManager.Instance.AddEnemySpawnerIdList(SpawnerId, this);

        //Call base start
        base.Start();
    }

    public override void Update()
    {
        // Call base update
        base.Update();

        // Update the state machine
        switch (currentState)
        {
            case States.Walk:
                // Walking state
                movement.Walk();

                // Check if enemy is in attack range, if it is transition to idle where it will transition into attack
                if(Mathf.Abs(transform.position.x - castleGate.transform.position.x) <= attack.AttackRange)
                {
                    // Stop the enemy (Parry fix)
                    _rb2D.velocity = Vector2.zero;

                    // Enemy is in range to attack the castle
                    currentState = States.Idle;
                    // AttackEnd is forced true here so that Idle starts counting the attack delay
                    // at once, without waiting for a previous attack to finish.
                    attack.AttackEnd = true;
                    _anim.SetBool("IsIdle", true);
                }
                break;

            // Attack lasts a single frame. It starts the attack once and falls straight back to
            // Idle, and Idle waits for AttackEnd before it counts the delay.
            case States.Attack:
                // Stunned interrupt (fixes the bug where the enemy attacks when it is stunned)
                if (!attack.AttackEnd)
                {
                    // Attack the castle
                    attack.Attack();
                }

                // Idle state is intermediate to transition to Attack
                currentState = States.Idle;
                break;

            case States.Idle:
                // Idle is triggered only after the attack was ended
                if (attack.AttackEnd)
                {
                    // Timer of the current idle state
                    idleTimer += Time.deltaTime;

                    // Check time condition to transition to attack state
                    if(idleTimer >= attack.AttackDelay)
                    {
                        // Reset timer
                        idleTimer = 0f;

                        // Remove the attack end bool, true only while attacking
                        attack.AttackEnd = false;

                        // Transition to attack
                        currentState = States.Attack;
                    }
                }
                break;

            case States.Stunned:
                // Stunned state transition to walk
                if (idleStun.StunEnd)
                {
                    currentState = States.Walk;
                }
                break;

            // The collider is disabled again every frame. After one second of death time the
            // object is destroyed.
            case States.Dead:
                // Timer to wait for death animation
                DeathTimer += Time.deltaTime;

                // Disable the collider
                _col.enabled = false;

                // Destroy enemy after time
                if(DeathTimer >= 1)
                {
                    Destroy(this.gameObject);
                }
                break;

            // Spawn, Cheer and None do nothing in Update, which leaves their coroutines or the
            // cheer to control the enemy.
            default:
                break;
        }
    }

    /// <summary>
    /// Call to spawn the enemy pushing him slightly from his original position
    /// </summary>
    public void Spawn()
    {
        // Spawning state
        currentState = States.Spawn;

        // Spawn must be called after Awake has run, because the coroutine reads castleGate and
        // _tr.
        StartCoroutine(SpawnCoroutine());

    }

    IEnumerator SpawnCoroutine()
    {
        float randomX;
        float randomXrange = 0.5f;
        // The random x push always moves away from the gate. A gate to the right gives an offset
        // between -0.5 and 0; a gate to the left gives one between 0 and 0.5.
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
        // The spawn hop is a rise of 1.5 to 2.5 over 0.35 s, then a fall over the next 0.35 s to
        // the original y minus an offset between -0.2 and 0.2. The sideways drift lasts 0.9 s.
        _tr.DOLocalMoveX(_tr.position.x + randomX, 0.9f);
        _tr.DOLocalMoveY(_tr.position.y + randomForce, 0.35f).SetEase(Ease.OutQuad);
        _tr.DOLocalMoveY((originalY) - randomY, 0.35f).SetEase(Ease.InQuad).SetDelay(0.35f);
        _anim.SetTrigger("IsSpawning");

        // The enemy does nothing for 2 s. A stun that arrives during that time only records
        // IsStunned, and the check below then switches to Stunned.
        yield return new WaitForSeconds(2f);

        if (!IsStunned)
        {
            currentState = States.Walk;
        }
        else
        {
            currentState = States.Stunned;
            _anim.SetBool("IsStunned", true);
        }
        yield break;
    }

    public void Transmute(float transmutationTime)
    {
        StartCoroutine(TransmuteCoroutine(transmutationTime));
    }

    IEnumerator TransmuteCoroutine(float transmutationTime)
    {
        // Stop the enemy (Parry fix)
        currentState = States.None;
        _rb2D.velocity = Vector2.zero;
        _anim.SetBool("IsTransmuting", true);
        _anim.SetBool("IsStunned", false);
        yield return new WaitForSeconds(transmutationTime);

        // Instantiate advanced enemy
        EnemyAdvancedMelee advEnemy = Instantiate(AdvancedMeleePrefab, transform.position, Quaternion.identity).GetComponent<EnemyAdvancedMelee>();

        // Give the newly spawned enemy the stun time he was left if stunned
        if (IsStunned)
        {
            advEnemy.TransmuteSpawn(true, idleStun.StunDuration - idleStun.timer);
        }
        else
        {
            advEnemy.TransmuteSpawn();
        }

        // Remove from list
        LevelManager.Instance.RemoveEnemySpawnerIdList(SpawnerId, this);

        // Destroy the current enemy
        Destroy(this.gameObject);

        yield break;
    }

    public override void DamageTaken(BulletDamage bullet)
    {
        // Call base function
        base.DamageTaken(bullet);
    }

    public override void Stunned(float stunTime)
    {
        // Stop the enemy (Parry fix)
        _rb2D.velocity = Vector2.zero;

        // Call base stunned to set the stun timer
        base.Stunned(stunTime);

        //Change to Stunned state, unless a spawn or transmute coroutine holds the enemy; it reads
        // IsStunned when it ends
        if (currentState != States.Spawn && currentState != States.None)
        {
            currentState = States.Stunned;
        }
        _anim.SetBool("IsStunned", true);
    }

    public override void Cheer()
    {
        base.Cheer();
        //Change to cheer state
        currentState = States.Cheer;
        _rb2D.velocity = Vector2.zero;
        attack.StopAttack();
        // StopAllCoroutines cancels a pending spawn or transmute coroutine, so neither can restart
        // the enemy or replace it after the cheer.
        StopAllCoroutines();
        _anim.SetBool("IsTransmuting", false);
        _anim.SetBool("IsStunned", false);
        _anim.SetBool("IsAttacking", false);
        _anim.SetBool("IsCheer", true);
    }

    public override void OnDeath()
    {
        // Remove it from the list, so there are no more references of this enemy
        LevelManager.Instance.RemoveEnemySpawnerIdList(SpawnerId, this);

        // Stop attacking (just in case the enemy is killed while attacking)
        attack.StopAttack();

        // Stopping coroutines here cancels an unfinished transmute, so a killed enemy never spawns
        // an advanced enemy.
        StopAllCoroutines();

        // Switch to dead state
        currentState = States.Dead;
        _rb2D.velocity = Vector2.zero;
        _anim.SetBool("IsDead", true);
        _anim.SetBool("IsTransmuting", false);
        _anim.SetBool("IsStunned", false);

        //Sfx
        AudioManager.Instance.PlayEvent("Basic_Melee_Death");

        // Call Base function
        base.OnDeath();
    }

    /// <summary>
    /// Resets Enemy components so it resets the enemy to walking status
    /// </summary>
    public void Reset()
    {
        //Set collider properties
        CircleCollider2D col = GetComponent<CircleCollider2D>();
        col.radius = 0.2f;
        col.isTrigger = true;

        //Set rigidbody properties
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0;
        rb.freezeRotation = true;
    }
}
