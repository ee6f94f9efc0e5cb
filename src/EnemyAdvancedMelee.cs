using DG.Tweening;
using System.Collections;
using UnityEngine;

/// <summary>
/// Adavanced Melee Enemy, spawned after a transmutation, has less HP than Advanced enemy and spawns minions on death.
/// </summary>
//After transmutation an Advanced enemy type is instantiated
public class EnemyAdvancedMelee : EnemyBase
{
    // States of the Advanced Melee enemy
    private enum States { Walk, Attack, Idle, Stunned, Dead, Cheer, Transmuted};

    // Current state of the Advanced Melee
    private States currentState = States.Walk;

    // EnemyAttackMelee reference
    EnemyAttackMelee attack;
    // EnemyMovementWalk reference
    EnemyMovementWalk movement;
    //EnemyStun reference
    EnemyIdleStun idleStun;

    // Timer that controls the idle state transition to attack
    float idleTimer;

    // True while the enemy is still attacking
    bool attackEnd;

    // Minion prefab
    public GameObject BasicMeleeEnemyPrefab;

    public override void Awake()
    {
        // Type is set before base.Awake so that everything in the base class already sees
        // AdvancedMelee, including StopEnemySounds.
        type = EnemyType.AdvancedMelee;

        // Load the advanced enemy settings
        this.settings = Resources.Load<AdvancedEnemySettings>("Settings/Enemies/Advanced Melee");

        // Get the advanced components
        attack = GetComponent<EnemyAttackMelee>();
        movement = GetComponent<EnemyMovementWalk>();
        idleStun = GetComponent<EnemyIdleStun>();

        // The attack component is given this enemy as its owner here, before base.Awake runs.
        attack.EnemyBase = this;

        //Call base Awake
        base.Awake();
    }

    public override void Start()
    {
        // Call the base start
        base.Start();
    }

