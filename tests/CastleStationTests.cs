/*
 * Plays the castle stations in a built level scene. Monica, on _pad, walks to stations placed by
 * LevelScene and acts through Use and Tap; Magali joins only to make it a two-player level.
 * Station state is read back from animators, LevelStats counters, the cannon's state and text, and
 * AkSoundEngine's post log. Enemy and Drop build enemies and bullets directly, so the bullet tests
 * hit an area without firing a cannon. Frames and Seconds advance the game between checks, so
 * asserts placed in between test intermediate states.
 */
using System.Linq;
using Rewired;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs D1-D5: storage, workshop and altar, cannon, cannon lever and the bullets' effects, played by
/// the first of two players.
/// </summary>
public class CastleStationTests : GameTest
{
    #region Scene
    /// <summary>
    /// _pad drives _player; StartLevel sets both, and every test calls it first.
    /// </summary>
    private Joystick _pad;
    private PlayerBase _player;

    /// <summary>Two players in a level; the first one (on _pad) plays.</summary>
    private void StartLevel()
    {
        Boot();
        _pad = LevelScene.Join(CharacterId.Monica);
        LevelScene.Join(CharacterId.Magali);
        LevelScene.Build();
        // PlayersBase[0] is the first player joined, the one on _pad.
        _player = LevelManager.Instance.PlayersBase[0];
    }

    /// <summary>
    /// Acts at world x with Interact unless another action is given; cannons and levers are used
    /// with CastleInteract.
    /// </summary>
    private void Use(float x, string action = "Interact") => Use(_player, _pad, x, action);

    /// <summary>
    /// Null when the hands are empty; otherwise the ItemId of the held Item.
    /// </summary>
    private ItemId? Held => _player.PlayerInteractions.CurrentItem?.GetComponent<Item>().id;

    /// <summary>A basic melee enemy at x walking right to a castle gate at x = 30.</summary>
    private static EnemyBasicMelee Enemy(float x)
    {
        // One CastleGate per scene. The first Enemy call creates it at x = 30 on layer 13 with a
        // renderer, and later calls reuse it.
        if (Object.FindObjectOfType<CastleGate>() == null)
        {
            var gate = LevelScene.Object("Gate", 30f, 2f, new Vector2(1f, 4f), false);
            gate.layer = 13;
            gate.AddComponent<SpriteRenderer>();
            gate.AddComponent<CastleGate>();
        }
        // Built inactive so every component is in place before activation. With gravity off, the
        // enemy stays at y 0.5, and its small trigger circle is what target areas overlap.
        var go = LevelScene.Inactive("Basic Melee", new Vector3(x, 0.5f));
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>().gravityScale = 0f;
        var circle = go.AddComponent<CircleCollider2D>();
        circle.radius = 0.2f;
        circle.isTrigger = true;
        go.AddComponent<EnemyIdleStun>();
        var enemy = go.AddComponent<EnemyBasicMelee>();
        go.SetActive(true);
        return enemy;
    }

    /// <summary>A bullet of the ammo dropped just above the target area.</summary>
    private static BulletBase Drop(ItemId ammo, TargetArea area)
    {
        // Loads the ammo's bullet prefab by the ItemId's name and spawns it 0.8 above the area's
        // centre, so it lands in that area without a cannon.
        var prefab = Resources.Load<GameObject>(LevelScene.BulletPath + ammo);
        return Object.Instantiate(prefab, area.transform.position + new Vector3(0f, 0.8f), Quaternion.identity).GetComponent<BulletBase>();
    }
    #endregion

    #region D1 Storage
    [Fact]
    public void StorageHandsANewItemIntoEmptyHandsOnlyWhilePowered()
    {
        StartLevel();
        var storage = LevelScene.Storage(4f, ItemId.RawFuel);
        // The storage is powered off first, and the interaction that follows must give nothing.
        storage.interactable.OnPowerOff();

        Use(4f);
        Assert.Null(Held);

        // Powered again, one interaction puts a RawFuel item under the ItemHolder and counts one
        // RawFuel. A second interaction with full hands must not spawn another Item.
        storage.interactable.OnPowerOn();
        Use(4f);
        Assert.Equal(ItemId.RawFuel, Held);
        Assert.Same(_player.PlayerInteractions.ItemHolder, _player.PlayerInteractions.CurrentItem.transform.parent);
        Assert.Equal(1, LevelStats.Instance.RawFuel);

        Use(4f);
        Assert.Single(Object.FindObjectsOfType<Item>());
    }
    #endregion

