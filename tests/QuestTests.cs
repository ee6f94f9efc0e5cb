/*
 * Tests a level's three quests. StartLevel boots the game, selects an Arc 1 level and difficulty,
 * and can mark one quest complete in the save. It then builds inactive quest manager and HUD
 * objects, wires in test-made children, activates them and builds the level. Tests drive quests by
 * crafting at an altar, shooting enemies in a target area or letting enemies reach the gate, and
 * end the level by killing its last enemy. State reads a HUD element's relic images and also
 * asserts its font material, and Saved reloads the save file, so it sees only what was written.
 */
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job F1: the level's three quests on the quest and pause HUDs, resource, bounty and completion
/// quests tracked live and validated at the level's end, saved with their coins.
/// </summary>
public class QuestTests : GameTest
{
    #region Scene
    /// <summary>
    /// Every enemy built by Enemy walks toward a gate at this x; the completion tests spawn enemies
    /// a few units short of it.
    /// </summary>
    private const float GateX = 30f;
    /// <summary>
    /// These fields are set by StartLevel and shared by the helpers and assertions of one test, so
    /// each test calls StartLevel first.
    /// </summary>
    private Joystick _pad;
    private PlayerBase _player;
    private QuestHUD _hud;
    private QuestPauseHUD _pause;
    private QuestVictoryDefeatHUD[] _victory;

    /// <summary>
    /// Two players in Arc 1's level of the index and difficulty; the scene's quest manager holds the
    /// level's containers, the quest HUD, the hidden pause HUD and the victory quests wait; then
    /// LevelScene builds the level, whose LevelManager.Start adds the watchers.
    /// </summary>
    private void StartLevel(int level, Difficulty difficulty = Difficulty.Easy, int completedQuest = 0)
    {
        Boot();
        Prefs.Instance.LevelSelectTutorialPlayed = true;
        GameManager.Instance.ChangeDifficulty((int)difficulty);
        // Index 3 gives scene name SCN_L04 and passes 3 and 4 after the arc.
        GameManager.Instance.SetLevel("SCN_L0" + (level + 1), ArcId.Arc1, level, level + 1);
        if (completedQuest > 0)
        {
            // The quest index is zero-based (1 marks the second quest, as the first HUD test
            // shows). Because 0 means none, the first quest cannot be pre-completed here. The save
            // is written so the level starts from it.
            DataHelper.GetLevelQuest(difficulty, ArcId.Arc1, level, DataManager.Instance.Data, completedQuest).isComplete = true;
            DataManager.Instance.SaveGame();
        }
        _pad = LevelScene.Join(CharacterId.Monica);
        LevelScene.Join(CharacterId.Magali);

        // The manager and HUDs are created inactive so all their fields are assigned before Unity
        // runs their Awake and OnEnable on activation.
        var manager = LevelScene.Inactive("Quest Manager", Vector3.zero).AddComponent<QuestManager>();
        // The level index is formatted with two digits, so index 3 loads the containers under
        // Level 03 for each difficulty.
        LevelQuests Container(Difficulty d) => Resources.Load<LevelQuests>($"Settings/Quests/{d}/Level {level:00}/Level Quests");
        (manager.EasyQuests, manager.NormalQuests, manager.HardQuests) = (Container(Difficulty.Easy), Container(Difficulty.Normal), Container(Difficulty.Hard));
        _hud = LevelScene.Inactive("Quest HUD", Vector3.zero).AddComponent<QuestHUD>();
        (_hud.DefaultMaterial, _hud.CompleteMaterial, _hud.FailedMaterial) = (new Material(), new Material(), new Material());
        (_hud.Quest1, _hud.Quest2, _hud.Quest3) = (Element(_hud), Element(_hud), Element(_hud));
        _pause = LevelScene.Inactive("Quest Pause HUD", Vector3.zero).AddComponent<QuestPauseHUD>();
        (_pause.Quest1, _pause.Quest2, _pause.Quest3) = (Element(_pause), Element(_pause), Element(_pause));
        // Three victory elements are children of the quest HUD, each given its own relic bunny
        // plus name and description texts.
        _victory = Enumerable.Range(0, 3).Select(i => Child<QuestVictoryDefeatHUD>(_hud, "Victory Quest")).ToArray();
        foreach (var hud in _victory)
        {
            (hud.Bunny, hud.Name, hud.Description) = (Bunny(hud), Child<TextMeshProUGUI>(hud, "Name"), Child<TextMeshProUGUI>(hud, "Description"));
        }
        // Only the manager and quest HUD are activated; the pause HUD stays hidden but still
        // receives updates.
        manager.gameObject.SetActive(true);
        _hud.gameObject.SetActive(true);

        LevelScene.Build();
        // The victory elements are handed to HUDManager only after Build, which is where the
        // scene's HUDManager is used.
        HUDManager.Instance.VictoryQuests = _victory.ToList();
        _player = LevelManager.Instance.PlayersBase[0];
    }

