/*
 * Builds a playable level on top of the booted game, with the enemy prefabs it needs, then checks
 * enemy behaviour by spawning prefabs, shooting at them and stepping frames. EnemyScene.Build
 * loads the level, sets difficulty and level, joins two pads once and registers the enemy prefabs.
 * It then lets LevelScene build, creates the HUD, warning, analytics, wave and preview parts
 * inactive, and activates them together at the end. After Build, tests use Spawn, which
 * instantiates a registered prefab and picks its spawner from the sign of x, and Shoot, which
 * fires ammo at a temporary target area until the bullet stops. Each test calls Boot before Build,
 * since Build reads the GameManager and HUDManager singletons.
 */
using System;
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// What a level scene holds for the waves, the enemies and the level's end, and the enemy prefabs
/// handed to the asset store; shared by WaveTests, EnemyTests and LevelEndTests.
/// </summary>
public static class EnemyScene
{
    #region Scene
    /// <summary>
    /// Left gate and A0 spawn are negative and the right gate and B0 spawn are positive, which
    /// Spawn relies on when it chooses a spawner by x &lt; 0.
    /// </summary>
    public const float LeftGateX = -12f, RightGateX = 6f, A0X = -20f, B0X = 14f;
    /// <summary>
    /// Build appends Easy, Normal or Hard to the wave folder; Level is both the scene loaded and
    /// the name passed to SetLevel.
    /// </summary>
    public const string WavesPath = "Settings/Waves/Level 01/", Level = "SCN_L01_I00";
    /// <summary>
    /// Set only when GameManager has no players yet, so a Build that finds players already joined
    /// keeps the previous pads; LevelEndTests indexes it by player.
    /// </summary>
    public static Joystick[] Pads;

    /// <summary>
    /// After the boot: the level's scene is loaded, two players join (once) Level 01 of the difficulty,
    /// LevelScene builds the level, then the parts of the waves and the level's end: castle gates, the
    /// HUD's castle health, wave warnings and canvas, analytics, the WaveManager with its spawn points
    /// and the EnemyPreviewManager; they wake on the next frame.
    /// </summary>
    public static WaveManager Build(Difficulty difficulty = Difficulty.Easy)
    {
        SceneManager.LoadScene(Level);
        // One 60 fps frame is stepped after the load before the managers are configured.
        EngineLoop.Frame(1f / 60f);
        GameManager.Instance.ChangeDifficulty((int)difficulty);
        GameManager.Instance.SetLevel(Level, ArcId.Arc1, 0, 1);
        // Joining happens only on the first Build; LevelEndTests builds again after returning to
        // level select, where both players are still registered and must not join twice.
        if (GameManager.Instance.PlayersInfo.Count == 0)
        {
            Pads = new[] { LevelScene.Join(CharacterId.Monica), LevelScene.Join(CharacterId.Cebolinha) };
        }
        // Registers every enemy prefab, the arrow and the cast indicator with Resources before the
        // level is built.
        EnemyPrefabs();
        LevelScene.Build();

        var hud = HUDManager.Instance.gameObject;
        hud.AddComponent<Canvas>();
        hud.AddComponent<CanvasScaler>();
        hud.AddComponent<HUDCanvas>();
        // Each part is created inactive and filled in before the loop at the end activates it, so
        // its Awake runs with these fields already set.
        var health = LevelScene.Inactive("Castle Health", Vector3.zero).AddComponent<CastleHealthHUD>();
        health.healthBar = Part<Image>("Bar", health.transform);
        health.HealthPercentage = Part<TextMeshProUGUI>("Percentage", health.transform);
        var warnings = LevelScene.Inactive("Wave Warnings", Vector3.zero).AddComponent<WaveUIEvents>();
        warnings.WaveIncomingPanel = Part<Animator>("Wave Incoming", warnings.transform);
        warnings.FinalWaveIncomingPanel = Part<Animator>("Final Wave Incoming", warnings.transform);
        var analytics = LevelScene.Inactive("Analytics", Vector3.zero);
        analytics.AddComponent<AnalyticsManager>();

        var waves = LevelScene.Inactive("Wave Manager", Vector3.zero);
        var waveManager = waves.AddComponent<WaveManager>();
        // The Normal file goes into LevelWavesFile, not a field named after Normal.
        waveManager.EasyWavesFile = Resources.Load<LevelWaves>(WavesPath + "Easy");
        waveManager.LevelWavesFile = Resources.Load<LevelWaves>(WavesPath + "Normal");
        waveManager.HardWavesFile = Resources.Load<LevelWaves>(WavesPath + "Hard");
        waveManager.WarningTimeBeforeSpawn = 5;
        // Spawn points sit one unit up, outside both gates: -20 is left of the gate at -12 and 14
        // is right of the gate at 6.
        waveManager.A0SpawnPoint = LevelScene.Child(waves, "A0", new Vector3(A0X, 1f)).transform;
        waveManager.B0SpawnPoint = LevelScene.Child(waves, "B0", new Vector3(B0X, 1f)).transform;

        var previews = LevelScene.Inactive("Enemy Preview Manager", Vector3.zero);
        var previewManager = previews.AddComponent<EnemyPreviewManager>();
        previewManager.A0Preview = Part<VerticalLayoutGroup>("A0 Previews", previews.transform).transform;
        previewManager.B0Preview = Part<VerticalLayoutGroup>("B0 Previews", previews.transform).transform;
        // This method never adds a PreviewSelector; GetComponent must find one already on the
        // object once EnemyPreviewManager is added.
        previews.GetComponent<PreviewSelector>().EnemyPreviewPrefab = PreviewCard();

        // Objects wake in this order, so a part's Awake can see the ones activated before it while
        // those later in the list are still inactive.
        foreach (var go in new[] { health.gameObject, warnings.gameObject, analytics, Gate(LeftGateX, false), Gate(RightGateX, true), waves, previews })
        {
            go.SetActive(true);
        }
        return waveManager;
    }