    #region D2 Factory
    [Fact]
    public void AWorkshopCraftsTheProductIntoTheHandsAfterTheProductionTimeBlockingThePlayer()
    {
        StartLevel();
        LevelScene.Storage(4f, ItemId.RawFuel);
        // manual = true makes this a workshop: handing in the material holds the player crafting
        // (input blocked, IsCrafting). The product arrives in hand between 1.3 s and 1.6 s.
        LevelScene.Factory(8f, new MaterialProduct { Material = ItemId.RawFuel, Product = ItemId.Fuel, manual = true });

        Use(4f);
        Use(8f);
        Assert.Null(Held);
        Assert.True(_player.InputBlocked && _player.Animator.GetBool("IsCrafting"));

        Seconds(1.3f);
        Assert.True(_player.InputBlocked);
        Seconds(0.3f);
        Assert.Equal(ItemId.Fuel, Held);
        Assert.False(_player.InputBlocked || _player.Animator.GetBool("IsCrafting"));
    }

    [Fact]
    public void AnAltarWorksAloneWhilePoweredAndItsProductIsPickedUpLater()
    {
        StartLevel();
        LevelScene.Storage(4f, ItemId.BaseAmmo);
        // Without manual the station works alone: it takes the ammo, posts Altar_Cast and leaves
        // the player free.
        var altar = LevelScene.Factory(8f, new MaterialProduct { Material = ItemId.BaseAmmo, Product = ItemId.StunAmmo });
        var animator = altar.GetComponent<Animator>();

        Use(4f);
        Use(8f);
        Assert.Null(Held);
        Assert.False(_player.InputBlocked);
        Assert.True(animator.GetBool("IsWork"));
        Assert.True(Posted("Altar_Cast"));

        // Unpowered time must not count: 2 s powered plus 5 s off is not ready, but another 2.1 s
        // powered is. The finished product posts Altar_Done_Hercules and counts one StunAmmo.
        Seconds(2f);
        altar.GetComponent<Interactable>().OnPowerOff();
        Seconds(5f);
        Assert.False(animator.GetBool("IsReady"));
        altar.GetComponent<Interactable>().OnPowerOn();
        Seconds(2.1f);
        Assert.True(animator.GetBool("IsReady"));
        Assert.True(Posted("Altar_Done_Hercules"));
        Assert.Equal(1, LevelStats.Instance.StunAmmo);

        // A power cycle keeps the finished product. Interacting afterwards hands it over and
        // clears IsReady.
        altar.GetComponent<Interactable>().OnPowerOff();
        altar.GetComponent<Interactable>().OnPowerOn();
        Use(8f);
        Assert.Equal(ItemId.StunAmmo, Held);
        Assert.False(animator.GetBool("IsReady"));
    }
    #endregion