    private static T Child<T>(Component parent, string name) where T : Component
    {
        // Each child is placed at its parent's origin.
        return LevelScene.Child(parent.gameObject, name, Vector3.zero).AddComponent<T>();
    }

    private static BunnyRelicHUD Bunny(Component parent)
    {
        var bunny = Child<BunnyRelicHUD>(parent, "Bunny");
        (bunny.BunnyRelicComplete, bunny.BunnyRelicFail) = (Child<Image>(bunny, "Complete"), Child<Image>(bunny, "Fail"));
        return bunny;
    }

    private static QuestElementHUD Element(Component parent)
    {
        var element = Child<QuestElementHUD>(parent, "Quest");
        (element.Text, element.Bunny) = (Child<TextMeshProUGUI>(element, "Text"), Bunny(element));
        return element;
    }

    /// <summary>The state an element shows: its font material and relic bunny.</summary>
    private QuestState State(QuestElementHUD element)
    {
        // Complete wins if both images are active, and neither active means in progress. For
        // example, only Fail active gives Failed, and the text must then use FailedMaterial. Pause
        // HUD elements are checked against the quest HUD's materials, since the pause HUD gets
        // none of its own here.
        var state = element.Bunny.BunnyRelicComplete.gameObject.activeSelf ? QuestState.Complete
            : element.Bunny.BunnyRelicFail.gameObject.activeSelf ? QuestState.Failed : QuestState.InProgress;
        var material = state == QuestState.Complete ? _hud.CompleteMaterial : state == QuestState.Failed ? _hud.FailedMaterial : _hud.DefaultMaterial;
        Assert.Same(material, element.Text.fontMaterial);
        return state;
    }

    private static bool Saved(int quest)
    {
        var game = GameManager.Instance;
        // Reads a fresh load of the save file and looks up the zero-based quest for the selected
        // difficulty, arc and level.
        return DataHelper.GetLevelQuest(game.SelectedDifficulty, game.SelectedArc, game.SelectedLevelIndex, new WindowsMacFileManager().LoadFile(), quest).isComplete;
    }

    /// <summary>The first player crafts at an altar turning BaseAmmo into the ammo.</summary>
    private void CraftAtAltar(ItemId ammo)
    {
        // Sets up a storage at x 4 and a factory at x 8 that turns BaseAmmo into the given ammo.
        // Interacting at 4 and then at 8 takes BaseAmmo and hands it in, one craft in all.
        LevelScene.Storage(4f, ItemId.BaseAmmo);
        LevelScene.Factory(8f, new MaterialProduct { Material = ItemId.BaseAmmo, Product = ammo });
        foreach (var x in new[] { 4f, 8f })
        {
            LevelScene.Stand(_player, x);
            // Three frames let the station become selected before Interact.
            Frames(3);
            Tap(_pad, "Interact");
        }
    }

    /// <summary>The last enemy of the level dies.</summary>
    private static void EndLevel()
    {
        // With the count set to 1, one reported kill leaves no enemy, the case the level's end
        // follows.
        LevelManager.Instance.numberOfEnemies = 1;
        LevelManager.Instance.EnemyKilled();
    }

