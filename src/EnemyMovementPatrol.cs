/*
 * Moves an enemy sideways at a signed speed, at first toward the castle gate, and turns it around
 * near the gate or a screen edge once it has come on screen. Start picks the speed by player count
 * and registers move speed buffs; the owner calls Patrol to set the velocity, and Turn flips both
 * the speed and the facing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

#region EnemyMovementPatrol
public class EnemyMovementPatrol : MonoBehaviour
{
    public EnemyBase EnemyBase { get; set; }
    public float MoveSpeed { get; set; }
    
    /// <summary>
    /// Signed speed from Start; the buff handlers use its magnitude as the base for percentage
    /// changes.
    /// </summary>
    private float startMoveSpeed;

    private bool isTurning;
    private bool onScreen;

    public void Awake()
    {
        EnemyBase = GetComponent<EnemyBase>();
    }
    public void Start()
    {
        switch (GameManager.Instance.PlayersInfo.Count)
        {
            case 1:
                MoveSpeed = EnemyBase.settings.MoveSpeed.Players1;
                break;
            case 2:
                MoveSpeed = EnemyBase.settings.MoveSpeed.Players2;
                break;
            case 3:
                MoveSpeed = EnemyBase.settings.MoveSpeed.Players3;
                break;
            case 4:
                MoveSpeed = EnemyBase.settings.MoveSpeed.Players4;
                break;
            case 0:
                if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
                {
                    MoveSpeed = EnemyBase.settings.MoveSpeed.Players1; ;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)
                {
                    MoveSpeed = EnemyBase.settings.MoveSpeed.Players2;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)
                {
                    MoveSpeed = EnemyBase.settings.MoveSpeed.Players3;
                }
                else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)
                {
                    MoveSpeed = EnemyBase.settings.MoveSpeed.Players4;
                }
                break;
        }

        // Speed becomes negative when the gate is to the left of the enemy, so movement starts
        // toward the gate.
        if (EnemyBase.castleGate.transform.localPosition.x < transform.localPosition.x)
        {
            MoveSpeed *= -1;
        }

        startMoveSpeed = MoveSpeed;

        // Registered after startMoveSpeed is set, because both handlers read it.
        EnemyBase.OnMoveSpeedDebuff.Add(new UnityAction<float>(DebuffSpeed));
        EnemyBase.OnMoveSpeedBuff.Add(new UnityAction<float>(BuffSpeed));

    }
    public void Patrol()
    {
        Vector2 enemyScreenPos = Camera.main.WorldToScreenPoint(EnemyBase._tr.position);
        EnemyBase._rb2D.velocity = new Vector2(MoveSpeed, EnemyBase._rb2D.velocity.y);

        // Turning is allowed only after the enemy has been seen at least 200 px inside both screen
        // sides, so an enemy that spawns off screen is not turned at once. After that, it turns
        // within 1 unit of the gate or 50 px of a screen edge.
        if (onScreen)
        {
            if (Mathf.Abs(EnemyBase._tr.localPosition.x - EnemyBase.castleGate.transform.localPosition.x) <= 1f || enemyScreenPos.x - 50 < 0 || enemyScreenPos.x > Screen.width - 50)
            {
                if (!isTurning)
                {
                    StartCoroutine(Turn());
                }
            }
        }
        else
        {
            if (enemyScreenPos.x > 200f && enemyScreenPos.x < Screen.width - 200)
            {
                onScreen = true;
            }
        }

    }

    /// <summary>
    /// isTurning blocks new turns for 1 s so the enemy can leave the turn zone instead of flipping
    /// every frame.
    /// </summary>
    IEnumerator Turn()
    {
        MoveSpeed *= -1f;
        isTurning = true;
        
        // Facing follows the new sign: a positive speed gives a positive x scale.
        if (MoveSpeed > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y, transform.localScale.z);
        }
        
        yield return new WaitForSeconds(1);
        isTurning = false;
    }

    /// <summary>
    /// Reduces the speed's size by a percentage of the start speed and keeps its direction; for
    /// example, a start speed of 2 with a value of 25 gives 1.5, or -1.5 when moving left.
    /// </summary>
    public void DebuffSpeed(float value)
    {
        if (MoveSpeed > 0f)
        {
            MoveSpeed -= Mathf.Abs(startMoveSpeed) * (value * 0.01f);
        }
        if (MoveSpeed < 0f)
        {
            MoveSpeed += Mathf.Abs(startMoveSpeed) * (value * 0.01f);
        }
    }

    public void BuffSpeed(float value)
    {
        if (MoveSpeed > 0f)
        {
            MoveSpeed += Mathf.Abs(startMoveSpeed) * (value * 0.01f);
        }
        if (MoveSpeed < 0f)
        {
            MoveSpeed -= Mathf.Abs(startMoveSpeed) * (value * 0.01f);
        }
    }

    public void SFXPlayWalk()
    {
        AudioManager.Instance.PlayEvent("Sp_Buffer_Walk",gameObject);
    }
}

#endregion