    /// <summary>
    /// Creates a named child under parent and returns its T, reusing a component the child already
    /// has, such as the Transform every object carries, instead of adding a second.
    /// </summary>
    private static T Part<T>(string name, Transform parent) where T : Component
    {
        var child = LevelScene.Child(parent.gameObject, name, Vector3.zero);
        return child.GetComponent<T>() ?? child.AddComponent<T>();
    }

    /// <summary>A gate on layer 13 at x: a 1 x 3 trigger with its sprites and light.</summary>
    private static GameObject Gate(float x, bool right)
    {
        // Centred at y 1.5, the 3-tall box spans y 0 to 3.
        var go = LevelScene.Inactive(right ? "Right Gate" : "Left Gate", new Vector3(x, 1.5f));
        go.layer = 13;
        var box = go.AddComponent<BoxCollider2D>();
        (box.size, box.isTrigger) = (new Vector2(1f, 3f), true);
        go.AddComponent<SpriteRenderer>();
        var gate = go.AddComponent<CastleGate>();
        gate.IsRightGate = right;
        // Five empty sprites named Gate 0 through Gate 4.
        gate.GateSprites = Enumerable.Range(0, 5).Select(i => new Sprite { name = "Gate " + i }).ToArray();
        // The ranged enemy test expects the right gate's light particle to be playing after an
        // arrow hits.
        gate.LightParticle = Part<ParticleSystem>("Light", go.transform);
        return go;
    }

    /// <summary>The countdown card the PreviewSelector instantiates, as its prefab holds it.</summary>
    private static GameObject PreviewCard()
    {
        var go = LevelScene.Inactive("PFAB_EnemyPreview", Vector3.zero);
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
        var card = go.AddComponent<EnemyPreview>();
        card.TimerBarFill = Part<Image>("Fill", go.transform);
        card.EnemyPortrait = Part<Image>("Portrait", go.transform);
        card.EnemyQuantity = Part<TextMeshProUGUI>("Quantity", go.transform);
        // The card is registered under the UI prefab path and is also handed to PreviewSelector
        // directly by Build.
        Resources.AddAsset("Prefabs/UI/PFAB_EnemyPreview", go);
        return go;
    }
    #endregion

    #region Enemy prefabs
    /// <summary>
    /// For example BasicMelee gives Prefabs/Gameplay/Enemy/PFAB_BasicMelee; Enemy registers under
    /// this path and Spawn loads from it.
    /// </summary>
    public static string PrefabPath(EnemyType type) => "Prefabs/Gameplay/Enemy/PFAB_" + type;

