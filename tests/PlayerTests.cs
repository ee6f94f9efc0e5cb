/*
 * Tests for characters spawned in a level and for playing one. Each test boots the game, joins
 * characters on pads through LevelScene and builds the level, then drives Rewired actions with Tap
 * and SetActionValue and advances time with Frames and Seconds before asserting on the spawned
 * PlayerBase objects. The scene helpers for a stair and a cannon lever are called after Build in
 * these tests, next to a player that already exists.
 */
using System.Linq;
using Rewired;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs C5-C6: characters spawned in a level, and playing one (run, jump, stairs, stations, items).
/// </summary>
public class PlayerTests : GameTest
{
    #region Scene
    /// <summary>
    /// ToArray copies LevelManager's list on every read, so after a rebuild this returns the new
    /// players while a reference taken earlier still points at the old one.
    /// </summary>
    private static PlayerBase[] Players => LevelManager.Instance.PlayersBase.ToArray();

    /// <summary>A stair at x: a 1 x 4 trigger on the stair layer with its top platform as a child.</summary>
    private static Stair Stair(float x)
    {
        // The object is deactivated while its layer, platform child and Stair component are set
        // up, then reactivated, so the component's Awake and OnEnable run on a fully built stair.
        var stair = LevelScene.Object("Stair", x, 2f, new Vector2(1f, 4f), true);
        stair.SetActive(false);
        stair.layer = LevelScene.StairLayer;
        // The stair is centred at y 2 and 4 tall, so a platform 2 above its centre sits at y 4,
        // the stair's top; it is 1 wide and 0.2 thick.
        LevelScene.Child(stair, "Platform", new Vector3(0f, 2f)).AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.2f);
        var component = stair.AddComponent<Stair>();
        stair.SetActive(true);
        return component;
    }

    /// <summary>Builds a level where Monica and Magali joined (after the boot).</summary>
    private static void BuildWithMonicaAndMagali()
    {
        // The pads returned by Join are not kept, so tests using this send no input.
        LevelScene.Join(CharacterId.Monica);
        LevelScene.Join(CharacterId.Magali);
        LevelScene.Build();
    }

    /// <summary>A cannon lever at x turning no cannon: a station offered to CastleInteract.</summary>
    private static Interactable Lever(float x)
    {
        // The station is activated only after the Animator and CannonLever are added; the empty
        // CannonLeverInfo array links the lever to no cannon.
        var go = LevelScene.Station(x);
        go.AddComponent<Animator>();
        var lever = go.AddComponent<CannonLever>();
        (lever.InputAnim, lever.CannonsInfo) = (LevelScene.Prompt(go), new CannonLeverInfo[0]);
        go.SetActive(true);
        // No Interactable is added here; GetComponent returns the one the object already carries.
        return go.GetComponent<Interactable>();
    }
    #endregion

    #region C5 Spawn
    [Fact]
    public void TwoPlayersSpawnWithTheirRewiredPlayersAnimatorsNumbersAndPortraits()
    {
        Boot();
        // Pads are kept in join order, so pads[i] belongs to player i.
        var pads = new[] { LevelScene.Join(CharacterId.Monica), LevelScene.Join(CharacterId.Cebolinha) };
        LevelScene.Build();

        var infos = GameManager.Instance.PlayersInfo;
        Assert.Equal(2, Players.Length);
        for (int i = 0; i < 2; i++)
        {
            // Player i must use Rewired player i and the character and animator controller of
            // PlayersInfo entry i.
            Assert.Same(ReInput.players.GetPlayer(i), Players[i].RewiredPlayer);
            Assert.Same(infos[i].Character.CharacterAnimator, Players[i].Animator.runtimeAnimatorController);
            Assert.Equal(infos[i].Character.CharacterId, Players[i].Character);
            Assert.Equal("P" + (i + 1), Players[i].playerNumberText.text);
            var portrait = HUDManager.Instance.CheerAnimationsRectTr[i];
            Assert.True(portrait.gameObject.activeSelf);
            // Portraits are 100 apart around 0, so player 0 sits at x -50 and player 1 at x 50,
            // and each defeat portrait must match its cheer portrait.
            Assert.Equal(new Vector3(100f * i - 50f, 0f), portrait.localPosition);
            Assert.Equal(portrait.localPosition, HUDManager.Instance.DefeatAnimationsRectTr[i].localPosition);
            Assert.Same(infos[i].Character.CharacterHUDAnimator, portrait.GetComponent<Animator>().runtimeAnimatorController);
            // Each PlayersJoysticks entry pairs a player index (Item1) with a joystick id (Item2);
            // player i must be paired with the pad it joined with.
            Assert.Contains(LevelManager.Instance.PlayersJoysticks, t => t.Item1 == i && t.Item2 == pads[i].id);
        }
        // Only two players spawned, so the third portrait slot stays hidden.
        Assert.False(HUDManager.Instance.CheerAnimationsRectTr[2].gameObject.activeSelf);
        // The second player spawns at x -3 and stands on the ground, checked to two decimals.
        Assert.Equal(-3f, Players[1].transform.position.x);
        Assert.Equal(LevelScene.StandY, Players[1].transform.position.y, 2);
    }

    [Fact]
    public void WithNoJoinedPlayersTheSpawnsTakeTheFreePadsAndStillGetTheirNumbersAndCharacters()
    {
        Boot();
        // Nobody joins here; two bare pads are plugged in instead. Each spawned player must own
        // exactly one of them, in plug order, and take the character database entry at its own
        // index.
        var pads = new[] { ReInput.controllers.PlugJoystick("Pad"), ReInput.controllers.PlugJoystick("Pad") };
        LevelScene.Build();

        var characters = GameManager.Instance.CharacterDatabase.Characters;
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(new[] { pads[i] }, Players[i].RewiredPlayer.controllers.Joysticks);
            Assert.Equal(("P" + (i + 1), characters[i].CharacterId), (Players[i].playerNumberText.text, Players[i].Character));
        }
    }

    [Fact]
    public void OnePlayerGetsASecondUnlockedCharacterDeactivatedAndSwapTogglesThem()
    {
        Boot();
        // Bidu is unlocked in the save data before Build. This is what gives a lone player a
        // second, deactivated character.
        DataManager.Instance.Data.characterData.First(c => c.CharacterId == CharacterId.Bidu).IsUnlocked = true;
        var pad = LevelScene.Join(CharacterId.Monica);
        LevelScene.Build();

        var (first, second) = (Players[0], Players[1]);
        Assert.Equal((CharacterId.Monica, CharacterId.Bidu), (first.Character, second.Character));
        // Both characters share one Rewired player, so the one pad drives whichever character is
        // active.
        Assert.Same(first.RewiredPlayer, second.RewiredPlayer);
        Assert.False(first.IsDeactivated);
        Assert.True(second.IsDeactivated && second.InputIndicator.activeSelf);
        Assert.Equal("Bidu HUD", HUDManager.Instance.CheerAnimationsRectTr[1].GetComponent<Animator>().runtimeAnimatorController.name);

        // Swap flips which character is active, hides the input indicator and sends a SwapParticle
        // toward the newly active character.
        Tap(pad, "Swap");
        Assert.True(first.IsDeactivated);
        Assert.False(second.IsDeactivated || second.InputIndicator.activeSelf);
        Assert.Same(second.transform, Object.FindObjectOfType<SwapParticle>().finalTarget);

        // After the swap, holding right for half a second moves only the second character; the
        // first stays at x 0 to three decimals.
        pad.SetActionValue("Move_Horizontal", 1f);
        Seconds(0.5f);
        Assert.Equal(0f, first.transform.position.x, 3);
        Assert.True(second.transform.position.x > -2f);
    }
    #endregion

    #region C6 Play a character
    [Fact]
    public void TheAxisRunsJumpLeavesOnlyTheGroundAndUpClimbsAStair()
    {
        Boot();
        var pad = LevelScene.Join(CharacterId.Monica);
        LevelScene.Join(CharacterId.Magali);
        LevelScene.Build();
        var player = Players[0];
        var stair = Stair(4f);

        // Holding Jump for one frame sets the upward velocity to exactly the configured
        // JumpHeight.
        pad.SetActionValue("Jump", 1f);
        Frames(1);
        Assert.Equal(GameManager.Instance.PlayerSettings.JumpHeight, player.Rigidbody.velocity.y);
        pad.SetActionValue("Jump", 0f);
        Seconds(0.3f);
        Assert.True(player.transform.position.y > 2f);
        float rising = player.Rigidbody.velocity.y;
        // A second tap in mid-air is only checked to leave the upward speed lower than before the
        // tap, never higher.
        Tap(pad, "Jump");
        Assert.True(player.Rigidbody.velocity.y < rising);
        // Three seconds is long enough to land back at the standing height.
        Seconds(3f);
        Assert.Equal(LevelScene.StandY, player.transform.position.y, 2);

        pad.SetActionValue("Move_Horizontal", 1f);
        Seconds(0.5f);
        // At speed 4 for 0.5 s the player covers about 2, going from x 0 to between 1.9 and 2.1.
        Assert.Equal(4f, player.PlayerMovement.HorizontalSpeed);
        Assert.InRange(player.transform.position.x, 1.9f, 2.1f);
        pad.SetActionValue("Move_Horizontal", 0f);
        Seconds(1.5f);
        // Releasing the axis must bring the horizontal velocity fully to 0 within 1.5 s.
        Assert.Equal(0f, player.Rigidbody.velocity.x);

        // Holding up by the stair at x 4 starts a climb. The player snaps to the stair's x,
        // gravity is switched off, the IsStairs animator flag is set, and the player rises to
        // between 3.2 and 3.5 within a second.
        pad.SetActionValue("Move_Vertical", 1f);
        Seconds(1f);
        Assert.True(player.PlayerMovement.IsClimbingStairs);
        Assert.Equal(stair.transform.position.x, player.transform.position.x);
        Assert.Equal(0f, player.Rigidbody.gravityScale);
        Assert.InRange(player.transform.position.y, 3.2f, 3.5f);
        Assert.True(player.Animator.GetBool("IsStairs"));
    }

    [Fact]
    public void StandingAtAStationHighlightsItAndInteractPicksAnItemUpAndThrowsIt()
    {
        Boot();
        var pad = LevelScene.Join(CharacterId.Monica);
        LevelScene.Join(CharacterId.Magali);
        LevelScene.Build();
        var player = Players[0];
        // A storage at x 0.4, next to the player, is selected after three frames, tinted with its
        // highlight color, and its prompt shows LeftButton.
        var storage = LevelScene.Storage(0.4f, ItemId.Fuel);
        Frames(3);
        Assert.Same(storage.interactable, player.PlayerInteractions.SelectedObject);
        Assert.Equal(storage.interactable.highlightColor, storage.GetComponent<SpriteRenderer>().color);
        Assert.True(storage.InputAnim.GetBool("LeftButton"));

        // Standing at x -1.5 puts the player near a RawAmmo item at x -1.2, so the next Interact
        // picks up that item.
        LevelScene.Stand(player, -1.5f);
        var item = Object.Instantiate(Resources.Load<GameObject>(ResourcesPaths.ItemsPrefabPath + ItemId.RawAmmo), new Vector3(-1.2f, 0.5f), Quaternion.identity);
        Frames(3);
        Tap(pad, "Interact");
        // A picked item is parented to ItemHolder, flagged IsPicked and moved to the GrabbedItem
        // layer.
        Assert.Same(player.PlayerInteractions.ItemHolder, item.transform.parent);
        Assert.True(item.GetComponent<Item>().IsPicked);
        Assert.Equal(LayerMask.NameToLayer("GrabbedItem"), item.layer);

        // Holding right before the second Interact throws the item. It is unparented, CurrentItem
        // is cleared, it flies at x speed 6 on the Item layer, and the All_Throw sound event is
        // posted.
        pad.SetActionValue("Move_Horizontal", 1f);
        Frames(2);
        Tap(pad, "Interact");
        Assert.Null(item.transform.parent);
        Assert.Null(player.PlayerInteractions.CurrentItem);
        Assert.Equal(6f, item.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(LayerMask.NameToLayer("Item"), item.layer);
        Assert.Contains(AkSoundEngine.Posted, e => e.EventName == "All_Throw");
    }

    [Fact]
    public void TheNearestStationsAreChosenByTheirWorldPositionAlsoUnderAParent()
    {
        Boot();
        BuildWithMonicaAndMagali();
        // SetParent keeps world positions, so the parented storage and lever stay at world x 5.3
        // but have local x 0.3. Seen from a player at x 5 they are 0.3 away by world position,
        // while the unparented ones at 5.6 are 0.6 away. Using local x would make the parented
        // ones 4.7 away and pick the wrong pair.
        var castle = new GameObject("Castle");
        castle.transform.position = new Vector3(5f, 0f);
        var storages = new[] { LevelScene.Storage(5.3f, ItemId.Fuel), LevelScene.Storage(5.6f, ItemId.Fuel) };
        var levers = new[] { Lever(5.3f), Lever(5.6f) };
        storages[0].transform.SetParent(castle.transform);
        levers[0].transform.SetParent(castle.transform);
        LevelScene.Stand(Players[0], 5f);
        Frames(3);

        // Storages and castle stations such as levers are selected separately, each choosing its
        // nearest.
        var interactions = Players[0].PlayerInteractions;
        Assert.Same(storages[0].interactable, interactions.SelectedObject);
        Assert.Same(levers[0], interactions.SelectedCastleObject);
    }

    [Fact]
    public void CharactersLeftBehindInALevelDoNotAnswerTheNextLevelsEnd()
    {
        Boot();
        BuildWithMonicaAndMagali();
        // A reference to the first level's player is kept across the return to the main menu and
        // the second Build.
        var left = Players[0];
        HUDManager.Instance.ReturnToMainMenu();
        Seconds(2f);

        BuildWithMonicaAndMagali();
        // Game over in the new level must pause only its own player, not the one left behind from
        // the first level.
        GameManager.Instance.OnGameOver();
        Assert.True(Players[0].GameIsPaused);
        Assert.False(left.GameIsPaused);
    }

    [Fact]
    public void DebugKeysZoomTheCameraOntoAPlayerAndBack()
    {
        Boot();
        LevelScene.Join(CharacterId.Monica);
        LevelScene.Join(CharacterId.Magali);
        LevelScene.Build();
        // ZoomInPlayer is added after Build, and 0.6 s passes before any key is pressed.
        new GameObject("Zoom").AddComponent<ZoomInPlayer>();
        var camera = Camera.main;
        Seconds(0.6f);

        // Alpha2 zooms onto the second player: the camera is parented to it at that player's x -3
        // and height, z -10, with orthographic size 2.
        Input.PressKey(KeyCode.Alpha2);
        Frames(1);
        Assert.Same(Players[1].transform, camera.transform.parent);
        Assert.Equal(new Vector3(-3f, Players[1].transform.position.y, -10f), camera.transform.position);
        Assert.Equal(2f, camera.orthographicSize);

        // Alpha5 undoes the zoom: the camera is unparented and returns to the origin at z -10 with
        // size 9.
        Input.PressKey(KeyCode.Alpha5);
        Frames(1);
        Assert.Null(camera.transform.parent);
        Assert.Equal(new Vector3(0f, 0f, -10f), camera.transform.position);
        Assert.Equal(9f, camera.orthographicSize);
    }
    #endregion
}
