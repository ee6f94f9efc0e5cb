using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;

/// <summary>
/// What a level scene holds, for the level tests: players joined from PlayerInfos, the managers, a
/// ground, four character spawns and the castle stations; and the prefabs the code loads (playable
/// character, items, bullets, slow and stun areas) handed to the asset store.
/// </summary>
public static class LevelScene
{
    public const int GroundLayer = 10;
    public const int StairLayer = 11;
    public const string BulletPath = "Prefabs/Gameplay/Bullet/PFAB_Bullet_";
    public const string SlowAreaPath = "Prefabs/Gameplay/Bullet/PFAB_SlowArea";
    /// <summary>Where a standing character's pivot rests on the ground (its feet at y = 0).</summary>
    public const float StandY = 0.45f;

    #region Level
    /// <summary>
    /// After the boot: a PlayerInfo for the character, played by the next Rewired player on a new pad.
    /// Characters get placeholder animators (the database has no art).
    /// </summary>
    public static Joystick Join(CharacterId id)
    {
        var game = GameManager.Instance;
        foreach (var c in game.CharacterDatabase.Characters.Where(c => c.CharacterAnimator == null))
        {
            c.CharacterAnimator = new RuntimeAnimatorController { name = c.Name };
            c.CharacterHUDAnimator = new RuntimeAnimatorController { name = c.Name + " HUD" };
        }
        var pad = ReInput.controllers.PlugJoystick("Pad");
        var player = ReInput.players.GetPlayer(game.PlayersInfo.Count);
        player.controllers.AddController(pad, true);
        game.SetPlayers(game.CharacterDatabase.Characters.First(c => c.CharacterId == id), player, player.id, player.id, pad.id);
        return pad;
    }

    /// <summary>
    /// Hands the prefabs to the store and builds the level (camera, stats, HUD centred on a 1920 x 1080
    /// screen as its canvas is, LevelManager, a ground whose top is y = 0, spawns at x = 0, -3, -6, -9),
    /// then runs until the characters stand.
    /// </summary>
    public static LevelManager Build()
    {
        AddPrefabs();
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        new GameObject("Level Stats").AddComponent<LevelStats>();
        Object("Ground", 0f, -1f, new Vector2(200f, 2f), false).layer = GroundLayer;

        var hud = Inactive("HUD", new Vector3(960f, 540f)).AddComponent<HUDManager>();
        hud.pausePanel = Panel(hud);
        hud.QuestsPanel = Panel(hud);
        hud.victoryPanel = Panel(hud);
        hud.defeatPanel = Panel(hud);
        hud.CheerAnimationsRectTr = Enumerable.Range(0, 4).Select(i => Portrait(hud)).ToArray();
        hud.DefeatAnimationsRectTr = Enumerable.Range(0, 4).Select(i => Portrait(hud)).ToArray();
        hud.gameObject.SetActive(true);

        var level = new GameObject("Level Manager").AddComponent<LevelManager>();
        for (int i = 0; i < 4; i++)
        {
            var spawn = Inactive("Spawn " + i, new Vector3(-3f * i, 0.5f));
            spawn.AddComponent<CharacterSpawn>().PlayerNumber = i;
            spawn.SetActive(true);
        }
        for (int i = 0; i < 30; i++)
        {
            EngineLoop.Frame(1f / 60f);
        }
        return level;
    }

    /// <summary>Puts a character on the ground at x, at rest (run frames for its contacts to follow).</summary>
    public static void Stand(PlayerBase player, float x)
    {
        player.transform.position = new Vector3(x, StandY);
        player.Rigidbody.velocity = Vector2.zero;
    }

    private static GameObject Panel(HUDManager hud)
    {
        var panel = Child(hud.gameObject, "Panel", Vector3.zero);
        panel.AddComponent<CanvasGroup>();
        return panel;
    }

    private static RectTransform Portrait(HUDManager hud)
    {
        var portrait = Child(hud.gameObject, "Portrait", Vector3.zero);
        portrait.AddComponent<Animator>();
        portrait.SetActive(false);
        return portrait.AddComponent<RectTransform>();
    }
    #endregion

    #region Stations
    /// <summary>A storage handing out items of the id, standing on the ground at x.</summary>
    public static Storage Storage(float x, ItemId id)
    {
        var storage = Station(x).AddComponent<Storage>();
        storage.ItemId = id;
        storage.InputAnim = Prompt(storage.gameObject);
        storage.gameObject.SetActive(true);
        return storage;
    }

