using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What a level scene holds for the waves, the enemies and the level's end, and the enemy prefabs
/// handed to the asset store; shared by WaveTests, EnemyTests and LevelEndTests.
/// </summary>
public static class EnemyScene
{
    #region Scene
    public const float LeftGateX = -12f, RightGateX = 6f, A0X = -20f, B0X = 14f;
    public const string WavesPath = "Settings/Waves/Level 01/";

    /// <summary>
    /// After the boot: two players join Level 01 of the difficulty, LevelScene builds the level, then the
    /// parts of the waves and the level's end: castle gates, the HUD's castle health, wave warnings and
    /// canvas, analytics, the WaveManager with its spawn points and the EnemyPreviewManager; they wake on
    /// the next frame.
    /// </summary>
    public static WaveManager Build(Difficulty difficulty = Difficulty.Easy)
    {
        GameManager.Instance.ChangeDifficulty((int)difficulty);
        GameManager.Instance.SetLevel("SCN_L01_I00", ArcId.Arc1, 0, 1);
        LevelScene.Join(CharacterId.Monica);
        LevelScene.Join(CharacterId.Cebolinha);
        EnemyPrefabs();
        LevelScene.Build();

        var hud = HUDManager.Instance.gameObject;
        hud.AddComponent<Canvas>();
        hud.AddComponent<CanvasScaler>();
        hud.AddComponent<HUDCanvas>();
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
        waveManager.EasyWavesFile = Resources.Load<LevelWaves>(WavesPath + "Easy");
        waveManager.LevelWavesFile = Resources.Load<LevelWaves>(WavesPath + "Normal");
        waveManager.HardWavesFile = Resources.Load<LevelWaves>(WavesPath + "Hard");
        waveManager.WarningTimeBeforeSpawn = 5;
        waveManager.A0SpawnPoint = LevelScene.Child(waves, "A0", new Vector3(A0X, 0f)).transform;
        waveManager.B0SpawnPoint = LevelScene.Child(waves, "B0", new Vector3(B0X, 0f)).transform;

        var previews = LevelScene.Inactive("Enemy Preview Manager", Vector3.zero);
        var previewManager = previews.AddComponent<EnemyPreviewManager>();
        previewManager.A0Preview = Part<VerticalLayoutGroup>("A0 Previews", previews.transform).transform;
        previewManager.B0Preview = Part<VerticalLayoutGroup>("B0 Previews", previews.transform).transform;
        previews.GetComponent<PreviewSelector>().EnemyPreviewPrefab = PreviewCard();

        foreach (var go in new[] { health.gameObject, warnings.gameObject, analytics, Gate(LeftGateX, false), Gate(RightGateX, true), waves, previews })
        {
            go.SetActive(true);
        }
        return waveManager;
    }

    private static T Part<T>(string name, Transform parent) where T : Component
    {
        var child = LevelScene.Child(parent.gameObject, name, Vector3.zero);
        return child.GetComponent<T>() ?? child.AddComponent<T>();
    }

