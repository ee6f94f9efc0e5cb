/*
 * Runs a character-select screen where players join by pressing UISubmit, are each given a slot,
 * and pick characters from a shared grid. Update polls the system player, the second keyboard
 * player and every player with a joystick. A press passes through SlotAssignAssertions and then
 * the chosen slot's OnSlotAssigned coroutine. Slots call back into AllPlayersReady when they are
 * assigned or unassigned, which shows or fades the ready panel. Slots and unlockers reach this
 * component through the static Instance set in Awake. LoadLevel copies the assigned slots into
 * GameManager.PlayersInfo, and ReloadCharacters reads that list back to restore earlier players.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

/// <summary>
/// Guarantees that the GetComponent&lt;CharacterGrid&gt; call in Awake finds a grid.
/// </summary>
[RequireComponent(typeof(CharacterGrid))]
public class CharacterSelect : MonoBehaviour
    {
        /// <summary>
        /// SetSlotsProperties uses each slot's list position as its SlotIndex and picks its color
        /// from a four-entry list, so this list can hold at most four slots.
        /// </summary>
        public List<PlayerCharacterSlot> PlayerSlots;
        public RectTransform ReadyPanel;
        public GameObject StartButton;
        public GameObject UnlockCharacterPanel;
        public TMP_Text RelicsText;
        public Color Player1Color;
        public Color Player2Color;
        public Color Player3Color;
        public Color Player4Color;
        public GameObject UnlockParticles;
        /// <summary>
        /// Looked up in OnEnable and polled on its own, because the joystick loop in Update skips
        /// players without a joystick.
        /// </summary>
        private Player _keyboardPlayer2;
        /// <summary>
        /// Kept so that AllPlayersReady can kill a fade-out that is still running before it fades
        /// the panel back in.
        /// </summary>
        private Tween _readyPanelFadeOut;

        /// <summary>
        /// Assigned in Awake; a slot's OnEnable also fills it with FindObjectOfType if it is still
        /// null.
        /// </summary>
        public static CharacterSelect Instance { get; set; }
        public CharacterGrid CharacterGrid { get; set; }
        public bool IsUnlockBarWorking { get; set; }
        
        private void Awake()
        {
            Instance = this;
            CharacterGrid = GetComponent<CharacterGrid>();
            // Needs CharacterGrid from the line above, because the merged character list is added
            // to the grid.
            SynchronizeCharacterData();
            SetSlotsProperties();
        }

        private void OnEnable()
        {
            // Subscribed here and removed in OnDisable, so the static Rewired event stops reaching
            // this screen while it is disabled.
            ReInput.ControllerPreDisconnectEvent += OnControllerDisconnected;
            _keyboardPlayer2 = ReInput.players.Players.FirstOrDefault(p => p.id == RewiredConsts.Player.System2);
            ChangeNumberOfRelics();
        }

        private void OnDisable()
        {
            ReInput.ControllerPreDisconnectEvent -= OnControllerDisconnected;
        }

        /// <summary>
        /// Frees every slot whose stored joystick id matches the controller being removed. Keyboard
        /// slots store -1, so a real joystick id never matches them.
        /// </summary>
        void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
        {
            foreach (var slot in PlayerSlots)
            {
                if (slot.ControllerId == args.controllerId)
                {
                    slot.Disable();
                }
            }
        }

        private void Update()
        {
            VerifyAnyStartButtonPressed();
        }

        private void VerifyAnyStartButtonPressed()
        {
            // Set while ReloadCharactersCr restores earlier players, so a fresh press can't take a
            // slot during the restore.
            if (GameManager.Instance.AllPlayersInputBlock)
            {
                return;
            }

            // The two keyboard checks return on the first hit, so at most one keyboard player
            // joins per frame. The joystick loop below can assign several players in the same
            // frame.
            if (ReInput.players.SystemPlayer.GetButtonDown("UISubmit"))
            {
                AssignSlot(ReInput.players.SystemPlayer);
                return;
            }

            if (_keyboardPlayer2.GetButtonDown("UISubmit"))
            {
                AssignSlot(_keyboardPlayer2);
                return;
            }

            foreach (var player in ReInput.players.Players)
            {
                // Players without a joystick are skipped; the keyboard players are handled above.
                if (player.controllers.joystickCount <= 0)
                {
                    continue;
                }

                if (player.GetButtonDown("UISubmit"))
                {
                    AssignSlot(player);
                }

            }
        }

        public void ReloadCharacters()
        {
            StartCoroutine(ReloadCharactersCr());
        }

        private IEnumerator ReloadCharactersCr()
        {
            // With no saved players there is nothing to restore, so every slot is cleared instead.
            if (!GameManager.Instance.PlayersInfo.Any())
            {
                PlayerSlots.ForEach(s =>
                {
                    s.Disable();
                });

                yield break;
            }

            // Input stays blocked for the whole restore. Each slot's assignment is awaited before
            // the next begins, with a 0.1 s wait each, so restoring three players takes at least
            // 0.3 s.
            GameManager.Instance.AllPlayersInputBlock = true;
            foreach (var pinfo in GameManager.Instance.PlayersInfo)
            {
                // Matches on the stored SlotIndex, so a returning player gets back the same slot.
                var previousSlot = PlayerSlots.FirstOrDefault(s => s.SlotIndex == pinfo.SlotIndex);

                if (previousSlot.IsAssigned)
                {
                    continue;
                }
                
                // OnSlotAssigned reads Joysticks[0] for non-keyboard players, so a player whose
                // joystick is gone is logged and skipped here.
                if (pinfo.ControllerPlayer.id != RewiredConsts.Player.System && pinfo.ControllerPlayer.id != RewiredConsts.Player.System2 && pinfo.ControllerPlayer.controllers.joystickCount <= 0)
                {
                    Debug.LogError($"[CharSelect]: Couldn't find a joystick for previous player {pinfo.ControllerId}");
                    continue;
                }

                yield return StartCoroutine(AssignSlot(pinfo.ControllerPlayer, pinfo.Character, previousSlot));
            }
            GameManager.Instance.AllPlayersInputBlock = false;
            // PlayersInfo is emptied once restored; LoadLevel rebuilds it from the slots.
            ResetPlayers();
        }

        public void ResetPlayers()
        {
            // Creates the list if it is missing, so Clear here and the later SetPlayers calls
            // always have a list to work on.
            if (GameManager.Instance.PlayersInfo == null)
            {
                GameManager.Instance.PlayersInfo = new List<PlayerInfo>();
            }

            GameManager.Instance.PlayersInfo.Clear();
        }

        public void SynchronizeCharacterData()
        {
            var characterDatabase = GameManager.Instance.CharacterDatabase.Characters.Copy();
            var gameCharacters = characterDatabase.ToArray();
            var savedCharacters = DataManager.Instance.Data.characterData;
            // DataHelper merges the saved per-character records with a copy of the database's
            // characters; the result fills the grid.
            var finalList = DataHelper.SynchronizeCharacterData(savedCharacters, gameCharacters);

            CharacterGrid.AddCharacters(finalList);
        }

        public void SetSlotsProperties()
        {
            var colorList = new List<Color> {Player1Color, Player2Color, Player3Color, Player4Color};

            for (var i = 0; i < PlayerSlots.Count; i++)
            {
                var slot = PlayerSlots[i];
                var color = colorList[i];

                slot.SetProperties(i, color);
            }
        }

        /// <summary>
        /// Runs the slot's coroutine on the slot's own MonoBehaviour, so disabling that slot's
        /// object stops a join that is still pending.
        /// </summary>
        public void AssignSlot(Player player)
        {
            if (SlotAssignAssertions(player, out var slot))
            {
                slot.StartCoroutine(slot.OnSlotAssigned(player));
            }
        }

        /// <summary>
        /// Yields on the slot's coroutine, so ReloadCharactersCr resumes only after this slot has
        /// its player and character.
        /// </summary>
        private IEnumerator AssignSlot(Player player, Character character, PlayerCharacterSlot slot)
        {
            yield return slot.StartCoroutine(slot.OnSlotAssigned(player, character));
        }

        /// <summary>
        /// Fails when the player already holds an assigned slot or when no slot is free. Otherwise
        /// it picks the free slot with the lowest SlotIndex: with slots 0 and 2 taken and 1 and 3
        /// free, it returns slot 1.
        /// </summary>
        public bool SlotAssignAssertions(Player player, out PlayerCharacterSlot slot)
        {
            var assignedSlots = PlayerSlots.Where(s => s.IsAssigned);
            if (assignedSlots.Any(s => s.Player.id == player.id))
            {
                slot = null;
                return false;
            }
            
            var possibleSlot = PlayerSlots.OrderBy(s => s.SlotIndex).FirstOrDefault(s => !s.IsAssigned);
            if (possibleSlot == null)
            {
                slot = null;
                return false;
            }

            slot = possibleSlot;
            return true;
        }

        /// <summary>
        /// Only yield break appears here, so the whole check runs in the frame it is started. The
        /// panel is shown only when at least one slot is assigned and every assigned slot is ready
        /// with a character outlined. With no slot assigned, the panel is left as it is.
        /// </summary>
        public IEnumerator AllPlayersReady()
        {
            if (!PlayerSlots.Any(s => s.IsAssigned))
            {
                yield break;
            }

            IEnumerable<PlayerCharacterSlot> assignedSlots = PlayerSlots.Where(s => s.IsAssigned);

            if (assignedSlots.Any(s => !s.IsReady || s.Outline.CurrentCharacter == null))
            {
                // Fades out only when the panel is visible, and clears the UI selection so the
                // start button isn't left selected behind a hidden panel.
                if (ReadyPanel.gameObject.activeSelf)
                {
                    _readyPanelFadeOut = ReadyPanel.GetComponent<CanvasGroup>().DOFade(0, .35f)
                        .SetEase(Ease.OutQuart)
                        .OnComplete(() => { ReadyPanel.gameObject.SetActive(false); });
                    EventSystem.current.SetSelectedGameObject(null);
                }

                yield break;
            }
            
            // A fade-out still running would hide the panel again when it completes.
            _readyPanelFadeOut?.Kill();
            // The panel is activated before its CanvasGroup is faded, so the fade-in runs on a
            // visible object.
            ReadyPanel.gameObject.SetActive(true);
            ReadyPanel.GetComponent<CanvasGroup>().DOFade(1, .35f)
                .SetEase(Ease.OutQuart);
        }

        public void BlockSlotInputs()
        {
            var slots = PlayerSlots.Where(s => s.IsAssigned).ToList();
            // Assigned slots return early from Update while BlockInputs is set.
            slots.ForEach(s => { s.BlockInputs = true; });
        }

        public void EnableStart()
        {
            var slots = PlayerSlots.Where(s => s.IsAssigned).ToList();
            slots.ForEach(s =>
            {
                s.BlockInputs = false;
            });
            
            // Lifts the block from assigned slots and hands UI focus to the start button.
            EventSystem.current.SetSelectedGameObject(StartButton);
        }

        public void ChangeNumberOfRelics()
        {
            int totalCoins = DataManager.Instance.TotalCoins;
            int nextCoin = DataManager.Instance.CoinsForNextCharacter;

            // For example, with TotalCoins 7 and CoinsForNextCharacter 10 the text is "7/10"
            // followed by the localized hint. Once every character is unlocked, only the total is
            // shown.
            var finalText = $"{totalCoins}/{nextCoin}";
            var allCharsUnlocked = $"{totalCoins}";
            var text = DataManager.Instance.AllCharsUnlocked ? 
                allCharsUnlocked :
                $"{finalText} {LocalizationManager.Instance.GetText("keyToUnlockNext", "to unlock next character")}";

            RelicsText.text = text;
        }

        /// <summary>
        /// Each assigned slot must have Outline.CurrentCharacter set. Slots call this only while
        /// the ready panel is active, and AllPlayersReady shows the panel only when every assigned
        /// slot has a character.
        /// </summary>
        public void LoadLevel()
        {
            GameManager.Instance.PlayersInfo.Clear();

            // Entries are added in list order, one per assigned slot.
            foreach (var slot in PlayerSlots)
            {
                if (slot.IsAssigned)
                {
                    var character = slot.Outline.CurrentCharacter.Character;
                    var player = slot.Player;
                    var playerId = slot.Player.id;
                    var slotIndex = slot.SlotIndex;
                    GameManager.Instance.SetPlayers(character, player, playerId, slotIndex, slot.ControllerId);
                }
            }

            GameManager.Instance.LoadArcLevel();
            AudioManager.Instance.PlayEvent("Start_Game");
        }

        /// <summary>
        /// Marks the button unlocked, flags the saved record and saves it, then refreshes the relic
        /// count, its text and every button's status. If no saved record has this id, the button is
        /// unlocked but nothing is saved or refreshed.
        /// </summary>
        public void UnlockCharacter(CharacterButton characterButton)
        {
            var id = characterButton.Character.CharacterId;
            characterButton.Unlock();

            var character = DataManager.Instance.Data.characterData.FirstOrDefault(c => c.CharacterId == id);
            if (character == null)
            {
                return;
            }

            character.IsUnlocked = true;
            DataManager.Instance.SaveGame();

            DataManager.Instance.UpdateRelics();
            ChangeNumberOfRelics();
            UpdateCharactersUnlockStatus();
            
            AudioManager.Instance.PlayEvent("Button_Unlock_Char");

            // Always redraws the portrait of the first slot, whichever slot triggered the unlock.
            PlayerSlots[0].OnCharacterHighlighted(characterButton.Character);
        }

        public void UpdateCharactersUnlockStatus()
        {
            CharacterGrid.AllCharacters.ForEach(c => { c.UpdateUnlockStatus(); });
        }

        public void InstantiateCharacterUnlockParticle(Transform parent)
        {
            Instantiate(UnlockParticles, parent);
        }
    }
