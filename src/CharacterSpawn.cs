using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

/// <summary>
/// Handles the instantiations of each character prefab
/// </summary>
public class CharacterSpawn : MonoBehaviour
{
    /// <summary>
    /// Index into LevelManager.charactersSpawns and CharacterDatabase.Characters, which limits it
    /// to 0 through 3.
    /// </summary>
    [Range(0, 3)] public int PlayerNumber;
    public PlayerInfo PlayerInfo { get; set; }
    private GameObject characterPrefab;

    public void Awake()
    {
        characterPrefab = Resources.Load<GameObject>("Prefabs/Gameplay/PFAB_PlayableCharacter");
    }

    public void Start()
    {
        // Registers in Start so that LevelManager.Instance, set up in its own Awake, exists when
        // this runs.
        LevelManager.Instance.charactersSpawns[PlayerNumber] = this;
    }
    //--------------------------------------------------------------For Prologue------------------------------------------------------------------
    //Instantiate player, and set its character and controller variables from the PlayerInfo buffer
    public void SpawnCharacter(PlayerInfo playerInfo)
    {
        this.PlayerInfo = playerInfo;
        GameObject player = Object.Instantiate(characterPrefab, transform.position, Quaternion.identity);
        PlayerBase playerBase = player.GetComponent<PlayerBase>();
        LevelManager.Instance.PlayersBase.Add(playerBase);
        // The Rewired player is assigned before the joystick tuple below reads its id.
        playerBase.RewiredPlayer = PlayerInfo.ControllerPlayer;
        playerBase.Animator.runtimeAnimatorController = PlayerInfo.Character.CharacterAnimator;
        playerBase.SetPlayerNumber(PlayerNumber);
        playerBase.Character = playerInfo.Character.CharacterId;
        HUDManager.Instance.SetCharactersHUDAnimation(PlayerNumber, playerInfo.Character.CharacterHUDAnimator);

        //Adding the controller -> character connection to a tuple that will transit to the lobby scene. This is for the hud displayers to keep track
        LevelManager.Instance.PlayersJoysticks.Add(new System.Tuple<int, int>(playerBase.RewiredPlayer.id, PlayerInfo.ControllerId));
    }

    //-------------------------------------------------------------For Main Scene-----------------------------------------------------------------

    /*The single player spawn mode gives the initial spawn a WORKING PlayerInfo variable, thus it gets all that into the PlayerBase first character spawn.
     * Next, there is a boolean variable that distinguishes if the character that needs to be loaded here is the initial one or the clone, 
     * the difference is that the clone gets deactivated after being spawned.
     */
    public void SinglePlayerSpawnCharacter(bool isClone)
    {
        GameObject player = Object.Instantiate(characterPrefab, transform.position, Quaternion.identity);
        PlayerBase playerBase = player.GetComponent<PlayerBase>();
        LevelManager.Instance.PlayersBase.Add(playerBase);

        // Always picked, even for the non-clone. This needs at least one unlocked character
        // besides the player's own.
        Character cloneCharacter = GetRandomCharacter(PlayerInfo.Character.CharacterId);

        // The first spawn keeps the chosen character; the clone gets a random different one and
        // shows in HUD slot 1.
        playerBase.Animator.runtimeAnimatorController = !isClone ? PlayerInfo.Character.CharacterAnimator : cloneCharacter.CharacterAnimator;
        playerBase.RewiredPlayer = PlayerInfo.ControllerPlayer;
        // Both single-player spawns share player number 0 and the same Rewired player; the clone
        // starts deactivated.
        playerBase.IsSinglePlayer = true;
        playerBase.SetPlayerNumber(0);
        playerBase.Character = !isClone ? PlayerInfo.Character.CharacterId : cloneCharacter.CharacterId;
        if (isClone)
        {
            playerBase.Deactivate();
            HUDManager.Instance.SetCharactersHUDAnimation(1, cloneCharacter.CharacterHUDAnimator);
        }
        else
        {
            playerBase.SpawnSwapParticle();
            HUDManager.Instance.SetCharactersHUDAnimation(0, PlayerInfo.Character.CharacterHUDAnimator);
        }
        LevelManager.Instance.PlayersJoysticks.Add(new System.Tuple<int, int>(playerBase.RewiredPlayer.id, PlayerInfo.ControllerId));
    }

    //--------------------------------------------------------------For Waves---------------------------------------------------------------------
    public Character GetRandomCharacter(CharacterId id)
    {
        // Only unlocked characters are candidates. The player's own character is removed, so the
        // pick never duplicates it.
        List<Character> characters = DataManager.Instance.Data.characterData.Where(c => c.IsUnlocked).ToList().Copy();
        List<Character> databaseCharacters = GameManager.Instance.CharacterDatabase.Characters.ToList();        
        Character origChar = characters.Find(c => c.CharacterId == id); //Getting the original character, that has the name and the hud.
        characters.Remove(origChar); //Removing the original character.

        Character randomChar = RandomHelper.GetRandomItem(characters); //Getting the random character randomized.

        // The unlocked data entry is mapped back to the database instance, which holds the
        // animator. If none matches, Find returns null.
        return databaseCharacters.Find(c => c.CharacterId == randomChar.CharacterId); //Gets the character's instance to use in the animator.
    }

    //--------------------------------------------------------------For Cinematics-----------------------------------------------------------------
    //Instantiate player, and look for the character that needs its information transferred according to its peer with the same number as PlayerNumber
    public void SpawnCharacterLevel()
    {
        // Nothing is spawned in the end cinematics scene.
        if (SceneManager.GetActiveScene().name != "SCN_EndCinematics")
        {
            GameObject player = Object.Instantiate(characterPrefab, transform.position, Quaternion.identity);
            PlayerBase playerBase = player.GetComponent<PlayerBase>();
            LevelManager.Instance.PlayersBase.Add(playerBase);
            playerBase.RewiredPlayer = Rewired.ReInput.players.GetPlayer(PlayerNumber);
            playerBase.Animator.runtimeAnimatorController = GameManager.Instance.CharacterDatabase.Characters[PlayerNumber].CharacterAnimator;

            // Gives this player the first joystick not yet assigned, and at most one. The second
            // check skips the rest once one is added.
            foreach (var joystick in ReInput.controllers.Joysticks)
            {
                if (ReInput.controllers.IsJoystickAssigned(joystick)) continue;
                if (playerBase.RewiredPlayer.controllers.joystickCount > 0) continue;
                playerBase.RewiredPlayer.controllers.AddController(ControllerType.Joystick, joystick.id, true);
            }

            playerBase.SetPlayerNumber(PlayerNumber);
            playerBase.Character = GameManager.Instance.CharacterDatabase.Characters[PlayerNumber].CharacterId;

            // Return early once a joystick is bound.
            if (playerBase.RewiredPlayer.controllers.joystickCount > 0) return;
            // Only one spawned player may fall back to the system player, which covers keyboard
            // input with no joystick.
            if (LevelManager.Instance.PlayersBase.Any(p => p.RewiredPlayer.id == ReInput.players.SystemPlayer.id)) return;

            playerBase.RewiredPlayer = Rewired.ReInput.players.SystemPlayer;
        }
    }
}