    /// <summary>
    /// The seven enemy prefabs, each with its enemy class, its parts and its stun, a trigger circle
    /// and a body without gravity.
    /// </summary>
    public static void EnemyPrefabs()
    {
        // Basic enemies get no extra part types, yet the loops below read EnemyAttackMelee and
        // EnemyAttackRanged from them, so those must arrive with the enemy class.
        var basicMelee = Enemy<EnemyBasicMelee>(EnemyType.BasicMelee);
        var basicRanged = Enemy<EnemyBasicRanged>(EnemyType.BasicRanged);
        var advancedMelee = Enemy<EnemyAdvancedMelee>(EnemyType.AdvancedMelee, typeof(EnemyAttackMelee), typeof(EnemyMovementWalk));
        var advancedRanged = Enemy<EnemyAdvancedRanged>(EnemyType.AdvancedRanged, typeof(EnemyAttackRanged), typeof(EnemyMovementWalk));
        // Basic and advanced prefabs of each kind reference each other, so all four are created
        // before these references are set.
        basicMelee.AdvancedMeleePrefab = advancedMelee.gameObject;
        basicRanged.AdvancedRangedPrefab = advancedRanged.gameObject;
        advancedMelee.BasicMeleeEnemyPrefab = basicMelee.gameObject;
        advancedRanged.BasicRangedEnemyPrefab = basicRanged.gameObject;
        foreach (var melee in new EnemyBase[] { basicMelee, advancedMelee })
        {
            melee.GetComponent<EnemyAttackMelee>().AttackAnimationDelay = 0.5f;
        }
        // One arrow prefab, registered in the enemy folder, is the projectile of both ranged
        // prefabs.
        var arrow = LevelScene.Inactive("PFAB_Arrow", Vector3.zero);
        arrow.AddComponent<SpriteRenderer>();
        Resources.AddAsset("Prefabs/Gameplay/Enemy/PFAB_Arrow", arrow);
        foreach (var ranged in new EnemyBase[] { basicRanged, advancedRanged })
        {
            var attack = ranged.GetComponent<EnemyAttackRanged>();
            attack.AttackAnimationDelay = 0.5f;
            attack.projectile = arrow;
            attack.ProjectilePosition = Part<Transform>("Projectile Position", ranged.transform);
        }

        // The buffer patrols rather than walks; its BuffArea is a 3 by 2 trigger child, and the
        // buffer tests put their walkers within 1.5 units of it, half that width.
        var buffer = Enemy<EnemySpecialistBuffer>(EnemyType.SpecialistBuffer, typeof(EnemyMovementPatrol), typeof(EnemyPassiveBuff));
        var area = Part<BoxCollider2D>("Buff Area", buffer.transform);
        area.isTrigger = true;
        area.size = new Vector2(3f, 2f);
        buffer.GetComponent<EnemyPassiveBuff>().BuffArea = area;

        // The disabler and the transmuter share this one indicator prefab, for the targeted
        // station and the targeted enemy respectively.
        var indicator = LevelScene.Inactive("PFAB_CastIndicator", Vector3.zero);
        indicator.AddComponent<Animator>();
        Resources.AddAsset("Prefabs/Gameplay/Enemy/PFAB_CastIndicator", indicator);
        var disable = Enemy<EnemySpecialistDisabler>(EnemyType.SpecialistDisabler, typeof(EnemyMovementWalk), typeof(EnemyCastDisable)).GetComponent<EnemyCastDisable>();
        // Bar is created under Bar Holder, so ProgressBarHolder has to be set before ProgressBar
        // is built from it.
        disable.ProgressBarHolder = Part<Transform>("Bar Holder", disable.transform);
        disable.ProgressBar = Part<Transform>("Bar", disable.ProgressBarHolder);
        disable.StationTargetIndicatorPrefab = indicator;
        var transmute = Enemy<EnemySpecialistTransmuter>(EnemyType.SpecialistTransmuter, typeof(EnemyMovementWalk), typeof(EnemyCastTransmute)).GetComponent<EnemyCastTransmute>();
        transmute.ProgressBarHolder = Part<Transform>("Bar Holder", transmute.transform);
        transmute.ProgressBar = Part<Transform>("Bar", transmute.ProgressBarHolder);
        transmute.EnemyTargetIndicatorPrefab = indicator;
    }