    #region D3 Cannon
    [Fact]
    public void FuelAndAmmoMakeACannonReadyItFiresAlongItsArcAndIsCleanedBackToEmpty()
    {
        StartLevel();
        LevelScene.Storage(4f, ItemId.Fuel);
        LevelScene.Storage(6f, ItemId.DamageAmmo);
        // The target area sits 2.5 to the right of the cannon.
        var cannon = LevelScene.Cannon(12f, LevelScene.TargetArea(14.5f, 1));

        // Fuel alone fills the fuel socket, but the cannon stays Empty. Adding ammo makes it
        // Ready, shows "Cannon Ready" and hides both sockets.
        Use(4f);
        Use(12f);
        Assert.False(cannon.FuelSocket.GetBool("IsEmpty"));
        Assert.Equal(Cannon.CannonState.Empty, cannon.CurrentState);
        Use(6f);
        Use(12f);
        Assert.Equal(Cannon.CannonState.Ready, cannon.CurrentState);
        Assert.Equal("Cannon Ready", cannon.CannonStatus.text);
        Assert.False(cannon.BulletSocket.gameObject.activeSelf || cannon.FuelSocket.gameObject.activeSelf);
        Assert.True(Posted("Cannon_Load_Coal") && Posted("Cannon_Load_Ammo") && Posted("Cannon_Ready"));

        // Copies the predicted arc before firing, so the bullet's position after five 0.02 s
        // frames can be compared with arc[5] to 3 decimals.
        var arc = cannon.CannonBase.Trajectory.predictionPoints.ToList();
        // Holding CastleInteract for one frame fires. The bullet starts at the muzzle, the cannon
        // turns Dirty, and the player's controller logs the (1, 1f, 0.5f) vibration entry.
        _pad.SetActionValue("CastleInteract", 1f);
        Frames(1, 0.02f);
        _pad.SetActionValue("CastleInteract", 0f);
        var bullet = Object.FindObjectOfType<BulletDamage>();
        Assert.Equal(cannon.CannonBase.Muzzle.position, bullet.transform.position);
        Frames(5, 0.02f);
        Assert.Equal(arc[5].x, bullet.transform.position.x, 3);
        Assert.Equal(arc[5].y, bullet.transform.position.y, 3);
        Assert.Equal(Cannon.CannonState.Dirty, cannon.CurrentState);
        Assert.Equal("Dirty", cannon.CannonStatus.text);
        Assert.Equal(1, LevelStats.Instance.DamageBullet);
        Assert.Contains((1, 1f, 0.5f), _player.RewiredPlayer.VibrationLog);
        Assert.True(Posted("Cannon_Fire") && Posted("Cannon_Travel"));

        // A tap starts cleaning, which blocks the player. After 1.5 s the cannon is Empty again,
        // with the empty fuel socket shown.
        Tap(_pad, "CastleInteract");
        Assert.True(_player.InputBlocked);
        Seconds(1.5f);
        Assert.Equal(Cannon.CannonState.Empty, cannon.CurrentState);
        Assert.False(_player.InputBlocked);
        Assert.True(cannon.FuelSocket.gameObject.activeSelf && cannon.FuelSocket.GetBool("IsEmpty"));
    }

    [Fact]
    public void PowerLossWhileACannonIsCleanedStopsTheCleaningSoundBarAndAnimationUntilCleaningIsTakenUpAgain()
    {
        StartLevel();
        var cannon = LevelScene.Cannon(12f, LevelScene.TargetArea(14.5f, 1));
        var bar = cannon.GetComponent<ProgressionBar>();
        // CheatLoadCannonDmg loads the cannon without carried items. Firing with CastleInteract
        // leaves it Dirty, so the tap that follows starts cleaning.
        cannon.CheatLoadCannonDmg();
        Use(12f, "CastleInteract");
        Tap(_pad, "CastleInteract");
        Assert.True(bar.IsActive && _player.Animator.GetBool("IsCrafting"));

        // Losing power stops the progression bar, the crafting animation and any playing
        // Cleaning_Cannon sound. After power returns the player must tap again, and a full 1.5 s
        // then empties the cannon.
        cannon.interactable.OnPowerOff();
        Assert.False(bar.IsActive || _player.Animator.GetBool("IsCrafting"));
        Assert.DoesNotContain(AkSoundEngine.Posted, e => e.EventName == "Cleaning_Cannon" && e.IsPlaying);
        cannon.interactable.OnPowerOn();
        Frames(2);
        Tap(_pad, "CastleInteract");
        Assert.True(bar.IsActive && _player.Animator.GetBool("IsCrafting"));
        Seconds(1.5f);
        Assert.Equal(Cannon.CannonState.Empty, cannon.CurrentState);
    }

