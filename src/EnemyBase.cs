using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Base class controlling the base enemy functions.
/// </summary>
//Every created enemy has its own components
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(CircleCollider2D))]
public class EnemyBase : MonoBehaviour
{
    // Castle Gate reference of the scene
    public CastleGate castleGate { get; set; }

    // Enemy settings
    public BaseEnemySettings settings { get; set; }

    // Enemy type of that prefab
    public EnemyType type;

    // Remaining HP of the enemy
    public int HitPoints { get; set; }

    // Reference to the creator
    public SpawnerId SpawnerId { get; set; }

    // Is being targeted by the Targeting system
    public bool isBeingTargeted { get; set; }

    // Is slowed
    public bool IsSlowed { get; set; }

    //Determines if the enemy is stunned
    public bool IsStunned { get; set; }

    // Save object transform
    public Transform _tr { get; set; }

    // Save circle collider
    public CircleCollider2D _col { get; set; }

    // Save rigidbody2D
    public Rigidbody2D _rb2D { get; set; }

    // Save spriteRenderer
    public SpriteRenderer _spr { get; set; }

    // Save animator
    public Animator _anim { get; set; }

    //Enemy Events
    public UnityAction<float> OnStun;
    #region EnemyBuffDebuff Events
    /// <summary>
    /// These are lists rather than single delegates, so several components can each register a
    /// handler. Every handler receives the same value.
    /// </summary>
    public List<UnityAction<float>> OnMoveSpeedDebuff = new List<UnityAction<float>>();
    public List<UnityAction<float>> OnMoveSpeedBuff = new List<UnityAction<float>>();
    public List<UnityAction<float>> OnAttackSpeedDebuff = new List<UnityAction<float>>();
    public List<UnityAction<float>> OnAttackSpeedBuff = new List<UnityAction<float>>();
    public List<UnityAction<float>> OnCastSpeedDebuff = new List<UnityAction<float>>();
    public List<UnityAction<float>> OnCastSpeedBuff = new List<UnityAction<float>>();
    #endregion

    // Current timer controlling current enemy death
    public float DeathTimer { get; set; }
    private Material initialMaterial;


    public virtual void Awake()
    {
        // Save compponents (PLUS they are mandatory due to required component)
        _tr = GetComponent<Transform>();
        _col = GetComponent<CircleCollider2D>();
        _rb2D = GetComponent<Rigidbody2D>();
        _spr = GetComponent<SpriteRenderer>();
        _anim = GetComponent<Animator>();
        // The starting material is stored so that ChangeMaterial() with no argument can restore it
        // after a temporary swap.
        initialMaterial = _spr.material;


        // Get the castle gate
        GetGate();
    }

    /// <summary>
    /// Subclasses load settings in their Awake before calling base.Awake, so settings is already
    /// assigned by the time Start reads it.
    /// </summary>
    public virtual void Start()
    {
        // Save HP depending on player count
        switch (GameManager.Instance.PlayersInfo.Count)
        {
            case 1:
                HitPoints = settings.Hp.Players1;
                break;

            case 2:
                HitPoints = settings.Hp.Players2;
                break;

            case 3:
                HitPoints = settings.Hp.Players3;
                break;

            case 4:
                HitPoints = settings.Hp.Players4;
                break;

            // A player count of 0 falls back to Temp_NumberOfPlayers. If neither count matches 1
            // to 4, HitPoints stays 0.
            case 0:
                // Temporal fix for when games are started with level skip
                if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
                {
                    HitPoints = settings.Hp.Players1;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)
                {
                    HitPoints = settings.Hp.Players2;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)
                {
                    HitPoints = settings.Hp.Players3;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)
                {
                    HitPoints = settings.Hp.Players4;
                }
                break;
        }

        // Update order layer
        _spr.sortingOrder = Mathf.RoundToInt(this.transform.position.y * -100);

        // GetComponentsInChildren also returns this object's own renderer first when it has one,
        // which is why the sprite loop below starts at index 1.
        SpriteRenderer[] spritesInChildren = GetComponentsInChildren<SpriteRenderer>(true);
        ParticleSystemRenderer[] psInChildren = GetComponentsInChildren<ParticleSystemRenderer>(true);

        for (int i = 1; i < spritesInChildren.Length; i++)
        {
            SpriteRenderer child = spritesInChildren[i];
            // Child orders are added on top of the parent order only once, in Start. Update later
            // changes only _spr, so the layering offset between children and parent does not
            // follow the enemy's movement.
            child.sortingOrder += _spr.sortingOrder;
        }

        for (int i = 0; i < psInChildren.Length; i++)
        {
            ParticleSystemRenderer child = psInChildren[i];
            child.sortingOrder += _spr.sortingOrder;
        }
    }

