/*
 * Runs a cannon station that players load, fire and clean, driven by events raised by the
 * Interactable component that must sit on the same object. The state cycles Empty → Ready → Dirty
 * → Empty. Interaction takes fuel and one ammo item from the player's held item until both are
 * present, then fires through CannonBase, then starts a timed cleaning that Update finishes after
 * CleanTime seconds. OnTriggerStay2D picks, for each overlapping player, which of the two
 * interaction prompts (flag true or false) is on offer, from the movement, power, disabled flags
 * and state. PowerOff and Disable cancel a running cleaning and release the player. ChangeTarget
 * turns the cannon and hands new aim values to CannonBase once the turn time has passed.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Interactable))]
public class Cannon : MonoBehaviour
{
    /// <summary>
    /// Empty needs both fuel and one ammo before it turns Ready. Ready fires once and turns Dirty.
    /// Dirty must be cleaned for CleanTime seconds to return to Empty.
    /// </summary>
    public enum CannonState
    {
        Empty,//fuel+ammo
        Ready,
        Dirty
    }

    public Animator InputAnim;
    private SpriteRenderer _spr;
    private CannonSprites cannonSprites;
    /// <summary>
    /// Item ids accepted as ammo. The id's enum name is appended to ammoPath to load the bullet
    /// prefab from Resources, so each listed id needs a prefab with the matching name.
    /// </summary>
    public ItemId[] Ammos;
    private ItemId fuel;
    /// <summary>
    /// Set when fuel is loaded and cleared on firing. Together with a non-null BulletPrefab it
    /// gates the move to Ready.
    /// </summary>
    private bool isFuelReady;
    private Material initialMaterial;
    private ProgressionBar progressionBar;
    private bool isCleaning;
    /// <summary>
    /// Grows only while isCleaning is set, and is reset to 0 only when a cleaning completes.
    /// </summary>
    private float timer;
    /// <summary>
    /// True while ChangeTargetCoroutine runs. It withholds every prompt and keeps the target area
    /// from being shown or hidden by the triggers.
    /// </summary>
    private bool isMoving;

    public Material ReadyBlueMat;
    public Material ReadyPinkMat;
    public Material ReadyYellowMat;
    public Material DirtyMat;
    public TextMeshPro CannonStatus;
    public Sprite DamageAmmoSprite;
    public Sprite StunAmmoSprite;
    public Sprite SlowAmmoSprite;

    public Animator BulletSocket;
    public Animator FuelSocket;
    private Animator _anim;
    private CastleSettings settings;
    /// <summary>
    /// Prefix for bullet prefabs; for example DamageAmmo resolves to
    /// "Prefabs/Gameplay/Bullet/PFAB_Bullet_DamageAmmo".
    /// </summary>
    private string ammoPath = "Prefabs/Gameplay/Bullet/PFAB_Bullet_";

    public Interactable interactable { get; set; }
    public bool IsPowerOff { get; set; }
    /// <summary>
    /// Null means no ammo is loaded. It is set when ammo is loaded and cleared right after firing.
    /// </summary>
    public GameObject BulletPrefab { get; set; }
    public float CleanTime { get; set; }
    /// <summary>
    /// The player locked into the cleaning animation with input blocked. It must be released on
    /// completion, power off or disable, or that player stays frozen.
    /// </summary>
    public PlayerInteractions cleaningPlayer { get; set; }
    public CannonBase CannonBase { get; set; }
    public CannonLever lever { get; set; }

    public SpriteRenderer BaseSpr;
    public Sprite DirtyCannonSprite;
    public ParticleSystem CannonShotSmokeParticle;

    public Color TrajectoryHighlightStart;
    public Color TrajectoryHighlightEnd;
    public Color TrajectoryNormalStart;
    public Color TrajectoryNormalEnd;
    public CannonState CurrentState;
    private CannonState previousState;





    /// <summary>
    /// Caches sibling components and subscribes the handlers to the Interactable's events. A cannon
    /// set to Ready in the scene gets damage ammo here so it has a prefab to fire.
    /// </summary>
    private void Awake()
    {
        _anim = GetComponent<Animator>();
        _spr = GetComponent<SpriteRenderer>();
        interactable = GetComponent<Interactable>();
        progressionBar = GetComponent<ProgressionBar>();
        cannonSprites = GetComponent<CannonSprites>();

        interactable.OnInteraction += Interaction;
        interactable.OnPowerOff += PowerOff;
        interactable.OnPowerOn += PowerOn;
        interactable.OnDisabled += Disable;
        interactable.OnEnabled += Enable;
        interactable.OnHighlight += ShowInput;
        interactable.OnReturnToNormal += HideInput;

        initialMaterial = _spr.material;
        CannonStatus.gameObject.SetActive(false);
        progressionBar.IsActive = false;
        progressionBar.DisableBar();
        fuel = ItemId.Fuel;

        if (CurrentState == CannonState.Ready)
        {
            BulletPrefab = Resources.Load<GameObject>(ammoPath + ItemId.DamageAmmo.ToString());
        }

        settings = Resources.Load<CastleSettings>("Settings/Castle Settings");
    }

    /// <summary>
    /// Runs after the Awake methods, so CannonBase has already been set by CannonBase.Awake. It
    /// resets the trajectory colours, picks the cleaning time and shows both sockets empty.
    /// </summary>
    private void Start() 
    {
        CannonBase.Trajectory.lineStartColor = TrajectoryNormalStart;
        CannonBase.Trajectory.lineEndColor = TrajectoryNormalEnd;

        // CleanTime comes from the castle settings by registered player count. With no registered
        // players it falls back to WaveManager's Temp_NumberOfPlayers. A count outside 1–4 leaves
        // CleanTime unchanged.
        switch (GameManager.Instance.PlayersInfo.Count)
        {
            case 1:
                CleanTime = settings.CannonCleanTime.Players1;
                break;
            case 2:
                CleanTime = settings.CannonCleanTime.Players2;
                break;
            case 3:
                CleanTime = settings.CannonCleanTime.Players3;
                break;
            case 4:
                CleanTime = settings.CannonCleanTime.Players4;
                break;
            case 0:
                if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
                {
                    CleanTime = settings.CannonCleanTime.Players1;
                }
                else if(WaveManager.Instance.Temp_NumberOfPlayers == 2)
                {
                    CleanTime = settings.CannonCleanTime.Players2;
                }
                else if(WaveManager.Instance.Temp_NumberOfPlayers == 3)
                {
                    CleanTime = settings.CannonCleanTime.Players3;
                }
                else if(WaveManager.Instance.Temp_NumberOfPlayers == 4)
                {
                    CleanTime = settings.CannonCleanTime.Players4;
                }
                break;
        }
      
        // The bar's duration matches the timer, so the bar fills in step with the cleaning in
        // Update.
        progressionBar.Duration = CleanTime;

        cannonSprites.ResetSprite();

        BulletSocket.gameObject.SetActive(true);
        // AmmoType 0 shows no ammo. Interaction uses 1 for damage, 2 for slow and 3 for stun.
        BulletSocket.SetInteger("AmmoType", 0);

        FuelSocket.gameObject.SetActive(true);
        FuelSocket.SetBool("IsEmpty", true);
    }

    /// <summary>
    /// Completes a cleaning once timer reaches CleanTime; for example, with CleanTime 3 at 60 fps
    /// that is about 180 frames. The player is released before cleaningPlayer is nulled. The cannon
    /// goes back to Empty with empty sockets, so both items must be loaded again.
    /// </summary>
    private void Update()
    {
        if (isCleaning)
        {
            timer += Time.deltaTime;
            if (timer >= CleanTime)
            {
                _anim.SetTrigger("IsReset");
                // The animator stays off until the next shot turns it back on.
                _anim.enabled = false;
                isCleaning = false;
                timer = 0;
                cleaningPlayer.PlayerBase.InputBlocked = false;
                cleaningPlayer.RemoveInteractivity(interactable, true);
                cleaningPlayer.RemoveInteractivity(interactable, false);
                cleaningPlayer.CraftAnimation(false,1);
                cleaningPlayer = null;
                CurrentState = CannonState.Empty;
                progressionBar.DisableBar();
                progressionBar.ResetBar();
                
                BulletSocket.gameObject.SetActive(true);
                BulletSocket.SetInteger("AmmoType", 0);

                FuelSocket.gameObject.SetActive(true);
                FuelSocket.SetBool("IsEmpty", true);

                cannonSprites.ResetSprite();

                StopCleaningSound();
            }
        }
    }

    /// <summary>
    /// Called on highlight. A disabled cannon shows the Up button. On top of that, Empty shows the
    /// Left button, and Ready and Dirty show Up, so a disabled Empty cannon sets both.
    /// </summary>
    public void ShowInput()
    {
        InputAnim.GetComponent<SpriteRenderer>().enabled = true;

        if (interactable.IsDisabled)
        {
            InputAnim.SetBool("UpButton", true);
            InputAnim.gameObject.SetActive(true);
        }

        switch (CurrentState)
        {
            case CannonState.Empty:
                InputAnim.SetBool("LeftButton", true);
                InputAnim.gameObject.SetActive(true);
                break;
            case CannonState.Dirty:
            case CannonState.Ready:
                InputAnim.SetBool("UpButton", true);
                InputAnim.gameObject.SetActive(true);
                break;           
        }
    }

    public void HideInput()
    {
        InputAnim.SetBool("LeftButton", false);
        InputAnim.SetBool("UpButton", false);
        InputAnim.GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Ignored while cleaning. In the Empty case the player's held item is read without a null
    /// check, which relies on OnTriggerStay2D offering that prompt only while an item is held.
    /// </summary>
    private void Interaction()
    {
        if (isCleaning) return;
        switch (CurrentState)
        {
            case CannonState.Empty:
                if (interactable.player.CurrentItem.GetComponent<Item>().id == fuel)
                {   // Load with fuel
                    // Fuel is taken only once per load. The item is destroyed and the player's
                    // number indicator lowered.
                    if (!isFuelReady)
                    {
                        isFuelReady = true;
                        interactable.player.CurrentItem.GetComponent<Item>().DestroyItem();
                        interactable.player.PlayerBase.LowerNumberIndicator();
                        FuelSocket.SetBool("IsEmpty", false);
                        AudioManager.Instance.PlayEvent("Cannon_Load_Coal", gameObject);
                    }
                }
                else
                {   // Load with ammo
                    // Ammo is taken only while none is loaded. The held id is matched against
                    // Ammos, and the matching prefab is loaded before the item is destroyed.
                    if (BulletPrefab == null)
                    {
                        for (int i = 0; i < Ammos.Length; i++)
                        {
                            if (interactable.player.CurrentItem.GetComponent<Item>().id == Ammos[i])
                            {
                                BulletPrefab = Resources.Load<GameObject>(ammoPath + interactable.player.CurrentItem.GetComponent<Item>().id.ToString());
                                interactable.player.CurrentItem.GetComponent<Item>().DestroyItem();
                                interactable.player.PlayerBase.LowerNumberIndicator();

                                // Each ammo type sets its own socket animation value, status text
                                // material and cannon sprite.
                                if (Ammos[i] == ItemId.DamageAmmo)
                                {
                                    BulletSocket.SetInteger("AmmoType", 1);
                                    CannonStatus.fontSharedMaterial = ReadyBlueMat;
                                    cannonSprites.SetAmmoSprite(ItemId.DamageAmmo);
                                }
                                else if (Ammos[i] == ItemId.StunAmmo)
                                {
                                    BulletSocket.SetInteger("AmmoType", 3);
                                    CannonStatus.fontSharedMaterial = ReadyYellowMat;
                                    cannonSprites.SetAmmoSprite(ItemId.StunAmmo);
                                }
                                else if (Ammos[i] == ItemId.SlowAmmo)
                                {
                                    BulletSocket.SetInteger("AmmoType", 2);
                                    CannonStatus.fontSharedMaterial = ReadyPinkMat;
                                    cannonSprites.SetAmmoSprite(ItemId.SlowAmmo);
                                }


                                AudioManager.Instance.PlayEvent("Cannon_Load_Ammo", gameObject);
                            }
                        }
                    }
                }

                // Checked after either item is loaded, so loading fuel and ammo in either order
                // makes the cannon Ready once both are in.
                if (isFuelReady && BulletPrefab != null)
                {
                    BulletSocket.gameObject.SetActive(false);
                    FuelSocket.gameObject.SetActive(false);
                    CurrentState = CannonState.Ready;
                    CannonStatus.text = LocalizationManager.Instance.GetText("keyCannonReady", "ready");
                    CannonStatus.gameObject.SetActive(true);
                    AudioManager.Instance.PlayEvent("Cannon_Ready", gameObject);
                }

                break;
            // The bullet id is recorded for stats before BulletPrefab is cleared, so these two
            // lines must keep their order. The animator is switched on for the Dirty look.
            case CannonState.Ready:
                isFuelReady = false;
                CannonBase.Fire(BulletPrefab);
                LevelStats.Instance.AddBulletStats(BulletPrefab.GetComponent<BulletBase>().BulletId);
                BulletPrefab = null;
                CurrentState = CannonState.Dirty;
                CannonStatus.text = LocalizationManager.Instance.GetText("keyDirty", "dirty");
                CannonStatus.fontSharedMaterial = DirtyMat;
                cannonSprites.ResetSprite();
                _anim.enabled = true;
                CannonShotSmokeParticle.Play();
                interactable.player.FireCannonControllerVibration();
                AudioManager.Instance.PlayEvent("Cannon_Fire", gameObject);
                AudioManager.Instance.PlayEvent("Cannon_Travel");
                break;
            // Starts cleaning. The player is stopped and has input blocked until Update finishes
            // or PowerOff or Disable cancels. The prompts are hidden because no input is taken
            // meanwhile.
            case CannonState.Dirty:
                isCleaning = true;
                cleaningPlayer = interactable.player;
                cleaningPlayer.CraftAnimation(true,1);
                cleaningPlayer.StopMovement();
                cleaningPlayer.PlayerBase.InputBlocked = true;
                HideInput();
                progressionBar.EnableBar();
                _spr.color = Color.white;
                CannonStatus.gameObject.SetActive(false);
                AudioManager.Instance.PlayEvent("Cleaning_Cannon", gameObject);
                break;
        }
    }

    private void PowerOff()
    {
        IsPowerOff = true;

        // Power loss cancels cleaning: the player's animation, the bar and the cleaning sound
        // stop. The timer and the bar's fill are left as they are, so cleaning picks up from the
        // same timer value if started again.
        if (CurrentState == CannonState.Dirty)
        {
            isCleaning = false;
            if (cleaningPlayer != null)
            {
                cleaningPlayer.PlayerBase.InputBlocked = false;
                cleaningPlayer.CraftAnimation(false,1);
                cleaningPlayer = null;
                progressionBar.StopBar();
                AudioManager.Instance.StopEvent("Cleaning_Cannon", gameObject);
            }
        }
        // The status text is shown and replaced in every state, including Empty, where it is
        // normally hidden.
        CannonStatus.gameObject.SetActive(true);
        CannonStatus.text = "PWR OFF";
        _spr.color = Color.grey;
    }

    private void PowerOn()
    {
        IsPowerOff = false;

        _spr.color = Color.white;
    }

    /// <summary>
    /// Removes the prompt that matches the current state (flag false for Empty, true otherwise). It
    /// then unsubscribes Interaction, so no load, fire or clean happens until Enable adds it back,
    /// and swaps in the disabled material.
    /// </summary>
    private void Disable()
    {
        if(interactable.player != null)
        {
            if (CurrentState == CannonState.Empty)
            {
                interactable.player.RemoveInteractivity(interactable, false);
            }
            else
            {
                interactable.player.RemoveInteractivity(interactable, true);
            }
        }

        interactable.IsDisabled = true;
        interactable.OnInteraction -= Interaction;
        _spr.material = interactable.DisabledMaterial;
        BaseSpr.material = interactable.DisabledMaterial;

        // Cancels cleaning, stopping the player's cleaning animation and the bar.
        if (CurrentState == CannonState.Dirty)
        {
            isCleaning = false;

            if (cleaningPlayer != null && cleaningPlayer.PlayerBase)
            {
                cleaningPlayer.PlayerBase.InputBlocked = false;
                cleaningPlayer.CraftAnimation(false,1);
                cleaningPlayer = null;
                progressionBar.StopBar();
            }
        }
        // Records the state at the moment of disabling.
        previousState = CurrentState;
    }

    /// <summary>
    /// Restores the materials and resubscribes Interaction. It then clears both prompts on the
    /// current player, so the next OnTriggerStay2D can offer the right one again.
    /// </summary>
    private void Enable()
    {
        _spr.material = interactable.InitialMaterial;
        BaseSpr.material = interactable.InitialMaterial;

        interactable.IsDisabled = false;
        interactable.OnInteraction += Interaction;

        if(interactable.player)
        {
            interactable.player.RemoveInteractivity(interactable, false);
            interactable.player.RemoveInteractivity(interactable, true);
        }
    }

    public void ChangeTarget(GameObject newArea, float rotation, float time, Vector2 newVelocity)
    {
        StartCoroutine(ChangeTargetCoroutine(newArea, rotation, time, newVelocity));
    }

    /// <summary>
    /// Hides the trajectory (width 0) and the old target area, then turns the cannon's z angle
    /// linearly over the given time. After the same wait it assigns the new area and velocities.
    /// The prediction drawn just before the velocities are set uses the old ones, and
    /// CannonBase.Update redraws it within about 0.01 s.
    /// </summary>
    public IEnumerator ChangeTargetCoroutine(GameObject newArea, float rotation, float time, Vector2 newVelocity)
    {
        isMoving = true;
        transform.DORotate(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, rotation), time).SetEase(Ease.Linear);
        CannonBase.Trajectory.lineWidth = 0;
        CannonBase.TargetArea.GetComponent<TargetArea>().HideArea();
        yield return new WaitForSeconds(time);
        CannonBase.ShowTrajectoryPredictor();
        CannonBase.TargetArea = newArea;
        CannonBase.Trajectory.lineWidth = 0.5f;
        CannonBase.V0x = newVelocity.x;
        CannonBase.V0y = newVelocity.y;
        isMoving = false;
    }

    /// <summary>
    /// Runs for each physics step a player overlaps the trigger, and restarts the 0.5 s highlight
    /// colour tweens each time. Checks run in priority order: moving, power off and
    /// IsDisabledCleaning clear both prompts. Disabled offers only the flag-true prompt. Otherwise
    /// the state decides.
    /// </summary>
    private void OnTriggerStay2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerInteractions>())
        {
            PlayerInteractions interactions = hit.GetComponent<PlayerInteractions>();

            DOTween.To(() => CannonBase.Trajectory.lineStartColor, x => CannonBase.Trajectory.lineStartColor = x, TrajectoryHighlightStart, 0.5f);
            DOTween.To(() => CannonBase.Trajectory.lineEndColor, x => CannonBase.Trajectory.lineEndColor = x, TrajectoryHighlightEnd, 0.5f);

            if (!isMoving && CannonBase.TargetArea != null)
            {
                CannonBase.TargetArea.GetComponent<TargetArea>().ShowArea();
            }

            if (isMoving)
            {
                interactions.RemoveInteractivity(interactable, true);
                interactions.RemoveInteractivity(interactable, false);
            }
            else if (IsPowerOff)
            {
                interactions.RemoveInteractivity(interactable, true);
                interactions.RemoveInteractivity(interactable, false);
            }
            else if (interactable.IsDisabled)
            {
                interactions.RemoveInteractivity(interactable, false);
                interactions.CheckInteractivity(interactable, true);
            }
            else if (interactable.IsDisabledCleaning)
            {
                interactions.RemoveInteractivity(interactable, true);
                interactions.RemoveInteractivity(interactable, false);
            }
            else
            {
                switch (CurrentState)
                {
                    // Flag-false prompt only when the held item can be loaded now: listed ammo
                    // with none loaded, or fuel with none loaded. Each match returns early, so the
                    // removal below runs only when nothing fits.
                    case CannonState.Empty:
                        if (interactions.CurrentItem != null)
                        {
                            // Bullet
                            if (BulletPrefab == null)
                            {
                                for (int i = 0; i < Ammos.Length; i++)
                                {
                                    if (interactions.CurrentItem.GetComponent<Item>().id == Ammos[i])
                                    {
                                        interactions.CheckInteractivity(interactable, false);
                                        return;
                                    }
                                }
                            }

                            // Fuel
                            if (!isFuelReady)
                            {
                                if (interactions.CurrentItem.GetComponent<Item>().id == ItemId.Fuel)
                                {
                                    interactions.CheckInteractivity(interactable, false);
                                    return;
                                }
                            }
                            interactions.RemoveInteractivity(interactable, false);
                        }
                        else
                        {
                            interactions.RemoveInteractivity(interactable, false);
                        }
                        break;
                    // Fire and clean both use the flag-true prompt; loading is not offered.
                    case CannonState.Ready:
                        interactions.CheckInteractivity(interactable, true);
                        interactions.RemoveInteractivity(interactable, false);
                        break;
                    case CannonState.Dirty:
                        interactions.CheckInteractivity(interactable, true);
                        interactions.RemoveInteractivity(interactable, false);
                        break;
                }
            }
        }

    }

    /// <summary>
    /// Clears both prompts and fades the trajectory back to normal colours. While moving, the area
    /// is left to ChangeTargetCoroutine.
    /// </summary>
    private void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.GetComponent<PlayerInteractions>())
        {
            PlayerInteractions interactions = hit.GetComponent<PlayerInteractions>();
            interactions.RemoveInteractivity(interactable, false);
            interactions.RemoveInteractivity(interactable, true);

            DOTween.To(() => CannonBase.Trajectory.lineStartColor, x => CannonBase.Trajectory.lineStartColor = x, TrajectoryNormalStart, 0.5f);
            DOTween.To(() => CannonBase.Trajectory.lineEndColor, x => CannonBase.Trajectory.lineEndColor = x, TrajectoryNormalEnd, 0.5f);

            if (!isMoving && CannonBase.TargetArea != null)
            {
                CannonBase.TargetArea.GetComponent<TargetArea>().HideArea();
            }
        }
    }

    /// <summary>
    /// Plays the end sound and stops the looping cleaning sound started in Interaction.
    /// </summary>
    public void StopCleaningSound()
    {
        AudioManager.Instance.PlayEvent("Cleaning_Cannon_End", gameObject);
        AudioManager.Instance.StopEvent("Cleaning_Cannon", gameObject);
    }

    /// <summary>
    /// Puts the cannon straight into Ready with damage ammo, skipping item use. Unlike Interaction
    /// it leaves the sockets and status text as they are. Its sibling methods differ only in the
    /// ammo and the AmmoType value.
    /// </summary>
    public void CheatLoadCannonDmg()
    {
        isFuelReady = true;
        CurrentState = CannonState.Ready;
        FuelSocket.SetBool("IsEmpty", false);
        BulletPrefab = Resources.Load<GameObject>(ammoPath + ItemId.DamageAmmo);
        BulletSocket.SetInteger("AmmoType", 1);
    }

    public void CheatLoadCannonSlow()
    {
        isFuelReady = true;
        CurrentState = CannonState.Ready;
        FuelSocket.SetBool("IsEmpty", false);
        BulletPrefab = Resources.Load<GameObject>(ammoPath + ItemId.SlowAmmo);
        BulletSocket.SetInteger("AmmoType", 2);
    }

    public void CheatLoadCannonStun()
    {
        isFuelReady = true;
        CurrentState = CannonState.Ready;
        FuelSocket.SetBool("IsEmpty", false);
        BulletPrefab = Resources.Load<GameObject>(ammoPath + ItemId.StunAmmo);
        BulletSocket.SetInteger("AmmoType", 3);
    }
}