    /// <summary>A workshop (manual recipes) or altar (automatic ones) at x, with its bar and animator.</summary>
    public static Factory Factory(float x, params MaterialProduct[] recipes)
    {
        var go = Station(x);
        go.AddComponent<Animator>();
        Bar(go);
        var factory = go.AddComponent<Factory>();
        factory.materialsProducts = recipes;
        factory.InputAnim = Prompt(go);
        go.SetActive(true);
        return factory;
    }

    /// <summary>A target area (trigger 2 x 1 on the ground) at x.</summary>
    public static TargetArea TargetArea(float x, int id)
    {
        var area = Object("Target Area " + id, x, 0.5f, new Vector2(2f, 1f), true);
        area.SetActive(false);
        area.AddComponent<SpriteRenderer>();
        var target = area.AddComponent<TargetArea>();
        target.Id = id;
        area.SetActive(true);
        return target;
    }

    /// <summary>
    /// A cannon at x whose body (the station, a 2 x 2 trigger at y = 1) aims at the target with
    /// velocity (5, 5); its muzzle is half a unit in front of the body. A disableable one has a
    /// StationDisable with its bar.
    /// </summary>
    public static Cannon Cannon(float x, TargetArea target, bool disableable = false)
    {
        var root = Inactive("Cannon", new Vector3(x, 1f));
        root.AddComponent<TrajectoryPredictor>();
        var body = Child(root, "Body", Vector3.zero);
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Animator>();
        var trigger = body.AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(2f, 2f);
        trigger.isTrigger = true;
        Bar(body);
        body.AddComponent<CannonSprites>();
        var cannon = body.AddComponent<Cannon>();
        cannon.Ammos = new[] { ItemId.DamageAmmo, ItemId.StunAmmo, ItemId.SlowAmmo };
        cannon.InputAnim = Prompt(body);
        cannon.CannonStatus = Child(body, "Status", Vector3.up).AddComponent<TextMeshPro>();
        cannon.BulletSocket = Child(body, "Bullet Socket", Vector3.zero).AddComponent<Animator>();
        cannon.FuelSocket = Child(body, "Fuel Socket", Vector3.zero).AddComponent<Animator>();
        cannon.BaseSpr = Child(root, "Base", Vector3.zero).AddComponent<SpriteRenderer>();
        cannon.CannonShotSmokeParticle = Child(body, "Smoke", Vector3.zero).AddComponent<ParticleSystem>();
        var cannonBase = root.AddComponent<CannonBase>();
        cannonBase.CannonPrefab = root;
        cannonBase.CannonBody = body.transform;
        cannonBase.Muzzle = Child(body, "Muzzle", new Vector3(0.5f, 0f)).transform;
        cannonBase.TargetArea = target.gameObject;
        cannonBase.V0x = 5f;
        cannonBase.V0y = 5f;
        if (disableable)
        {
            var disable = body.AddComponent<StationDisable>();
            disable.DisableBarHolder = Child(body, "Disable Bar", Vector3.up);
            disable.DisableBar = Child(disable.DisableBarHolder, "Fill", Vector3.zero).transform;
        }
        root.SetActive(true);
        return cannon;
    }

    /// <summary>An inactive station object at x: sprite, 1 x 1 trigger and Interactable.</summary>
    public static GameObject Station(float x)
    {
        var go = Object("Station", x, 0.5f, Vector2.one, true);
        go.SetActive(false);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Interactable>();
        return go;
    }

    /// <summary>The input prompt child the stations show on highlight.</summary>
    public static Animator Prompt(GameObject station)
    {
        var prompt = Child(station, "Input", Vector3.up);
        prompt.AddComponent<SpriteRenderer>();
        return prompt.AddComponent<Animator>();
    }

    /// <summary>The progression bar of a station: holder and fill.</summary>
    public static void Bar(GameObject station)
    {
        var bar = station.AddComponent<ProgressionBar>();
        bar.barHolder = Child(station, "Bar", Vector3.up);
        bar.bar = Child(bar.barHolder, "Fill", Vector3.zero).transform;
    }
    #endregion

