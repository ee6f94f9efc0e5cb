/*
 * Counts down a stun started through EnemyBase.OnStun. Once StunDuration has passed, it clears the
 * enemy's stunned flag and animator bool and raises StunEnd.
 */
using UnityEngine;
using UnityEngine.Events;

#region EnemyIdleStun
public class EnemyIdleStun : MonoBehaviour
{
    //Stunned -> Stun End -> Idle
    public EnemyBase EnemyBase { get; set; }

    public bool StunEnd { get; set; }
    public bool IsStunned { get; set; }
    public float timer { get; set; }
    public float StunDuration { get; set; }

    public void Awake()
    {
        EnemyBase = GetComponent<EnemyBase>();

        EnemyBase.OnStun += Stunned;
    }

    public void Update()
    {
        if (IsStunned)
        {
            timer += Time.deltaTime;

            if (timer > StunDuration)
            {
                EnemyBase.IsStunned = false;
                EnemyBase._anim.SetBool("IsStunned", false);
                StunEnd = true;
                IsStunned = false;
                timer = 0f;
            }
        }
    }

    /// <summary>
    /// A new stun replaces the old duration and restarts the timer, so a 1 s stun that lands during
    /// a 3 s stun ends after 1 s.
    /// </summary>
    public void Stunned(float stunTime)
    {
        StunDuration = stunTime;
        IsStunned = true;
        StunEnd = false;
        timer = 0f;
    }
}


#endregion