    /// <summary>
    /// Adds an Animator, the given parts, EnemyIdleStun for every enemy, then T last; Rigidbody2D
    /// and CircleCollider2D are only read back, so they must come with T, and get zero gravity and
    /// a 0.2 radius trigger.
    /// </summary>
    private static T Enemy<T>(EnemyType type, params Type[] parts) where T : EnemyBase
    {
        var go = LevelScene.Inactive("PFAB_" + type, Vector3.zero);
        go.AddComponent<Animator>();
        foreach (var part in parts.Append(typeof(EnemyIdleStun)))
        {
            go.AddComponent(part);
        }
        var enemy = go.AddComponent<T>();
        go.GetComponent<Rigidbody2D>().gravityScale = 0f;
        var circle = go.GetComponent<CircleCollider2D>();
        circle.radius = 0.2f;
        circle.isTrigger = true;
        Resources.AddAsset(PrefabPath(type), go);
        return enemy;
    }

    /// <summary>An enemy of the type placed at (x, y) as a preview card spawns it, of the spawner on its side.</summary>
    public static EnemyBase Spawn(EnemyType type, float x, float y = 0.5f)
    {
        // The type's registered prefab is loaded by PrefabPath and instantiated at (x, y) without
        // rotation.
        var enemy = Object.Instantiate(Resources.Load<GameObject>(PrefabPath(type)), new Vector3(x, y), Quaternion.identity).GetComponent<EnemyBase>();
        // Example: LeftGateX - 4 = -16 gives A0, while RightGateX + 6 = 12 gives B0.
        enemy.SpawnerId = x < 0f ? SpawnerId.A0 : SpawnerId.B0;
        return enemy;
    }

    /// <summary>A bullet of the ammo landing on a target area at x (what stands there is hit), then the area goes.</summary>
    public static void Shoot(ItemId ammo, float x)
    {
        // The target area gets one frame before the bullet is created 1.3 up at the same x.
        var area = LevelScene.TargetArea(x, 9);
        EngineLoop.Frame(1f / 60f);
        var bullet = Object.Instantiate(Resources.Load<GameObject>(LevelScene.BulletPath + ammo), new Vector3(x, 1.3f), Quaternion.identity).GetComponent<BulletBase>();
        // At most 30 frames, half a second at 60 fps, ending early once the bullet's body stops
        // simulating; the area is destroyed whether or not the bullet landed.
        for (int i = 0; i < 30 && bullet._rb2D.simulated; i++)
        {
            EngineLoop.Frame(1f / 60f);
        }
        Object.Destroy(area.gameObject);
    }
    #endregion
}

/// <summary>
/// Jobs E2-E4: enemies walk to the gate and attack it, specialists buff, disable and transmute,
/// stun and slow hold enemies back.
/// </summary>
public class EnemyTests : GameTest
{
    /// <summary>
    /// The tests expect this fill to fall by 1/120 per hit, starting from 1.
    /// </summary>
    private static Image HealthBar => HUDManager.Instance.CastleHealthHUD.healthBar;

    #region E2 Basic and advanced enemies
    [Fact]
    public void ABasicMeleeEnemyWalksToTheGateStopsInRangeAndDamagesTheCastleEachAttackDelay()
    {
        Boot();
        EnemyScene.Build();
        // Spawned at -16, four units left of the left gate.
        var enemy = EnemyScene.Spawn(EnemyType.BasicMelee, EnemyScene.LeftGateX - 4f);

        Seconds(3.8f);
        // After 3.8 s it must stand between -12.7 and -12.3, just short of the gate, and be at
        // rest.
        Assert.InRange(enemy.transform.position.x, EnemyScene.LeftGateX - 0.7f, EnemyScene.LeftGateX - 0.3f);
        Assert.Equal(Vector2.zero, enemy._rb2D.velocity);
        Assert.Equal(1f, HealthBar.fillAmount);
        // Waits up to 180 frames, 3 s, for the first hit, so the timings below count from that
        // hit's frame.
        for (int i = 0; i < 180 && HealthBar.fillAmount == 1f; i++)
        {
            Frames(1);
        }
        Assert.Equal(119f / 120f, HealthBar.fillAmount, 4);
        // No second hit after 1.4 s but one by 1.65 s; 118/120 is 98.3 percent, shown as 98.
        Seconds(1.4f);
        Assert.Equal(119f / 120f, HealthBar.fillAmount, 4);
        Seconds(0.25f);
        Assert.Equal(118f / 120f, HealthBar.fillAmount, 4);
        Assert.Equal("98", HUDManager.Instance.CastleHealthHUD.HealthPercentage.text);
    }

