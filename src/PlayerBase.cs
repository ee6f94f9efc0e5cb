/*
 * Acts as the hub for one character. It caches the body, sprite, animator and collider, links the
 * sibling PlayerInput, PlayerMovement and PlayerInteractions components, and holds the flags those
 * siblings check before acting: InputBlocked, GameIsPaused and IsDeactivated. LevelManager pause
 * and resume events and GameManager game-over and level-complete events flip GameIsPaused and
 * start controller rumble. In single-player, the swap button toggles a character between active
 * and a greyed, inert state. The shared swap particle then flies to whichever character becomes
 * active.
 */
using System.Collections;
using Rewired;
using TMPro;
using UnityEngine;

public class PlayerBase : MonoBehaviour
{
    public bool InputBlocked;

    public PlayerSettings Settings;

    public GameObject SwapParticlePrefab;

    private Rigidbody2D _rb2D;
    /// <summary>
    /// Returns the cached component, or looks it up on first use, so reads before Awake still get a
    /// value; the other cached getters below work the same way.
    /// </summary>
    public Rigidbody2D Rigidbody
    {
        get
        {
            return _rb2D ?? (_rb2D = GetComponent<Rigidbody2D>());
        }
    }

    private Animator _anim;
    public Animator Animator
    {
        get
        {
            return _anim ?? (_anim = GetComponent<Animator>());
        }
    }

    private SpriteRenderer _spr;
    public SpriteRenderer SpriteRenderer
    {
        get
        {
            return _spr ?? (_spr = GetComponent<SpriteRenderer>());
        }
    }

    private Collider2D _col;
    public Collider2D Collider2D
    {
        get
        {
            return _col ?? (_col = GetComponent<Collider2D>());
        }
    }

    private Transform _tr;
    public Transform Transform2D
    {
        get
        {
            return _tr ?? (_tr = GetComponent<Transform>());
        }
    }

    public Rewired.Player RewiredPlayer { get; set; }
    public CharacterId Character { get; set; }
    public GameObject SwapParticleGameObject { get; set; }
    public PlayerMovement PlayerMovement { get; set; }
    public PlayerInteractions PlayerInteractions { get; set; }
    public PlayerInput PlayerInput { get; set; }

    public bool IsSinglePlayer { get; set; }
    public bool GameIsPaused { get; set; }
    public bool IsDeactivated { get; set; }

    public float InitialGravityScale { get; set; }

    public RectTransform NumberIndicator;
    public string playerNumber { get; set; }

    public TMPro.TextMeshPro playerNumberText { get; set; }

    public GameObject InputIndicator;
    public Material[] FontMaterials;

    private void Awake()
    {
        _rb2D = GetComponent<Rigidbody2D>();
        _anim = GetComponent<Animator>();
        _spr = GetComponent<SpriteRenderer>();
        _col = GetComponent<Collider2D>();

        _anim = GetComponent<Animator>();

        PlayerMovement = GetComponent<PlayerMovement>();
        PlayerInteractions = GetComponent<PlayerInteractions>();
        PlayerInput = GetComponent<PlayerInput>();

        // Stored once so ResetGravityScale can restore it after stair climbing sets gravity to
        // zero.
        InitialGravityScale = _rb2D.gravityScale;

        // NumberIndicator must be assigned and carry a TextMeshPro, or Awake throws here.
        playerNumberText = NumberIndicator.GetComponent<TMPro.TextMeshPro>();
    }

    public void SpawnSwapParticle()
    {
        Instantiate(SwapParticlePrefab, transform.position, Quaternion.identity);
    }

    private void Start()
    {
        // Relies on LevelManager.Instance and GameManager.Instance being set by the time Start
        // runs.
        LevelManager.Instance.OnPauseGameEvent += PauseBlockInput;
        LevelManager.Instance.OnResumeGameEvent += PauseUnblockInput;

        GameManager.Instance.OnGameOverEvent += GameEndBlockInput;
        // Each end event gets two handlers: one blocks input and one rumbles the controller, and
        // each removes itself once run.
        GameManager.Instance.OnGameOverEvent += GameOverControllerVibration;

        GameManager.Instance.OnLevelCompleteEvent += GameEndBlockInput;
        GameManager.Instance.OnLevelCompleteEvent += LevelCompleteControllerVibration;
    }

    /// <summary>
    /// The GameManager outlives the level, so a character leaving with it drops its end handlers.
    /// </summary>
    private void OnDestroy()
    {
        GameManager.Instance.OnGameOverEvent -= GameEndBlockInput;
        GameManager.Instance.OnGameOverEvent -= GameOverControllerVibration;

        GameManager.Instance.OnLevelCompleteEvent -= GameEndBlockInput;
        GameManager.Instance.OnLevelCompleteEvent -= LevelCompleteControllerVibration;
    }

    public void Update()
    {
        if (GameIsPaused)
        {
            return;
        }

        // GetSwapButton is true only on the press frame, so one press toggles once; the toggle is
        // skipped while GameManager blocks all players' input.
        if (PlayerInput.GetSwapButton && IsSinglePlayer && !GameManager.Instance.AllPlayersInputBlock)
        {
            if (IsDeactivated)
            {
                Activate();
            }
            else
            {
                Deactivate();
            }
        }
    }

