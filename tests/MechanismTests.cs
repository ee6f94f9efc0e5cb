/*
 * Exercises the power generator, station disabling and the level mechanisms in a booted level with
 * two joined players. It drives them by tapping actions on the players' pads and advancing time.
 * Each test first builds what it needs through the private builders below. These add components to
 * inactive objects and set their fields before activating them, so each component wakes already
 * wired. The tests then step the simulation with Seconds and Frames and assert on component state,
 * animator parameters, posted sound events and level statistics. Station positions are picked so
 * each one sits next to the player meant to use it.
 */
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs D6-D9: the power generator, station disabling and cleaning, the level mechanisms (pipeline,
/// block switch, teleporters, treadmills) and the castle view (gates, health HUD, fade).
/// </summary>
public class MechanismTests : GameTest
{
    #region Scene
    /// <summary>
    /// Loaded on each access. The tests both read timings from it and overwrite per-player-count
    /// values such as Players2, always before creating the station that reads them.
    /// </summary>
    private static CastleSettings Settings => Resources.Load<CastleSettings>("Settings/Castle Settings");

    /// <summary>
    /// Boots, lets the scene add what it needs first, and builds a level with two players: player 0
    /// at x = 0, player 1 at x = -3.
    /// </summary>
    private static Joystick[] Level(System.Action scene = null)
    {
        Boot();
        // Runs after the boot but before any player joins or the level is built, so quest objects
        // exist before Build.
        scene?.Invoke();
        // Monica joins first and Magali second, and the tests use pads[i] as the controller of the
        // player at PlayersBase[i].
        var pads = new[] { LevelScene.Join(CharacterId.Monica), LevelScene.Join(CharacterId.Magali) };
        LevelScene.Build();
        return pads;
    }

    private static PlayerInteractions Player(int index) => LevelManager.Instance.PlayersBase[index].PlayerInteractions;

    /// <summary>
    /// The null-conditional makes an empty-handed player yield null instead of throwing.
    /// </summary>
    private static ItemId? Held(int index) => Player(index).CurrentItem?.GetComponent<Item>().id;

    /// <summary>A station at x (sprite, trigger, Interactable, animator) with the component, its fields set before it wakes.</summary>
    private static T Placed<T>(float x, System.Action<T> set) where T : Component
    {
        var go = LevelScene.Station(x);
        // The animator is added before the component so it already exists when that component
        // wakes.
        go.AddComponent<Animator>();
        var component = go.AddComponent<T>();
        set(component);
        go.SetActive(true);
        return component;
    }

    /// <summary>A storage at x that a disabler can disable, with its disable bar.</summary>
    private static StationDisable DisableableStorage(float x)
    {
        var go = LevelScene.Station(x);
        // A named material of its own gives the D7 test a reference to compare against once
        // cleaning restores it.
        go.GetComponent<SpriteRenderer>().material = new Material { name = "Station" };
        var storage = go.AddComponent<Storage>();
        (storage.ItemId, storage.InputAnim) = (ItemId.Fuel, LevelScene.Prompt(go));
        var disable = go.AddComponent<StationDisable>();
        disable.DisableBarHolder = LevelScene.Child(go, "Disable Bar", Vector3.up);
        // The fill child's transform, not the holder, is what the component gets as its bar.
        disable.DisableBar = LevelScene.Child(disable.DisableBarHolder, "Fill", Vector3.zero).transform;
        go.SetActive(true);
        return disable;
    }

    /// <summary>Wires a pipeline end: its item holder above it and a one-second trip.</summary>
    private static void Pipe(Pipeline pipe)
    {
        pipe.ItemHolder = LevelScene.Child(pipe.gameObject, "Item Holder", Vector3.up).transform;
        // One second matches the single Seconds(1f) the pipeline test waits before it expects the
        // item at the far end.
        pipe.TimeOfArrival = 1f;
    }

    /// <summary>Level quests of arc 4's first level (its third quest forbids disablers), the quest HUD and the pause quest list.</summary>
    private static void QuestScene()
    {
        GameManager.Instance.SetLevel("SCN_L16_I15", ArcId.Arc4, 0, 16);
        // Created inactive so its easy quest list is assigned before it wakes.
        var manager = LevelScene.Inactive("Quest Manager", Vector3.zero).AddComponent<QuestManager>();
        manager.EasyQuests = Resources.Load<LevelQuests>("Settings/Quests/Easy/Level 15/Level Quests");
        manager.gameObject.SetActive(true);
        // Six identical quest rows: the first three go to the in-level HUD and the last three to
        // the pause list.
        var elements = Enumerable.Range(0, 6).Select(i =>
        {
            var element = new GameObject("Quest " + i).AddComponent<QuestElementHUD>();
            element.Text = LevelScene.Child(element.gameObject, "Text", Vector3.zero).AddComponent<TextMeshProUGUI>();
            element.Bunny = LevelScene.Child(element.gameObject, "Bunny", Vector3.zero).AddComponent<BunnyRelicHUD>();
            element.Bunny.BunnyRelicComplete = LevelScene.Child(element.Bunny.gameObject, "Complete", Vector3.zero).AddComponent<Image>();
            element.Bunny.BunnyRelicFail = LevelScene.Child(element.Bunny.gameObject, "Fail", Vector3.zero).AddComponent<Image>();
            return element;
        }).ToArray();
        var pause = new GameObject("Pause Quests").AddComponent<QuestPauseHUD>();
        (pause.Quest1, pause.Quest2, pause.Quest3) = (elements[3], elements[4], elements[5]);
        // The HUD is activated only after its three rows are assigned.
        var hud = LevelScene.Inactive("Quest HUD", Vector3.zero).AddComponent<QuestHUD>();
        (hud.Quest1, hud.Quest2, hud.Quest3) = (elements[0], elements[1], elements[2]);
        hud.gameObject.SetActive(true);
    }

    /// <summary>A block (solid 1 x 2 box) at x, high above the ground, with an animated child.</summary>
    private static Block Block(float x)
    {
        // The last argument false gives a solid collider, unlike the teleporter pad, which passes
        // true for a trigger.
        var go = LevelScene.Object("Block", x, 10f, new Vector2(1f, 2f), false);
        // Deactivated so Block wakes only after its animated sprite child exists.
        go.SetActive(false);
        LevelScene.Child(go, "Sprite", Vector3.zero).AddComponent<Animator>();
        var block = go.AddComponent<Block>();
        go.SetActive(true);
        return block;
    }

    /// <summary>A teleporter pad: a 1 x 1 trigger on the ground at x, with its animator.</summary>
    private static Teleporter Teleporter(float x)
    {
        var go = LevelScene.Object("Teleporter", x, 0.5f, Vector2.one, true);
        go.SetActive(false);
        go.AddComponent<Animator>();
        var teleporter = go.AddComponent<Teleporter>();
        go.SetActive(true);
        return teleporter;
    }

    /// <summary>
    /// A belt of the size centred on the ground at x, running right: a belt sprite and the effector
    /// child (trigger just above the floor; its area effector pushes only items).
    /// </summary>
    private static Treadmill Treadmill(float x, float size)
    {
        var go = LevelScene.Inactive("Treadmill", new Vector3(x, 0f));
        var belt = LevelScene.Child(go, "Belt", Vector3.zero);
        belt.AddComponent<SpriteRenderer>();
        belt.AddComponent<Animator>();
        var effector = LevelScene.Child(go, "Effector", new Vector3(0f, 0.1f));
        effector.AddComponent<CapsuleCollider2D>().isTrigger = true;
        // The mask is a bit set for the Item layer's index, so the effector pushes items and
        // leaves players to the belt.
        effector.AddComponent<AreaEffector2D>().colliderMask = 1 << LayerMask.NameToLayer("Item");
        var treadmill = go.AddComponent<Treadmill>();
        (treadmill.RightDirection, treadmill.TreadmillSize, treadmill.EffectorCollidersGO) = (true, size, effector);
        treadmill.TreadmillEffector = effector.AddComponent<TreadmillEffector>();
        go.SetActive(true);
        return treadmill;
    }

    /// <summary>A castle gate on one side with its five damage stages and its hit light.</summary>
    private static CastleGate Gate(bool right)
    {
        var go = LevelScene.Inactive(right ? "Right Gate" : "Left Gate", Vector3.zero);
        go.AddComponent<SpriteRenderer>();
        var gate = go.AddComponent<CastleGate>();
        gate.IsRightGate = right;
        // Five sprites, indexed 0 to 4. The castle test expects index n on both gates after n
        // quarters of damage.
        gate.GateSprites = Enumerable.Range(0, 5).Select(i => new Sprite { name = "Gate " + i }).ToArray();
        gate.LightParticle = LevelScene.Child(go, "Light", Vector3.zero).AddComponent<ParticleSystem>();
        go.SetActive(true);
        return gate;
    }
    #endregion

    #region D6 Power generator
    [Fact]
    public void TheGeneratorPowersItsStationsOffWhenItRunsOutAndAPowerItemPowersThemOnOrRefillsIt()
    {
        var pads = Level();
        // With two players the generator runs for 2 seconds: still active at 1.9 s and off at 2.1
        // s.
        Settings.PowerGenerator.Players2 = 2f;
        var fuel = LevelScene.Storage(-3.4f, ItemId.Fuel);
        var cannon = LevelScene.Cannon(6f, LevelScene.TargetArea(10f, 0));
        LevelScene.Storage(0.4f, ItemId.Power);
        var generator = Placed<PowerGenerator>(-0.4f, g =>
        {
            LevelScene.Bar(g.gameObject);
            g.affectedStations = new[] { fuel.interactable, cannon.interactable };
        });

        Seconds(1.9f);
        Assert.True(generator.IsActive);
        Seconds(0.2f);
        Assert.False(generator.IsActive);
        // Running out powers off every station listed in affectedStations, and the cannon shows it
        // in its status text.
        Assert.True(fuel.IsPowerOff && cannon.IsPowerOff);
        Assert.Equal("PWR OFF", cannon.CannonStatus.text);
        // Player 1 stands at the fuel storage, which now refuses to hand out fuel.
        Tap(pads[1], "Interact");
        Assert.Null(Held(1));

        // Player 0 takes a power item from the storage at 0.4. After two frames, the same interact
        // feeds it to the generator at -0.4.
        Tap(pads[0], "Interact");
        Assert.Equal(ItemId.Power, Held(0));
        Frames(2);
        Tap(pads[0], "Interact");
        Assert.Null(Held(0));
        Assert.True(generator.IsActive);
        Assert.False(fuel.IsPowerOff || cannon.IsPowerOff);
        Tap(pads[1], "Interact");
        Assert.Equal(ItemId.Fuel, Held(1));

        // After 1.5 s the first refill is still running. A second power item is fed, then 1.5 s
        // more passes. That is 3 s after the first refill and past its 2 s, so the generator being
        // active shows the second item refilled it.
        Seconds(1.5f);
        Tap(pads[0], "Interact");
        Frames(2);
        Tap(pads[0], "Interact");
        Seconds(1.5f);
        Assert.True(generator.IsActive);
        // Statistics record one shutdown and two power-ups.
        Assert.Equal((1, 2), (LevelStats.Instance.PowerGeneratorOff, LevelStats.Instance.PowerGeneratorOn));
    }
    #endregion

    #region D7 Station disable and cleaning
    [Fact]
    public void ADisabledStationRefusesWorkUntilCastleInteractCleansIt()
    {
        // QuestScene is passed as the scene so the quest manager and HUD exist before the players
        // join.
        var pad = Level(QuestScene)[0];
        var station = DisableableStorage(0.4f);
        var sprite = station.GetComponent<SpriteRenderer>();
        var initial = sprite.material;
        // Two frames let the station register with the level manager's list of disableable
        // stations.
        Frames(2);
        Assert.Contains(station, LevelManager.Instance.DisableableStations);

        // Clean time and disabled material are set after waking but before DisableStation, which
        // swaps in that material.
        station.CleanTime = 1f;
        station.DisabledMaterial = new Material { name = "Disabled" };
        station.DisableStation();
        Assert.Same(station.DisabledMaterial, sprite.material);
        Assert.Equal(1, LevelStats.Instance.StationsDisabled);
        // Level 15's third quest forbids disablers, so its relic row shows the fail mark at once.
        Assert.True(QuestHUD.Instance.Quest3.Bunny.BunnyRelicFail.gameObject.activeSelf);
        Tap(pad, "Interact");
        Assert.Null(Held(0));

        // CastleInteract on a disabled station starts cleaning, blocks the player's input and
        // shows the disable bar.
        Tap(pad, "CastleInteract");
        Assert.True(Player(0).PlayerBase.InputBlocked);
        Assert.True(station.DisableBarHolder.activeSelf);
        // 1.05 s is just past the 1 s CleanTime.
        Seconds(1.05f);
        Assert.False(station.IsDisabled || Player(0).PlayerBase.InputBlocked || station.DisableBarHolder.activeSelf);
        // The cleaning sound must have been stopped, not left playing.
        Assert.DoesNotContain(AkSoundEngine.Posted, e => e.EventName == "Cleaning_Cannon" && e.IsPlaying);
        Assert.Same(initial, sprite.material);
        Frames(2);
        Tap(pad, "Interact");
        Assert.Equal(ItemId.Fuel, Held(0));
    }
    #endregion

    #region D8 Level mechanisms
    [Fact]
    public void APipelineCarriesTheItemToItsOtherEndWhereItCanBeTaken()
    {
        var pads = Level();
        // Player 0 at x = 0 reaches the raw-fuel storage at -0.4 and the near pipe end at 0.4; the
        // far end at -3.4 sits by player 1.
        LevelScene.Storage(-0.4f, ItemId.RawFuel);
        var (near, far) = (Placed<Pipeline>(0.4f, Pipe), Placed<Pipeline>(-3.4f, Pipe));
        (near.ConnectedPipeline, far.ConnectedPipeline) = (far, near);
        Frames(2);
        Tap(pads[0], "Interact");
        var item = Player(0).CurrentItem.gameObject;
        Frames(2);

        // Dropping into the near end hides the item, and both ends stay occupied for the whole
        // trip.
        Tap(pads[0], "CastleInteract");
        Assert.Null(Held(0));
        Assert.False(item.activeSelf);
        Assert.True(near.IsOccupied && far.IsOccupied);
        // After TimeOfArrival the item reappears on the far end's holder and becomes that end's
        // current item.
        Seconds(1f);
        Assert.True(item.activeSelf);
        Assert.Equal(far.ItemHolder.position, item.transform.position);
        Assert.Same(item.GetComponent<Item>(), far.currentItem);

        Frames(2);
        // Taking it from the far end frees both ends.
        Tap(pads[1], "CastleInteract");
        Assert.Equal(ItemId.RawFuel, Held(1));
        Assert.False(near.IsOccupied || far.IsOccupied);
    }

    [Fact]
    public void ABlockSwitchSwapsTheActiveGroupAfterItsLockoutForAllItsSwitches()
    {
        var pads = Level();
        var (a, b) = (Block(20f), Block(24f));
        // Both switches share the same two groups and start with group A active.
        System.Action<BlockSwitch> wire = s => (s.InputAnim, s.IsGroupAActive, s.BlocksGroupA, s.BlocksGroupB) = (LevelScene.Prompt(s.gameObject), true, new[] { a }, new[] { b });
        var (first, second) = (Placed(0.4f, wire), Placed(30f, wire));
        (first.OtherSwitches, second.OtherSwitches) = (new[] { second }, new[] { first });
        float lockout = Settings.BlockSwitchChangeDuration;
        // Player 1 is moved beside the second switch at x = 30 so both players can press.
        LevelScene.Stand(Player(1).PlayerBase, 30f);
        // Waits out one lockout after start: group A is solid, and group B has its collider off
        // and its IsOn flag false.
        Seconds(lockout + 0.1f);
        Assert.True(a.GetComponent<Collider2D>().enabled);
        Assert.False(b.GetComponent<Collider2D>().enabled || b.GetComponentInChildren<Animator>().GetBool("IsOn"));

        // A press turns group A's animation off at once and lights both switches green for the
        // lockout.
        Tap(pads[0], "CastleInteract");
        Assert.False(a.GetComponentInChildren<Animator>().GetBool("IsOn"));
        Assert.True(first.GetComponent<Animator>().GetBool("IsGreen") && second.GetComponent<Animator>().GetBool("IsGreen"));
        // More presses from either switch during the lockout do not flip the groups back. After
        // it, B is on and both switches report B active.
        Tap(pads[0], "CastleInteract");
        Tap(pads[1], "CastleInteract");
        Seconds(lockout + 0.1f);
        Assert.False(a.GetComponent<Collider2D>().enabled);
        Assert.True(b.GetComponent<Collider2D>().enabled && b.GetComponentInChildren<Animator>().GetBool("IsOn"));
        Assert.False(first.IsGroupAActive || second.IsGroupAActive);
    }

    [Fact]
    public void ATeleporterLeverMovesWhatStandsOnOnePadToTheOtherExceptScalesThenTheLinkedLeversRecharge()
    {
        var pads = Level();
        var (home, away) = (Teleporter(-3f), Teleporter(10f));
        (home.connectedTeleporters, away.connectedTeleporters) = (away, home);
        // A small scale body on the Scales layer rests on the home pad beside player 1.
        var scale = LevelScene.Object("Scale", -3.4f, 0.25f, new Vector2(0.3f, 0.5f), false);
        scale.layer = (int)Layers.Scales;
        scale.AddComponent<Rigidbody2D>();
        System.Action<TeleporterLever> wire = l => (l.InputAnim, l.Teleporters) = (LevelScene.Prompt(l.gameObject), new[] { home, away });
        // One lever by player 0 at 0.4, one at 10.4 by the away pad. Each lists the other so both
        // recharge together.
        var (near, far) = (Placed(0.4f, wire), Placed(10.4f, wire));
        (near.TeleporterLevers, far.TeleporterLevers) = (new[] { far }, new[] { near });
        var player = LevelManager.Instance.PlayersBase[1].transform;
        Frames(2);

        // A pull puts both pads on cooldown. After TeleportTime, player 1 is on the away pad while
        // the scale stays at -3.4.
        Tap(pads[0], "CastleInteract");
        Assert.True(home._anim.GetBool("IsCooldown") && away._anim.GetBool("IsCooldown"));
        Seconds(Settings.TeleporterTeleportTime);
        Assert.Equal(10f, player.position.x, 3);
        Assert.Equal(-3.4f, scale.transform.position.x, 3);
        Assert.False(home._anim.GetBool("IsCooldown"));

        Frames(2);
        // Player 1, now by the far lever, pulls straight away. Nothing moves because the linked
        // levers are recharging.
        Tap(pads[1], "CastleInteract");
        Seconds(Settings.TeleporterTeleportTime + 0.1f);
        Assert.Equal(10f, player.position.x, 3);
        // After the recharge time the same pull sends player 1 back to the home pad at -3.
        Seconds(Settings.TeleporterRechargeTime);
        Tap(pads[1], "CastleInteract");
        Seconds(Settings.TeleporterTeleportTime);
        Assert.Equal(-3f, player.position.x, 3);
    }

    [Fact]
    public void TheTreadmillButtonRunsTheBeltsForTheirTimeAndTheLeverReversesThem()
    {
        var pad = Level()[0];
        // With two players a button press runs the belts for 1.5 s.
        Settings.TreadmillButton.Players2 = 1.5f;
        // A size-4 belt centred on -3, with player 1 on it and the item placed on it at -4.5.
        var treadmill = Treadmill(-3f, 4f);
        var item = Object.Instantiate(Resources.Load<GameObject>(ResourcesPaths.ItemsPrefabPath + ItemId.RawAmmo), new Vector3(-4.5f, 0.25f), Quaternion.identity);
        var button = Placed<TreadmillButton>(0.4f, b => (b.buttonSpr, b.Treadmills) = (LevelScene.Child(b.gameObject, "Light", Vector3.up).AddComponent<SpriteRenderer>(), new[] { treadmill }));
        var lever = Placed<TreadmillLever>(-0.6f, l => (l.InputAnim, l.Treadmill, l.OtherLevers) = (LevelScene.Prompt(l.gameObject), new[] { treadmill }, new TreadmillLever[0]));
        var player = LevelManager.Instance.PlayersBase[1].transform;

        Seconds(0.5f);
        Assert.Equal(Color.green, button.buttonSpr.color);
        // Moving from -3 to about -2 in 0.5 s means the belt carries a player about 2 units a
        // second to the right.
        Assert.InRange(player.position.x, -2.1f, -1.9f);
        Assert.True(item.GetComponent<Rigidbody2D>().velocity.x > 5f);

        // Player 0 at 0 is nearer the lever at -0.6 than the button at 0.4. Pulling it reverses
        // the belt, and the player then drifts about 1 unit left in 0.5 s.
        Tap(pad, "CastleInteract");
        Assert.False(treadmill.RightDirection || lever.GetComponent<Animator>().GetBool("IsRight"));
        float x = player.position.x;
        Seconds(0.5f);
        Assert.InRange(player.position.x, x - 1.1f, x - 0.9f);

        // At 1.6 s in, the 1.5 s run has ended: the light turns red and the player stops moving.
        Seconds(0.6f);
        Assert.Equal(Color.red, button.buttonSpr.color);
        x = player.position.x;
        Seconds(0.2f);
        Assert.Equal(x, player.position.x, 3);
        // Pressing again restarts the belt, still reversed, with the light green.
        Tap(pad, "CastleInteract");
        Seconds(0.5f);
        Assert.Equal(Color.green, button.buttonSpr.color);
        Assert.True(player.position.x < x - 0.9f);
    }
    #endregion

    #region D9 Castle view
    [Fact]
    public void CastleDamageChangesTheGatesAtEachQuarterAndTheHealthHudFollows()
    {
        Level();
        var (left, right) = (Gate(false), Gate(true));
        var hud = LevelScene.Inactive("Castle Health", Vector3.zero).AddComponent<CastleHealthHUD>();
        hud.healthBar = LevelScene.Child(hud.gameObject, "Bar", Vector3.zero).AddComponent<Image>();
        hud.HealthPercentage = LevelScene.Child(hud.gameObject, "Percentage", Vector3.zero).AddComponent<TextMeshProUGUI>();
        hud.gameObject.SetActive(true);
        Frames(1);
        // Damage is dealt in quarters of the two-player castle health. For example, after stage 2
        // the bar fill is 0.5 and the text reads "50".
        float quarter = Settings.CastleHealth.Players2 / 4f;

        for (int stage = 1; stage <= 4; stage++)
        {
            LevelManager.Instance.CastleDamageTaken(quarter, true);
            Assert.Same(left.GateSprites[stage], left.GetComponent<SpriteRenderer>().sprite);
            Assert.Same(right.GateSprites[stage], right.GetComponent<SpriteRenderer>().sprite);
            Assert.Equal(1f - stage / 4f, hud.healthBar.fillAmount, 3);
            Assert.Equal((100 - 25 * stage).ToString(), hud.HealthPercentage.text);
        }
        // After the hits, only the right gate's light is still playing.
        Assert.True(right.LightParticle.isPlaying);
        Assert.False(left.LightParticle.isPlaying);
        Assert.Contains(AkSoundEngine.Posted, e => e.EventName == "Gate_00");
    }

    [Fact]
    public void HoldingAltActionFadesTheCastleViewOutAndReleasingFadesItBack()
    {
        var pad = Level()[0];
        var view = LevelScene.Inactive("Castle View", Vector3.zero);
        var group = view.AddComponent<CanvasGroup>();
        view.AddComponent<CastleView>();
        view.SetActive(true);

        // Holding UIAltAction fades the group to 0.2 within 0.6 s and keeps it there, and
        // releasing it returns it to 1 within 0.6 s.
        pad.SetActionValue("UIAltAction", 1f);
        Seconds(0.6f);
        Assert.Equal(0.2f, group.alpha, 3);
        Seconds(0.5f);
        Assert.Equal(0.2f, group.alpha, 3);
        pad.SetActionValue("UIAltAction", 0f);
        Seconds(0.6f);
        Assert.Equal(1f, group.alpha, 3);
    }
    #endregion
}