    [Fact]
    public void ABasicRangedEnemyStopsAtItsRangeAndThrowsAnArrowThatDamagesTheCastle()
    {
        Boot();
        EnemyScene.Build();
        // Spawned at 12; after 3 s it must stand between 9.8 and 10.2 and face left with a
        // negative x scale.
        var enemy = EnemyScene.Spawn(EnemyType.BasicRanged, EnemyScene.RightGateX + 6f);

        Seconds(3f);
        Assert.InRange(enemy.transform.position.x, EnemyScene.RightGateX + 3.8f, EnemyScene.RightGateX + 4.2f);
        Assert.True(enemy.transform.localScale.x < 0f);
        Seconds(2f);
        // Exactly one arrow clone must exist, flipped to face left like its thrower.
        var arrow = Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.name == "PFAB_Arrow(Clone)");
        Assert.Equal(-1f, arrow.transform.localScale.x);
        Assert.Equal(119f / 120f, HealthBar.fillAmount, 4);
        Assert.True(Object.FindObjectsOfType<CastleGate>().Single(g => g.IsRightGate).LightParticle.isPlaying);
    }

    [Fact]
    public void AnAdvancedEnemyKilledSpawnsItsMinionsAndAddsThemToTheEnemyCount()
    {
        Boot();
        EnemyScene.Build();
        Frames(1);
        var enemy = EnemyScene.Spawn(EnemyType.AdvancedMelee, EnemyScene.LeftGateX - 0.5f);
        // The count is read after the spawn, so killing the advanced enemy should remove it and
        // add its two minions: count + 2 - 1.
        var count = LevelManager.Instance.numberOfEnemies;
        Frames(2);

        EnemyScene.Shoot(ItemId.DamageAmmo, EnemyScene.LeftGateX - 0.5f);
        // The first shot leaves one hit point and the second kills.
        Assert.Equal(1, enemy.HitPoints);
        EnemyScene.Shoot(ItemId.DamageAmmo, EnemyScene.LeftGateX - 0.5f);

        Assert.Equal(2, Object.FindObjectsOfType<EnemyBasicMelee>().Length);
        Assert.Equal(count + 2 - 1, LevelManager.Instance.numberOfEnemies);
        Seconds(1.1f);
        // After 1.1 s the enemy is destroyed, and Unity's bool conversion of a destroyed object is
        // false.
        Assert.False(enemy);
    }
    #endregion

    #region E3 Specialists
    [Fact]
    public void ABufferSpeedsTheEnemiesInItsAuraUntilAHitEndsIt()
    {
        Boot();
        EnemyScene.Build();
        Frames(1);
        EnemyScene.Spawn(EnemyType.SpecialistBuffer, 10f);
        var walk = EnemyScene.Spawn(EnemyType.BasicMelee, 8.7f).GetComponent<EnemyMovementWalk>();

        Frames(2);
        // Inside the aura the walker moves at -1.5 (negative is leftward); after the hit on the
        // buffer it drops to -1 while the walker survives.
        Assert.Equal(-1.5f, walk.MoveSpeed, 3);
        EnemyScene.Shoot(ItemId.DamageAmmo, 10f);

        Assert.Equal(-1f, walk.MoveSpeed, 3);
        Assert.True(walk.EnemyBase.HitPoints > 0);
    }

    [Fact]
    public void ABufferStunnedAgainBeforeItsStunEndsTakesItsBuffOffOnceAndGivesItBackAfterTheStun()
    {
        Boot();
        EnemyScene.Build();
        Frames(1);
        EnemyScene.Spawn(EnemyType.SpecialistBuffer, 10.5f);
        var walk = EnemyScene.Spawn(EnemyType.BasicRanged, 9.5f).GetComponent<EnemyMovementWalk>();
        Frames(2);

        // Two stuns back to back must take the buff off only once, leaving -1, and after 3.1 s the
        // buff must be back at -1.5.
        EnemyScene.Shoot(ItemId.StunAmmo, 10f);
        EnemyScene.Shoot(ItemId.StunAmmo, 10f);
        Assert.Equal(-1f, walk.MoveSpeed, 3);
        Seconds(3.1f);
        Assert.Equal(-1.5f, walk.MoveSpeed, 3);
    }

    [Fact]
    public void ABufferWithAHitPointLeftLosesItsAuraOnAHitAndDiesThroughItsDeathOnTheLastHit()
    {
        Boot();
        EnemyScene.Build();
        Frames(1);
        var buffer = EnemyScene.Spawn(EnemyType.SpecialistBuffer, 10f);
        Frames(2);
        // Two hit points make the first shot take only the aura; the second, at the buffer's
        // current x, kills it through its death animation and lowers the count by one.
        buffer.HitPoints = 2;
        var count = LevelManager.Instance.numberOfEnemies;

        EnemyScene.Shoot(ItemId.DamageAmmo, 10f);
        Seconds(1.1f);
        Assert.True(buffer && !buffer.GetComponent<EnemyPassiveBuff>().BuffArea.gameObject.activeSelf);
        EnemyScene.Shoot(ItemId.DamageAmmo, buffer.transform.position.x);
        Assert.Equal(count - 1, LevelManager.Instance.numberOfEnemies);
        Assert.True(buffer._anim.GetBool("IsDead"));
    }

    [Fact]
    public void ADisablerDisablesAFreeCannonAfterItsCastTime()
    {
        Boot();
        EnemyScene.Build();
        // The cannon at 0 aims at target area 8, and the disabler starts at 14.
        var cannon = LevelScene.Cannon(0f, LevelScene.TargetArea(8f, 1), true);
        EnemyScene.Spawn(EnemyType.SpecialistDisabler, EnemyScene.RightGateX + 8f);

        // After 4 s the cannon is targeted but still usable; 2 s later it is disabled, with a
        // clean time of 2 and one station counted.
        Seconds(4f);
        Assert.True(cannon.GetComponent<StationDisable>().IsBeingTargeted);
        Assert.False(cannon.interactable.IsDisabled);
        Seconds(2f);
        Assert.True(cannon.interactable.IsDisabled);
        Assert.Equal(2f, cannon.GetComponent<StationDisable>().CleanTime);
        Assert.Equal(1, LevelStats.Instance.StationsDisabled);
    }

    [Fact]
    public void ATransmuterTurnsABasicEnemyOfItsSideIntoAnAdvancedOne()
    {
        Boot();
        EnemyScene.Build();
        // The basic melee enemy starts at 7, on the transmuter's side; by 6 s it is unchanged, and
        // by 7 s it has become one advanced melee enemy.
        EnemyScene.Spawn(EnemyType.BasicMelee, EnemyScene.RightGateX + 1f);
        EnemyScene.Spawn(EnemyType.SpecialistTransmuter, EnemyScene.RightGateX + 8f);

        Seconds(6f);
        Assert.Single(Object.FindObjectsOfType<EnemyBasicMelee>());
        Seconds(1f);
        Assert.Empty(Object.FindObjectsOfType<EnemyBasicMelee>());
        Assert.Single(Object.FindObjectsOfType<EnemyAdvancedMelee>());
        Assert.Equal(1, LevelStats.Instance.EnemiesTransmuted);
    }
    #endregion

    #region E4 Stun and slow
    [Fact]
    public void AStunnedEnemyStopsForTheStunTimeAndASlowedOneWalksSlowerUntilItLeavesTheArea()
    {
        Boot();
        EnemyScene.Build();
        Frames(1);
        var stunned = EnemyScene.Spawn(EnemyType.AdvancedMelee, 16f);
        var patrol = EnemyScene.Spawn(EnemyType.SpecialistBuffer, 12f).GetComponent<EnemyMovementPatrol>();
        Frames(2);
        // The slow shot lands at 11, near the buffer patrolling from 12, and the stun lands at the
        // advanced enemy's current x.
        EnemyScene.Shoot(ItemId.SlowAmmo, 11f);
        EnemyScene.Shoot(ItemId.StunAmmo, stunned.transform.position.x);
        var x = stunned.transform.position.x;

        Seconds(2.9f);
        // The stunned enemy holds still for 2.9 s and has moved by 3.2 s, while the slowed buffer
        // patrols at -0.4, half its -0.8, until 4.7 s, when it has left the area and is no longer
        // slowed.
        Assert.Equal(x, stunned.transform.position.x);
        Assert.Equal(-0.4f, patrol.MoveSpeed, 3);
        Seconds(0.3f);
        Assert.True(stunned.transform.position.x < x);
        Seconds(1.5f);
        Assert.Equal(-0.8f, patrol.MoveSpeed, 3);
        Assert.False(patrol.EnemyBase.IsSlowed);
    }
    #endregion
}