    /// <summary>
    /// Sorting order is minus 100 times y, so lower enemies draw in front. At y 1.23 the order is
    /// -123, and at y -0.5 it is 50.
    /// </summary>
    public virtual void Update()
    {
        // Update order layer
        _spr.sortingOrder = Mathf.RoundToInt(this.transform.position.y * -100);
    }

    /// <summary>
    /// Creates a link to the castle gates
    /// </summary>
    private void GetGate()
    {
        // Layer 13 is the only layer the gate search looks at.
        int layerMask = 1 << 13;

        // Ray from half of the enemy trasnform
        RaycastHit2D leftHit = Physics2D.CircleCast(this.transform.position - new Vector3(1, 0, 0), 2f, Vector2.left, 100f, layerMask);
        if (leftHit)
        {
            castleGate = leftHit.transform.GetComponent<CastleGate>();
        }

        // Ray from half of the enemy trasnform
        RaycastHit2D rightHit = Physics2D.CircleCast(this.transform.position + new Vector3(1, 0, 0), 2f, Vector2.right, 100f, layerMask);
        if (rightHit)
        {
            castleGate = rightHit.transform.GetComponent<CastleGate>();
        }

        // The sprite is mirrored when the gate lies to the left, so the facing direction is fixed
        // once here in Awake.
        if (castleGate.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        }
    }

    /// <summary>
    /// Death of the enemy, can be overriden for different enemies, virtual
    /// </summary>
    public virtual void OnDeath()
    {
    }

    public void MoveSpeedDebuff(float debuff)
    {
        for (int i = 0; i < OnMoveSpeedDebuff.Count; i++)
        {
            OnMoveSpeedDebuff[i].Invoke(debuff);
        }
    }

    public void MoveSpeedBuff(float buff)
    {
        for (int i = 0; i < OnMoveSpeedBuff.Count; i++)
        {
            OnMoveSpeedBuff[i].Invoke(buff);
        }
    }

    public void AttackSpeedDebuff(float debuff)
    {
        for (int i = 0; i < OnAttackSpeedDebuff.Count; i++)
        {
            OnAttackSpeedDebuff[i].Invoke(debuff);
        }   
    }

    public void AttackSpeedBuff(float buff)
    {
        for (int i = 0; i < OnAttackSpeedBuff.Count; i++)
        {
            OnAttackSpeedBuff[i].Invoke(buff);
        }
    }

    public void CastSpeedDebuff(float debuff)
    {
        for (int i = 0; i < OnCastSpeedDebuff.Count; i++)
        {
            OnCastSpeedDebuff[i].Invoke(debuff);
        }
    }

    public void CastSpeedBuff(float buff)
    {
        for (int i = 0; i < OnCastSpeedBuff.Count; i++)
        {
            OnCastSpeedBuff[i].Invoke(buff);
        }
    }

    /// <summary>
    /// Controls stun of the enemy, do stuff common to all there
    /// </summary>
    /// <param name="stunTime"></param>
    public virtual void Stunned(float stunTime)
    {
        // The flag is set before OnStun runs, so handlers already see the enemy as stunned.
        IsStunned = true;
        StopEnemySounds();
        if (OnStun != null) OnStun(stunTime);
    }

    /// <summary>
    /// Controls when the enemy takes damage
    /// </summary>
    public virtual void DamageTaken(BulletDamage bullet)
    {
        // Reduce the remaining HP
        HitPoints--;

        // Interfaces with the wave manager to check win condition
        if(HitPoints <= 0)
        {
            // OnDeath runs before the kill is reported to the level, so any minions it spawns are
            // already counted in numberOfEnemies when EnemyKilled is called.
            OnDeath();
            bullet.enemiesKilled++;
            LevelManager.Instance.EnemyKilled();
            StopEnemySounds();
            return;
        }
    }

    public virtual void Cheer()
    {
    }

    public void ChangeMaterial(Material mat)
    {
        _spr.material = mat;
    }

    public void ChangeMaterial()
    {
        _spr.material = initialMaterial;
    }

    public void StopEnemySounds()
    {
        // Only the specialist types have looping sounds to stop, so for every other type this
        // method does nothing.
        if (type == EnemyType.SpecialistBuffer || type == EnemyType.SpecialistTransmuter || type == EnemyType.SpecialistDisabler)
        {
            AudioManager.Instance.PlayEvent("Stop_Sp_Walk", gameObject);
            AudioManager.Instance.StopEvent("Sp_Disabler_Walk", gameObject);
            AudioManager.Instance.PlayEvent("Stop_Sp_Cast", gameObject);
            AudioManager.Instance.PlayEvent("Stop_Sp_Disabler_Cast", gameObject);
        }
    }
}