    public void SetPlayerNumber(int number)
    {
        // The index is zero-based: number 0 shows "P1" and uses FontMaterials[0], so FontMaterials
        // needs at least number + 1 entries.
        playerNumberText.text = "P" + (number + 1);
        playerNumberText.fontMaterial = FontMaterials[number];
    }

    public void Deactivate()
    {
        IsDeactivated = true;

        // Clears the nearby and selected highlights, so a parked character leaves no object marked
        // for interaction.
        PlayerInteractions.RemoveAllInteractivity();

        _spr.color = Color.grey;

        // Climbing sets gravity to zero, and movement updates stop once deactivated, so nothing
        // else would stop a body frozen mid-stair.
        if (PlayerMovement.IsClimbingStairs)
        {
            _rb2D.velocity = Vector2.zero;
        }

        Animator.SetFloat("Walk", 0);
        Animator.SetFloat("Stairs", 0);

        PlayerMovement.StopAllStairsSounds();

        // The particle starts at the outgoing character, and Activate on the incoming one then
        // gives it a target.
        if (SwapParticleGameObject != null)
        {
            SwapParticleGameObject.GetComponent<SwapParticle>().SetInitialPosition(_tr.localPosition);
        }

        NumberIndicator.gameObject.SetActive(false);
        InputIndicator.SetActive(true);
    }

    public void Activate()
    {
        IsDeactivated = false;

        _spr.color = Color.white;

        // Requires SwapParticleGameObject to be set; SwapParticle sets it on every listed player
        // in its Start.
        SwapParticleGameObject.GetComponent<SwapParticle>().SetTarget(_tr);

        NumberIndicator.gameObject.SetActive(true);
        InputIndicator.SetActive(false);

        AudioManager.Instance.PlayEvent("Switch_Character", gameObject);
    }

    public void ResetGravityScale()
    {
        _rb2D.gravityScale = InitialGravityScale;
    }

    public void PauseBlockInput()
    {
        GameIsPaused = true;
    }

    public void PauseUnblockInput()
    {
        GameIsPaused = false;
    }

    public void GameEndBlockInput()
    {
        // Removes itself from both end events, so only whichever of game over or level complete
        // fires first is handled.
        GameIsPaused = true;
        GameManager.Instance.OnGameOverEvent -= GameEndBlockInput;
        GameManager.Instance.OnLevelCompleteEvent -= GameEndBlockInput;
    }

    public void LevelCompleteControllerVibration()
    {
        StartCoroutine(LevelCompleteControllerVibrationCoroutine());
        // Drops both vibration handlers, so a later end event cannot start a second rumble
        // pattern.
        GameManager.Instance.OnLevelCompleteEvent -= LevelCompleteControllerVibration;
        GameManager.Instance.OnGameOverEvent -= GameOverControllerVibration;
    }

    private IEnumerator LevelCompleteControllerVibrationCoroutine()
    {
        // Three full-strength pulses of 0.5 s on motor 0, started 0.7 s apart.
        for (int i = 0; i < 3; i++)
        {
            RewiredPlayer.SetVibration(0, 1f, 0.5f);
            yield return new WaitForSeconds(0.7f);
        }
    }

    public void GameOverControllerVibration()
    {
        StartCoroutine(GameOverControllerVibrationCoroutine());
        GameManager.Instance.OnLevelCompleteEvent -= LevelCompleteControllerVibration;
        GameManager.Instance.OnGameOverEvent -= GameOverControllerVibration;
    }

    private IEnumerator GameOverControllerVibrationCoroutine()
    {
        float motorLevel = 1;

        // Motor 0 fades in steps of 0.2 (1, 0.8, 0.6 and so on), each held 0.2 s, until the level
        // is no longer above zero.
        while (motorLevel > 0)
        {
            RewiredPlayer.SetVibration(0, motorLevel, 0.2f);
            motorLevel -= 0.2f;
            yield return new WaitForSeconds(0.2f);
        }
    }

    public void ElevateNumberIndicator()
    {
        // Raises the player label; LowerNumberIndicator puts it back at the 0.75 offset.
        NumberIndicator.anchoredPosition = new Vector2(0, 1.25f);
    }

    public void LowerNumberIndicator()
    {
        NumberIndicator.anchoredPosition = new Vector2(0, 0.75f);
    }

    public void EndGame()
    {
        // InputBlocked stops jump, walk and interaction input, and GameIsPaused also halts the
        // swap toggle and all movement updates.
        InputBlocked = true;
        GameIsPaused = true;

        _rb2D.velocity = Vector2.zero;

        Animator.SetFloat("Walk", 0);
        Animator.SetFloat("Stairs", 0);

        // Clears every jump, stair and craft flag so no such animation stays on.
        Animator.SetBool("IsStairs", false);
        Animator.SetBool("IsJump", false);
        Animator.SetBool("IsJumpTransition", false);
        Animator.SetBool("IsJumpDown", false);
        Animator.SetBool("IsCrafting", false);
    }
}