    #region Prefabs
    /// <summary>
    /// The playable character, one item per ItemId, the three bullets and what they leave (ground
    /// effect, slow and stun areas), and the swap particle.
    /// </summary>
    private static void AddPrefabs()
    {
        var swap = Inactive("PFAB_SwapParticle", Vector3.zero);
        swap.AddComponent<ParticleSystem>();
        swap.AddComponent<SwapParticle>();
        UnityEngine.Resources.AddAsset("Prefabs/Gameplay/PFAB_SwapParticle", swap);

        var player = Inactive("PFAB_PlayableCharacter", Vector3.zero);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>().freezeRotation = true;
        var box = player.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.5f, 1f);
        box.offset = new Vector2(0f, 0.05f);
        var number = Child(player, "Number", new Vector3(0f, 0.75f));
        number.AddComponent<TextMeshPro>();
        var playerBase = player.AddComponent<PlayerBase>();
        playerBase.Settings = UnityEngine.Resources.Load<PlayerSettings>("Settings/Player Settings");
        playerBase.SwapParticlePrefab = swap;
        playerBase.NumberIndicator = number.AddComponent<RectTransform>();
        playerBase.InputIndicator = Child(player, "Input Indicator", Vector3.up);
        playerBase.InputIndicator.SetActive(false);
        playerBase.FontMaterials = Enumerable.Range(1, 4).Select(i => new Material { name = "P" + i }).ToArray();
        var movement = player.AddComponent<PlayerMovement>();
        movement.groundLayer = 1 << GroundLayer;
        movement.stairLayer = 1 << StairLayer;
        player.AddComponent<PlayerInteractions>().ItemHolder = Child(player, "Item Holder", new Vector3(0f, 0.9f)).transform;
        player.AddComponent<PlayerInput>();
        UnityEngine.Resources.AddAsset(ResourcesPaths.CharactersPrefabPath, player);

        foreach (ItemId id in System.Enum.GetValues(typeof(ItemId)))
        {
            var item = Inactive("PFAB_Item_" + id, Vector3.zero);
            item.layer = LayerMask.NameToLayer("Item");
            item.AddComponent<SpriteRenderer>();
            item.AddComponent<Rigidbody2D>();
            item.AddComponent<CircleCollider2D>().radius = 0.25f;
            item.AddComponent<BoxCollider2D>().isTrigger = true;
            item.AddComponent<Item>().id = id;
            UnityEngine.Resources.AddAsset(ResourcesPaths.ItemsPrefabPath + id, item);
        }

        var stun = Area("PFAB_StunArea");
        var stunArea = stun.AddComponent<AreaEffectStun>();
        stunArea.TextUI = Child(stun, "Text", Vector3.up).AddComponent<TextMeshPro>();
        stunArea.secondsGameObject = Child(stun, "Seconds", Vector3.up);
        UnityEngine.Resources.AddAsset("Prefabs/Gameplay/Bullet/PFAB_StunArea", stun);
        var slow = Area("PFAB_SlowArea");
        var slowArea = slow.AddComponent<AreaEffectSlow>();
        slowArea.TextUI = Child(slow, "Text", Vector3.up).AddComponent<TextMeshPro>();
        slowArea.EnemySlowMaterial = new Material { name = "Enemy Slow" };
        UnityEngine.Resources.AddAsset(SlowAreaPath, slow);
        var groundHit = Inactive("PFAB_BulletHitGround", Vector3.zero);
        groundHit.AddComponent<SpriteRenderer>();
        UnityEngine.Resources.AddAsset("Prefabs/Gameplay/Bullet/PFAB_BulletHitGround", groundHit);

        foreach (var id in new[] { ItemId.DamageAmmo, ItemId.StunAmmo, ItemId.SlowAmmo })
        {
            var bullet = Inactive("PFAB_Bullet_" + id, Vector3.zero);
            bullet.AddComponent<SpriteRenderer>();
            bullet.AddComponent<Rigidbody2D>();
            var circle = bullet.AddComponent<CircleCollider2D>();
            circle.radius = 0.2f;
            circle.isTrigger = true;
            bullet.AddComponent<BulletBase>().BulletId = id;
            if (id == ItemId.DamageAmmo)
            {
                var damage = bullet.AddComponent<BulletDamage>();
                damage.Damage = 1;
                damage.BulletHitGroundEffectPfab = groundHit;
            }
            else if (id == ItemId.StunAmmo)
            {
                bullet.AddComponent<BulletStun>().stunEffect = stunArea;
            }
            else
            {
                bullet.AddComponent<BulletSlow>();
            }
            UnityEngine.Resources.AddAsset(BulletPath + id, bullet);
        }
    }

    /// <summary>An area prefab being built: animator and a 1 x 1 trigger.</summary>
    private static GameObject Area(string name)
    {
        var area = Inactive(name, Vector3.zero);
        area.AddComponent<Animator>();
        area.AddComponent<BoxCollider2D>().isTrigger = true;
        return area;
    }
    #endregion

    #region Objects
    /// <summary>An active object with a box collider of the size centred at (x, y).</summary>
    public static GameObject Object(string name, float x, float y, Vector2 size, bool trigger)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    public static GameObject Inactive(string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        return go;
    }

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        return child;
    }
    #endregion
}