    /// <summary>A gate on layer 13 at x: a 1 x 3 trigger with its sprites and light.</summary>
    private static GameObject Gate(float x, bool right)
    {
        var go = LevelScene.Inactive(right ? "Right Gate" : "Left Gate", new Vector3(x, 1.5f));
        go.layer = 13;
        go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 3f);
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<SpriteRenderer>();
        var gate = go.AddComponent<CastleGate>();
        gate.IsRightGate = right;
        gate.GateSprites = Enumerable.Range(0, 5).Select(i => new Sprite { name = "Gate " + i }).ToArray();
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
        Resources.AddAsset("Prefabs/UI/PFAB_EnemyPreview", go);
        return go;
    }
    #endregion

    #region Enemy prefabs
    public static string PrefabPath(EnemyType type) => "Prefabs/Gameplay/Enemy/PFAB_" + type;

    /// <summary>
    /// The seven enemy prefabs, each with its enemy class, its parts and its stun, a trigger circle
    /// and a body without gravity.
    /// </summary>
    public static void EnemyPrefabs()
    {
        var basicMelee = Enemy<EnemyBasicMelee>(EnemyType.BasicMelee);
        var basicRanged = Enemy<EnemyBasicRanged>(EnemyType.BasicRanged);
        var advancedMelee = Enemy<EnemyAdvancedMelee>(EnemyType.AdvancedMelee, typeof(EnemyAttackMelee), typeof(EnemyMovementWalk));
        var advancedRanged = Enemy<EnemyAdvancedRanged>(EnemyType.AdvancedRanged, typeof(EnemyAttackRanged), typeof(EnemyMovementWalk));
        basicMelee.AdvancedMeleePrefab = advancedMelee.gameObject;
        basicRanged.AdvancedRangedPrefab = advancedRanged.gameObject;
        advancedMelee.BasicMeleeEnemyPrefab = basicMelee.gameObject;
        advancedRanged.BasicRangedEnemyPrefab = basicRanged.gameObject;
        foreach (var melee in new EnemyBase[] { basicMelee, advancedMelee })
        {
            melee.GetComponent<EnemyAttackMelee>().AttackAnimationDelay = 0.5f;
        }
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

        var buffer = Enemy<EnemySpecialistBuffer>(EnemyType.SpecialistBuffer, typeof(EnemyMovementPatrol), typeof(EnemyPassiveBuff));
        var area = Part<BoxCollider2D>("Buff Area", buffer.transform);
        area.isTrigger = true;
        area.size = new Vector2(3f, 2f);
        buffer.GetComponent<EnemyPassiveBuff>().BuffArea = area;

        var indicator = LevelScene.Inactive("PFAB_CastIndicator", Vector3.zero);
        indicator.AddComponent<Animator>();
        Resources.AddAsset("Prefabs/Gameplay/Enemy/PFAB_CastIndicator", indicator);
        var disable = Enemy<EnemySpecialistDisabler>(EnemyType.SpecialistDisabler, typeof(EnemyMovementWalk), typeof(EnemyCastDisable)).GetComponent<EnemyCastDisable>();
        disable.ProgressBarHolder = Part<Transform>("Bar Holder", disable.transform);
        disable.ProgressBar = Part<Transform>("Bar", disable.ProgressBarHolder);
        disable.StationTargetIndicatorPrefab = indicator;
        var transmute = Enemy<EnemySpecialistTransmuter>(EnemyType.SpecialistTransmuter, typeof(EnemyMovementWalk), typeof(EnemyCastTransmute)).GetComponent<EnemyCastTransmute>();
        transmute.ProgressBarHolder = Part<Transform>("Bar Holder", transmute.transform);
        transmute.ProgressBar = Part<Transform>("Bar", transmute.ProgressBarHolder);
        transmute.EnemyTargetIndicatorPrefab = indicator;
    }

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

    /// <summary>
    /// An enemy of the type placed at x as a preview card would spawn it, for the spawner's side.
    /// </summary>
    public static EnemyBase Spawn(EnemyType type, float x, float y = 0f)
    {
        var enemy = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(PrefabPath(type)), new Vector3(x, y, 0f), Quaternion.identity).GetComponent<EnemyBase>();
        enemy.SpawnerId = x < 0f ? SpawnerId.A0 : SpawnerId.B0;
        return enemy;
    }
    #endregion
}

/// <summary>
/// Jobs E2-E4: enemies walk to the gate and attack it, specialists buff, disable and transmute,
/// stun and slow hold enemies back.
/// </summary>
public class EnemyTests : GameTest
{
    [Fact]
    public void ABasicMeleeEnemyWalksToTheGateStopsInRangeAndDamagesTheCastleEachAttackDelay()
    {
        var t = System.Diagnostics.Stopwatch.StartNew();
        Boot();
        Console.WriteLine("boot took " + t.ElapsedMilliseconds);
        EnemyScene.Build();
        Console.WriteLine("build took " + t.ElapsedMilliseconds);
        Frames(1);
        Console.WriteLine("frame took " + t.ElapsedMilliseconds);
        var enemy = EnemyScene.Spawn(EnemyType.BasicMelee, EnemyScene.LeftGateX - 4f);
        var bar = HUDManager.Instance.CastleHealthHUD.healthBar;

        t.Restart();
        Seconds(3.8f);
        Console.WriteLine("3.8s took " + t.ElapsedMilliseconds);
        Assert.InRange(enemy.transform.position.x, EnemyScene.LeftGateX - 0.7f, EnemyScene.LeftGateX - 0.3f);
        Assert.Equal(1f, bar.fillAmount);
        Seconds(1.5f);
        Assert.Equal(119f / 120f, bar.fillAmount, 4);
        Seconds(1.5f);
        Assert.Equal(118f / 120f, bar.fillAmount, 4);
        Assert.Equal(Vector2.zero, enemy._rb2D.velocity);
    }
}