    public override void Update()
    {
        // Call base Update
        base.Update();

        // Update the state machine
        switch (currentState)
        {
            case States.Walk:
                // Only the horizontal distance is compared, so an enemy on a different row still
                // stops once its x is within AttackRange of the gate.
                if (Mathf.Abs(transform.position.x - castleGate.transform.position.x) <= attack.AttackRange)
                {
                    // Stop the enemy (Parry fix)
                    _rb2D.velocity = Vector2.zero;

                    // Enemy is in range to attack the castle
                    currentState = States.Idle;
                    // The Walk to Idle transition does not set AttackEnd, so the first attack
                    // waits until the attack component reports AttackEnd as true.
                    _anim.SetBool("IsIdle", true);
                }
                else
                {
                    // Movement walk
                    movement.Walk();
                }
                break;

            // Attack lasts a single frame. It starts the attack once and falls straight back to
            // Idle, and Idle waits for AttackEnd before it counts the delay.
            case States.Attack:
                // Stunned interrupt (fixes the bug where the enemy attacks,max when it is stunned)
                if (!attack.AttackEnd)
                {
                    // Attack the castle
                    attack.Attack();
                }

                // Idle state to transition to attack
                currentState = States.Idle;
                break;

            // idleTimer only advances while AttackEnd is true. With an AttackDelay of 1.5 at 60
            // fps, the next attack starts about 90 frames after the previous one ends.
            case States.Idle:
                // Idle is triggered only after the attack ended
                if (attack.AttackEnd)
                {
                    // Timer of the current idle state
                    idleTimer += Time.deltaTime;

                    // Check time condition to transition to attack state
                    if (idleTimer >= attack.AttackDelay)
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

            // Stun always resumes in Walk, never in Idle. If the enemy is still in range, the next
            // Walk frame moves it back to Idle.
            case States.Stunned:
                // Transition from stunned to walk
                if (idleStun.StunEnd)
                {
                    currentState = States.Walk;
                }
                break;

            // The collider is disabled again every frame. After one second of death time the
            // object is destroyed.
            case States.Dead:
                // Timer to wait for custom death animation
                DeathTimer += Time.deltaTime;

                // Disable the collider
                _col.enabled = false;

                // Destroy enemy after time
                if (DeathTimer >= 1)
                {
                    Destroy(this.gameObject);
                }
                break;

            // Cheer and Transmuted do nothing here; Cheer stops the enemy and Transmuted waits on
            // TransmuteSpawnCoroutine.
            default:
                break;
        }
    }

    public override void DamageTaken(BulletDamage bullet)
    {
        base.DamageTaken(bullet);
    }

    public override void Cheer()
    {
        // StopAllCoroutines cancels a pending TransmuteSpawnCoroutine, so that coroutine cannot
        // later put a cheering enemy back into Walk or Stunned.
        base.Cheer();
        //Change to cheer state
        currentState = States.Cheer;
        _rb2D.velocity = Vector2.zero;
        attack.StopAttack();
        StopAllCoroutines();
        _anim.SetBool("IsTransmuted", false);
        _anim.SetBool("IsStunned", false);
        _anim.SetBool("IsAttacking", false);
        _anim.SetBool("IsCheer", true);
    }

    /// <summary>
    /// Insatnitates basic melle enemies on top of him when killed
    /// </summary>
    public override void OnDeath()
    {
        // Minions are spawned before the state and stun flags change. This lets them read
        // IsStunned and the remaining stun time while those still hold the stunned values.
        InstantiateBasicEnemies();

        // Stop Attack for edge cases
        attack.StopAttack();

        // Switch to dead state
        currentState = States.Dead;
        _rb2D.velocity = Vector2.zero;

        _anim.SetBool("IsDead", true);
        _anim.SetBool("IsStunned", false);

        // Spawning above runs synchronously, so stopping coroutines here does not cancel it. It
        // does cancel a pending transmute spawn.
        StopAllCoroutines();

        //Sfx
        AudioManager.Instance.PlayEvent("Advanced_Melee_Death");

        // Call Base function
        base.OnDeath();
    }

    /// <summary>
    /// Instantiates the basic enemies on death
    /// </summary>
    public void InstantiateBasicEnemies()
    {
        // Save advanced settings
        AdvancedEnemySettings advancedSettings = (AdvancedEnemySettings)this.settings;

        // Temp number of enemies to instantiate
        int numberOfEnemiesToSpawn = 3;

        // The number of minions depends on the player count. A count outside 0 to 4, or a
        // Temp_NumberOfPlayers outside 1 to 4, keeps the default of 3.
        switch (GameManager.Instance.PlayersInfo.Count)
        {
            case 1:
                // Save number of enemies to spawn
                numberOfEnemiesToSpawn = advancedSettings.BasicEnemiesSpawned.Players1;
                break;

            case 2:
                // Save number of enemies to spawn
                numberOfEnemiesToSpawn = advancedSettings.BasicEnemiesSpawned.Players2;
                break;

            case 3:
                // Save number of enemies to spawn
                numberOfEnemiesToSpawn = advancedSettings.BasicEnemiesSpawned.Players3;
                break;

            case 4:
                // Save number of enemies to spawn
                numberOfEnemiesToSpawn = advancedSettings.BasicEnemiesSpawned.Players4;
                break;

            case 0:
                // Temporal fix for when games are started with level skip
                if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
                {
                    numberOfEnemiesToSpawn = advancedSettings.BasicEnemiesSpawned.Players1;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)
                {
                    numberOfEnemiesToSpawn = advancedSettings.BasicEnemiesSpawned.Players2;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)
                {
                    numberOfEnemiesToSpawn = advancedSettings.BasicEnemiesSpawned.Players3;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)
                {
                    numberOfEnemiesToSpawn = advancedSettings.BasicEnemiesSpawned.Players4;
                }
                break;
        }

        // Add enemies to number of enemies
        LevelManager.Instance.numberOfEnemies += numberOfEnemiesToSpawn;

        // numberOfEnemies is increased before the minions exist, so the level's remaining-enemy
        // count already includes them.
        for (int i = 0; i < numberOfEnemiesToSpawn; i++)
        {
            // Get the enemy component
            EnemyBasicMelee enemy = Instantiate(BasicMeleeEnemyPrefab, transform.position, Quaternion.identity).GetComponent<EnemyBasicMelee>();

            //Spawn position
            enemy.Spawn();

            // If the enemy was stunned give the spawned enemy some stun time left
            if (IsStunned)
            {
                // Minions inherit the remaining stun. With StunDuration 3 and timer 1.2, each
                // minion is stunned for 1.8.
                enemy.Stunned(idleStun.StunDuration - idleStun.timer);
            }
        }
    }

    public override void Stunned(float stunTime)
    {
        // Stop the enemy (Parry fix)
        _rb2D.velocity = Vector2.zero;

        // Call base stunned to set the stun timer
        base.Stunned(stunTime);

        //Change to Stunned state
        currentState = States.Stunned;
        _anim.SetBool("IsStunned", true);
    }

    /// <summary>
    /// Resets Enemy components so it resets the enemy to walking status
    /// </summary>
    public void Reset()
    {
        //Set collider properties
        CircleCollider2D col = GetComponent<CircleCollider2D>();
        // Reset is the Unity editor callback that runs when the component is added or reset. It
        // only sets authoring defaults.
        col.radius = 0.2f;

        //Set rigidbody properties
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0;
        rb.freezeRotation = true;
    }

    /// <summary>
    /// Spawns the enemy after a transmutation
    /// </summary>
    public void TransmuteSpawn()
    {
        // When not stunned, the time argument is ignored.
        StartCoroutine(TransmuteSpawnCoroutine(false, 0));
    }

    /// <summary>
    /// Overload function spawns the enemy after a transmutation, gives also the stun
    /// time to the enemy if it is already stunned
    /// </summary>
    /// <param name="isStunned">States if the enemy is stunned</param>
    /// <param name="time">Time stunned left</param>
    public void TransmuteSpawn(bool isStunned, float time)
    {
        StartCoroutine(TransmuteSpawnCoroutine(isStunned, time));
    }

    IEnumerator TransmuteSpawnCoroutine(bool isStunned, float time)
    {
        // IsTransmuted is held true for 0.1 s so the animator can pick it up, then cleared. The
        // enemy stays frozen for a further 0.5 s before it acts.
        _anim.SetBool("IsTransmuted", true);
        _rb2D.velocity = Vector2.zero;
        currentState = States.Transmuted;
        yield return new WaitForSeconds(0.1f);
        _anim.SetBool("IsTransmuted", false);
        yield return new WaitForSeconds(0.5f);

        // A stun carried over from the basic enemy only starts after the 0.6 s transmute pause, so
        // the full remaining time is still served.
        if (isStunned)
        {
            Stunned(time);
        }
        else
        {
            currentState = States.Walk;
        }
        yield break;
    }

}