    [Fact]
    public void ACannonWhoseDataNamesNoLoadedTargetAreaStillDrawsItsArcAndFires()
    {
        StartLevel();
        var cannon = LevelScene.Cannon(12f, LevelScene.TargetArea(14.5f, 1));
        // Target area id 9 matches no area in the scene (the only one has id 1). The cannon must
        // still compute prediction points and fire.
        cannon.CannonBase.SetProperties(new CannonData { name = "Cannon", position = new Vector3(12f, 1f), rotation = Quaternion.identity,
            targetAreaData = new TargetAreaData { id = 9 }, cartesianLocation = "Right", worldLocation = "Surface", lookDirection = "Right" });
        Frames(1);
        Assert.NotEmpty(cannon.CannonBase.Trajectory.predictionPoints);

        cannon.CheatLoadCannonDmg();
        Use(12f, "CastleInteract");
        Assert.Equal(Cannon.CannonState.Dirty, cannon.CurrentState);
        Assert.NotNull(Object.FindObjectOfType<BulletDamage>());
    }
    #endregion

    #region D4 Cannon lever
    [Fact]
    public void ALeverCyclesItsCannonsTargetsRotationsAndVelocitiesThenWaitsOutItsCooldown()
    {
        StartLevel();
        var first = LevelScene.TargetArea(14.5f, 1);
        var second = LevelScene.TargetArea(18f, 2);
        var cannon = LevelScene.Cannon(12f, first);
        var go = LevelScene.Station(8f);
        go.AddComponent<Animator>();
        var lever = go.AddComponent<CannonLever>();
        lever.InputAnim = LevelScene.Prompt(go);
        // One cannon with one alternative setup: the second area, a 30 degree rotation and
        // velocity (6, 4). The lever toggles between the cannon's own setup and this entry.
        lever.CannonsInfo = new[] { new CannonLeverInfo { Cannon = cannon, TargetAreas = { second.gameObject }, Rotations = { 30f }, Velocities = { new Vector2(6f, 4f) } } };
        go.SetActive(true);

        Use(8f, "CastleInteract");
        // The switch lands within 0.5 s of the tap. Right after the tap the old target is still
        // set, while the animator already shows IsRight.
        Tap(_pad, "CastleInteract");
        Assert.Same(first.gameObject, cannon.CannonBase.TargetArea);
        Assert.True(go.GetComponent<Animator>().GetBool("IsRight"));
        Seconds(0.5f);
        Assert.Same(second.gameObject, cannon.CannonBase.TargetArea);
        Assert.Equal((6f, 4f), (cannon.CannonBase.V0x, cannon.CannonBase.V0y));
        Assert.Equal(30f, cannon.transform.eulerAngles.z, 1);
        Frames(1);
        var arc = cannon.CannonBase.Trajectory.predictionPoints;
        // The arc is read a frame after the switch, so it reflects the raised barrel.
        Assert.True(arc[1].y > arc[0].y, "a barrel raised 30 degrees shoots upward");

        // The second tap returns to the first area, velocity (5, 5) and rotation 0. Two
        // Cannon_Lever posts show that both taps acted.
        Tap(_pad, "CastleInteract");
        Seconds(0.6f);
        Assert.Same(first.gameObject, cannon.CannonBase.TargetArea);
        Assert.Equal((5f, 5f), (cannon.CannonBase.V0x, cannon.CannonBase.V0y));
        // % 360 allows eulerAngles to report the rest angle as 360.
        Assert.Equal(0f, cannon.transform.eulerAngles.z % 360f, 1);
        Assert.Equal(2, AkSoundEngine.Posted.Count(e => e.EventName == "Cannon_Lever"));
    }
    #endregion