    /// <summary>
    /// An enemy of the class at x walking to the castle gate at GateX (a gate with its light and a
    /// castle health HUD are built with the first one).
    /// </summary>
    private static T Enemy<T>(float x) where T : EnemyBase
    {
        // The gate and the castle health HUD are built only once per scene, with the first enemy.
        if (Object.FindObjectOfType<CastleGate>() == null)
        {
            var gate = LevelScene.Object("Gate", GateX, 2f, new Vector2(1f, 4f), true);
            gate.SetActive(false);
            gate.layer = 13;
            gate.AddComponent<SpriteRenderer>();
            gate.AddComponent<CastleGate>().LightParticle = Child<ParticleSystem>(gate.transform, "Light");
            gate.SetActive(true);
            var health = Child<CastleHealthHUD>(HUDManager.Instance, "Castle Health");
            (health.healthBar, health.HealthPercentage) = (Child<Image>(health, "Bar"), Child<TextMeshProUGUI>(health, "Percentage"));
        }
        // Built inactive so the Animator, stun component and enemy class are in place before
        // activation. The Rigidbody2D and CircleCollider2D are not added here; they are fetched
        // after T is added.
        var go = LevelScene.Inactive(typeof(T).Name, new Vector3(x, 0.5f));
        go.AddComponent<Animator>();
        go.AddComponent<EnemyIdleStun>();
        var enemy = go.AddComponent<T>();
        // With gravity off, the enemy keeps its start height of 0.5 unless something else moves
        // it.
        go.GetComponent<Rigidbody2D>().gravityScale = 0f;
        var circle = go.GetComponent<CircleCollider2D>();
        (circle.radius, circle.isTrigger) = (0.2f, true);
        // Ranged enemies get an arrow as their projectile and fire from their own position.
        if (enemy is EnemyBasicRanged)
        {
            var attack = go.GetComponent<EnemyAttackRanged>();
            (attack.projectile, attack.ProjectilePosition) = (new GameObject("Arrow", typeof(SpriteRenderer)), go.transform);
        }
        go.SetActive(true);
        return enemy;
    }

    /// <summary>A bullet of the ammo dropped on a target area holding the enemies, until it hits.</summary>
    private static void Shoot(ItemId ammo, float x, params EnemyBase[] enemies)
    {
        // The enemy count is raised to 50 so the bullet's kills cannot bring it to zero and end
        // the level. For example, 15 kills leave 35, as the specific-bounty test checks.
        var area = LevelScene.TargetArea(x, 1);
        LevelManager.Instance.numberOfEnemies = 50;
        Frames(2);
        // After two frames the area must already hold every enemy passed in.
        Assert.Equal(enemies.Length, area.enemies.Count);
        var prefab = Resources.Load<GameObject>(LevelScene.BulletPath + ammo);
        // The bullet is dropped from 0.8 above the area's centre.
        var bullet = Object.Instantiate(prefab, area.transform.position + new Vector3(0f, 0.8f), Quaternion.identity).GetComponent<BulletBase>();
        // Steps at most 30 frames, stopping as soon as the bullet's Rigidbody2D stops simulating.
        for (int i = 0; i < 30 && bullet._rb2D.simulated; i++)
        {
            Frames(1);
        }
    }
    #endregion

    #region HUDs
    [Fact]
    public void TheLevelsThreeQuestsShowOnTheQuestAndPauseHudsAndOneCompleteInTheSaveIsNotWatched()
    {
        // This is level index 3 on Normal, with the second quest already complete in the save.
        StartLevel(3, Difficulty.Normal, completedQuest: 1);

        Assert.Equal(new[] { "Defend the castle", "Quest No Stun Short", "Quest No Basic Ranged Dmg Short" },
            new[] { _hud.Quest1, _hud.Quest2, _hud.Quest3 }.Select(q => q.Text.text));
        Assert.Equal(new[] { QuestState.InProgress, QuestState.Complete, QuestState.InProgress }, new[] { _hud.Quest1, _hud.Quest2, _hud.Quest3 }.Select(State));
        Assert.Equal(new[] { "Quest 1: Quest Level Complete Descr", "Quest 2: Quest No Stun Descr", "Quest 3: Quest No Basic Ranged Dmg Descr" },
            new[] { _pause.Quest1, _pause.Quest2, _pause.Quest3 }.Select(q => q.Text.text));
        Assert.Same(_hud.CompleteMaterial, _pause.Quest2.Text.fontMaterial);
        // A quest already complete in the save gets no watcher, while the third is watched by the
        // quest with Id 71.
        Assert.Null(QuestManager.Instance.Quest2Watcher);
        Assert.Equal(71, QuestManager.Instance.Quest3Watcher.QuestBeingWatched.Id);

        // Because no watcher tracks the second quest, crafting afterwards leaves it showing
        // Complete.
        CraftAtAltar(ItemId.StunAmmo);
        Assert.Equal(QuestState.Complete, State(_hud.Quest2));
    }

