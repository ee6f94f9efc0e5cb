/*
 * Drives an enemy's horizontal walk. Start picks a speed from the enemy settings by player count,
 * reverses it when the castle gate lies to the left, and stores it as startMoveSpeed. It also adds
 * DebuffSpeed and BuffSpeed to the enemy's move-speed change lists; these shift MoveSpeed by a
 * percentage of that stored speed. Walk sets the rigidbody's x velocity and, for the three
 * specialist types, starts the walk sound once. SwitchWalkSfx chooses the sound key by enemy type.
 */
using UnityEngine;

public class EnemyMovementWalk : MonoBehaviour
{
    public EnemyBase EnemyBase { get; set; }

    public float MoveSpeed { get; set; }

    private float startMoveSpeed;
    private uint? _specialistMoveId;
    private string _walkAudioKey = "Basic_Melee_Walk";

    public void Awake()
    {
        EnemyBase = GetComponent<EnemyBase>();
    }

    public void Start()
    {
        // A count outside 0 to 4 leaves MoveSpeed unchanged.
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

            //if it is 0, this means we are playing in the editor, so we need to check waveManager for the number of players
            case 0:
                // A Temp_NumberOfPlayers value outside 1 to 4 also leaves MoveSpeed unchanged.
                if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
                {
                    MoveSpeed = EnemyBase.settings.MoveSpeed.Players1;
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

        // For example, with the gate at x 0 and the enemy at x 10, the speed becomes negative and
        // the enemy walks left.
        if (EnemyBase.castleGate.transform.localPosition.x < transform.localPosition.x) MoveSpeed *= -1f;

        // Stored after the sign flip, so later percentage changes keep the walking direction.
        startMoveSpeed = MoveSpeed;

        EnemyBase.OnMoveSpeedDebuff.Add(DebuffSpeed);
        EnemyBase.OnMoveSpeedBuff.Add(BuffSpeed);

        // Must run before Walk so the specialist sound uses the right key.
        SwitchWalkSfx();
    }

    public void Walk()
    {
        // Keeps the current vertical velocity and replaces only x.
        EnemyBase._rb2D.velocity = new Vector2(MoveSpeed, EnemyBase._rb2D.velocity.y);

        if (EnemyBase.type == EnemyType.SpecialistBuffer || EnemyBase.type == EnemyType.SpecialistDisabler || EnemyBase.type == EnemyType.SpecialistTransmuter)
        {
            // The id is kept, so a specialist's walk sound starts only on the first call.
            if (_specialistMoveId == null)
            {
                _specialistMoveId = AudioManager.Instance.PlayEvent(_walkAudioKey, gameObject);
            }
        }
            
    }

    public void DebuffSpeed(float value)
    {
        // For example, with a start speed of -2 and a value of 30, MoveSpeed goes from -2 to -1.4,
        // so it is slower in the same direction.
        MoveSpeed -= startMoveSpeed * (value * 0.01f);
    }

    public void BuffSpeed(float value)
    {
        // Exact inverse of DebuffSpeed for the same value, so equal buffs and debuffs cancel.
        MoveSpeed += startMoveSpeed * (value * 0.01f);
    }

    public void SwitchWalkSfx()
    {
        // Types not listed keep the previous key, which starts as Basic_Melee_Walk.
        switch (EnemyBase.type)
        {
            case EnemyType.BasicMelee:
                _walkAudioKey = "Basic_Melee_Walk";
                break;
            case EnemyType.BasicRanged:
                _walkAudioKey = "Basic_Ranged_Walk";
                break;
            case EnemyType.AdvancedMelee:
                _walkAudioKey = "Advanced_Melee_Walk";
                break;
            case EnemyType.AdvancedRanged:
                _walkAudioKey = "Advanced_Ranged_Walk";
                break;
            case EnemyType.SpecialistTransmuter:
                _walkAudioKey = "Sp_Transmuter_Walk";
                break;
            case EnemyType.SpecialistDisabler:
                _walkAudioKey = "Sp_Disabler_Walk";
                break;
            case EnemyType.SpecialistBuffer:
                _walkAudioKey = "Sp_Buffer_Walk";
                break;
        }
    }


    /// <summary>
    /// This function exists only for the special case when Basic Ranged Enemy performs better with walk sfx played in an animation.
    /// </summary>
    public void SFXPlayWalk()
    {
        AudioManager.Instance.PlayEvent(_walkAudioKey, gameObject);
    }

}