    #region D5 Bullets
    [Fact]
    public void ADamageBulletTakesOneHitPointFromEachEnemyInTheAreaCountsKillsAndShakesTheCamera()
    {
        StartLevel();
        var area = LevelScene.TargetArea(4f, 1);
        // Both enemies stand in the area. After two setup frames the second gets 2 hit points, so
        // one bullet kills only the first and the enemy count drops from 5 to 4.
        var (weak, strong) = (Enemy(3.5f), Enemy(3.7f));
        LevelManager.Instance.numberOfEnemies = 5;
        Frames(2);
        strong.HitPoints = 2;
        var camera = Camera.main.transform;
        var still = camera.position;

        var bullet = Drop(ItemId.DamageAmmo, area);
        // Steps at most 30 frames, until the bullet's rigidbody stops simulating on impact.
        for (int i = 0; i < 30 && bullet._rb2D.simulated; i++)
        {
            Frames(1);
        }
        // The camera is displaced right after the impact and back in place within 0.3 s. The
        // bullet object is destroyed within 3 s more.
        Assert.NotEqual(still, camera.position);
        Assert.Equal((0, 1), (weak.HitPoints, strong.HitPoints));
        Assert.Equal(1, bullet.GetComponent<BulletDamage>().enemiesKilled);
        Assert.Equal(4, LevelManager.Instance.numberOfEnemies);
        Assert.Equal(1, LevelStats.Instance.OneBulletDamage);
        Assert.True(Posted("Ammo_Blue_Impact") && Posted("Basic_Melee_Death"));

        Seconds(0.3f);
        Assert.Equal(still, camera.position);
        Seconds(3f);
        // Unity's bool conversion is false for a destroyed object.
        Assert.False(bullet);
    }

    [Fact]
    public void AStunBulletStunsTheEnemiesInTheAreaAndLeavesAStunArea()
    {
        StartLevel();
        var area = LevelScene.TargetArea(4f, 1);
        var enemies = new[] { Enemy(3.5f), Enemy(3.7f) };
        Frames(2);
        // A third enemy is created and destroyed before the drop, so the stun must skip an enemy
        // that no longer exists; only 2 stuns are counted.
        var killed = Enemy(3.9f);
        Frames(2);
        Object.Destroy(killed.gameObject);
        Frames(1);

        Drop(ItemId.StunAmmo, area);
        Frames(20);
        Assert.All(enemies, e => Assert.True(e.IsStunned));
        var stunArea = Object.FindObjectOfType<AreaEffectStun>();
        // The stun area's timer starts at about 3 s. Enemies stay stunned and in place at 2.5 s,
        // and by 3.5 s they are free and walking right, with the area gone.
        Assert.Equal(3f, stunArea.Timer, 0);
        Assert.Equal(2, LevelStats.Instance.OneBulletStun);
        var x = enemies[0].transform.position.x;

        Seconds(2.5f);
        Assert.True(enemies[0].IsStunned);
        Assert.Equal(x, enemies[0].transform.position.x);
        Seconds(1f);
        Assert.All(enemies, e => Assert.False(e.IsStunned));
        Assert.False(stunArea);
        Assert.True(enemies[0].transform.position.x > x);
    }

    [Fact]
    public void ASlowBulletLeavesASlowAreaThatSlowsAnEnemyWalkingInAndRestoresItWhenItLeaves()
    {
        StartLevel();
        // Slow area at x 2, with the enemy starting at x 0 and walking right. At 1 s it is not yet
        // inside (speed 1). At 2 s it is inside, at half speed, with the slow material. By 4.4 s
        // it has walked out, so full speed is back while the area still exists, and one slowed
        // enemy is counted.
        var area = LevelScene.TargetArea(2f, 1);
        Drop(ItemId.SlowAmmo, area);
        Frames(20);
        var slowArea = Object.FindObjectOfType<AreaEffectSlow>();
        Assert.Equal(new Vector3(2f, 1f), slowArea.transform.position);
        var enemy = Enemy(0f);
        var walk = enemy.GetComponent<EnemyMovementWalk>();

        Seconds(1f);
        Assert.Equal(1f, walk.MoveSpeed);
        Seconds(1f);
        Assert.Equal(0.5f, walk.MoveSpeed);
        Assert.True(enemy.IsSlowed);
        Assert.Same(slowArea.EnemySlowMaterial, enemy.GetComponent<SpriteRenderer>().material);
        Seconds(2.4f);
        Assert.True(slowArea);
        Assert.Equal(1f, walk.MoveSpeed);
        Assert.False(enemy.IsSlowed);
        Assert.Equal(1, LevelStats.Instance.EnemiesSlowed);
    }
    #endregion
}