    [Fact]
    public void IndexZeroUpdatesTheFirstQuestsStateAndCraftedCountOnTheQuestAndPauseHuds()
    {
        StartLevel(0);
        var info = DataManager.Instance.GetLevelQuestsInfo(0);
        var crafted = new ResourcesEntry { ResourceType = QuestResourceType.DamageBullet, NumberOfResources = 1 };

        // Index 0 targets Quest1 on either HUD. Passing a ResourcesEntry adds the crafted count to
        // the short text, so one DamageBullet against info[1] shows "Quest Sansao Limited Short: 1
        // /12".
        _hud.UpdateStatus(0, info[0], QuestState.Complete);
        _pause.UpdateStatus(0, info[1], QuestState.Failed, crafted);
        Assert.Equal(QuestState.Complete, State(_hud.Quest1));
        Assert.Equal(QuestState.Failed, State(_pause.Quest1));
        Assert.Equal("Quest Sansao Limited Short: 1 /12", _pause.Quest1.Text.text);

        // Swapping the inputs between the HUDs shows both format the count and the state the same
        // way.
        _hud.UpdateStatus(0, info[1], QuestState.InProgress, crafted);
        _pause.UpdateStatus(0, info[0], QuestState.Complete);
        Assert.Equal("Quest Sansao Limited Short: 1 /12", _hud.Quest1.Text.text);
        Assert.Equal(QuestState.Complete, State(_pause.Quest1));
    }
    #endregion

    #region Resource quests
    [Fact]
    public void CraftingPastTheLimitAtAnAltarFailsTheQuestAtOnceAndTheEndDoesNotSaveIt()
    {
        StartLevel(3);

        // On Easy level index 3, a single stun craft already fails the quest at once, and both
        // HUDs show the failed material.
        CraftAtAltar(ItemId.StunAmmo);
        Assert.Equal(QuestState.Failed, State(_hud.Quest2));
        Assert.Same(_hud.FailedMaterial, _pause.Quest2.Text.fontMaterial);

        // LevelStats counts the single craft, and a failed quest is not saved at the level's end.
        Seconds(4.5f);
        EndLevel();
        Assert.Equal(1, LevelStats.Instance.StunAmmo);
        Assert.False(Saved(1));
    }

    [Fact]
    public void CraftsWithinTheLimitAreCountedAndTheEndSavesTheQuestAddsItsCoinsAndShowsItOnVictory()
    {
        StartLevel(0);
        // Before any craft the text has no space after the colon; one craft turns it into ": 1
        // /12".
        Assert.Equal("Quest Sansao Limited Short:0 /12", _hud.Quest2.Text.text);
        var coins = DataManager.Instance.TotalCoins;

        CraftAtAltar(ItemId.DamageAmmo);
        Assert.Equal("Quest Sansao Limited Short: 1 /12", _hud.Quest2.Text.text);
        Assert.Equal(QuestState.InProgress, State(_hud.Quest2));
        EndLevel();

        // At the end quests 0 and 1 are saved and quest 2 is not, and the total coins rise by
        // exactly 2.
        Assert.True(Saved(0) && Saved(1));
        Assert.False(Saved(2));
        Assert.Equal(coins + 2, DataManager.Instance.TotalCoins);
        Assert.Equal(new[] { "Quest 1", "Quest 2", "Quest 3" }, _victory.Select(v => v.Name.text));
        // The victory relics mirror the save: complete for the first two quests, not for the
        // third.
        Assert.Equal(new[] { true, true, false }, _victory.Select(v => v.Bunny.BunnyRelicComplete.gameObject.activeSelf));
        Assert.Equal(QuestState.Complete, State(_hud.Quest2));
    }
    #endregion

    #region Bounty quests
    [Fact]
    public void AStunBulletOnOneEnemyOfEachListedKindCompletesAFlexibleBountyAndSavesIt()
    {
        StartLevel(1);
        // On level index 1, stunning one melee enemy alone leaves the bounty in progress.
        Shoot(ItemId.StunAmmo, 14.5f, Enemy<EnemyBasicMelee>(14f));
        Assert.Equal(QuestState.InProgress, State(_hud.Quest2));

        // A melee and a ranged enemy in one area stunned by one bullet complete the bounty, update
        // both HUDs and save it.
        Shoot(ItemId.StunAmmo, 20.5f, Enemy<EnemyBasicMelee>(20f), Enemy<EnemyBasicRanged>(20.3f));
        Assert.Equal(QuestState.Complete, State(_hud.Quest2));
        Assert.Same(_hud.CompleteMaterial, _pause.Quest2.Text.fontMaterial);
        Assert.True(Saved(1));
    }

    [Fact]
    public void ADamageBulletKillingTheCountOfASpecificBountyCompletesAndSavesIt()
    {
        StartLevel(4);
        // Fifteen melee enemies 0.05 apart from x 14 share one target area. One damage bullet
        // kills them all, completing the count, and the enemy total falls from 50 to 35.
        Shoot(ItemId.DamageAmmo, 14.5f, Enumerable.Range(0, 15).Select(i => Enemy<EnemyBasicMelee>(14f + i * 0.05f)).ToArray());

        Assert.Equal(QuestState.Complete, State(_hud.Quest2));
        Assert.True(Saved(1));
        Assert.Equal(35, LevelManager.Instance.numberOfEnemies);
    }

    [Fact]
    public void ADamageBulletKillingTwoKindsCompletesAGenericBountyAndSavesIt()
    {
        StartLevel(2);
        // One damage bullet killing a melee and a ranged enemy together completes this level's
        // bounty.
        Shoot(ItemId.DamageAmmo, 14.5f, Enemy<EnemyBasicMelee>(14f), Enemy<EnemyBasicRanged>(14.3f));

        Assert.Equal(QuestState.Complete, State(_hud.Quest2));
        Assert.True(Saved(1));
    }
    #endregion

    #region Completion quests
    [Fact]
    public void DamageBelowTheCastleHealthPercentageFailsTheQuestAtOnceAndTheEndDoesNotSaveIt()
    {
        StartLevel(1);
        // A melee enemy starting 1 unit short of the gate reaches it within 2.5 s. LevelStats
        // records 1 damage from basic melee, and quest 3 fails at once on both HUDs.
        Enemy<EnemyBasicMelee>(GateX - 1f);

        Seconds(2.5f);
        Assert.Equal(1f, LevelStats.Instance.CastleBasicMelee);
        Assert.Equal(QuestState.Failed, State(_hud.Quest3));
        Assert.Same(_hud.FailedMaterial, _pause.Quest3.Text.fontMaterial);
        EndLevel();
        Assert.False(Saved(2));
    }

    [Fact]
    public void DamageFromAnUnlistedEnemyKindLeavesTheQuestInProgressAndTheEndSavesIt()
    {
        StartLevel(2);
        // A ranged enemy 3 units short hits the castle, which is recorded as basic ranged damage.
        // On level index 2 this leaves quest 3 in progress until the end saves it and shows it
        // Complete.
        Enemy<EnemyBasicRanged>(GateX - 3f);

        Seconds(2.5f);
        Assert.Equal(1f, LevelStats.Instance.CastleBasicRanged);
        Assert.Equal(QuestState.InProgress, State(_hud.Quest3));
        EndLevel();
        Assert.True(Saved(2));
        Assert.Equal(QuestState.Complete, State(_hud.Quest3));
    }
    #endregion
}
