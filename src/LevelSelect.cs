/*
 * Runs the two-step level menu: the player first picks an arc, then a level within it, and
 * UICancel steps back. IsSelectingArc and IsSelectingLevel hold which step is active, and
 * SelectArc and ReturnToArc flip them together. Changing arcs refills every LevelButton from saved
 * data and LevelSettings, and highlighting a level updates the title text and the three quest
 * panels. Input is read from all Rewired players at once.
 */
using Rewired;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelSelect : MonoBehaviour {
    /// <summary>
    /// Set in Awake; LevelButton reaches this menu through it.
    /// </summary>
    public static LevelSelect Instance { get; set; }

    public LevelSettings LevelSettings;

    public List<ArcButton> Arcs;
    public List<LevelButton> Levels;
    public List<QuestUI> Quests;
    public TMP_Text LevelText;
    public Difficulty Difficulty { get; private set; }
    public ArcId CurrentArc { get; set; }

    public bool HighlightLevelOnEnable { get; set; }
    public bool IsSelectingArc { get; set; }
    public bool IsSelectingLevel { get; set; }

    public int ArcIndex { get; set; }
    public int LevelIndex { get; set; }
    public int LevelNumber { get; set; }

    public bool GetUiButtonUp(int actionId)
    {
        // True when any Rewired player released the action this frame.
        return ReInput.players.AllPlayers.Any(p => p.GetButtonUp(actionId));
    }

    public bool GetUiButtonDown(int actionId)
    {
        return ReInput.players.AllPlayers.Any(p => p.GetButtonDown(actionId));
    }

    public bool GetNegativeUiButtonDown(int actionId)
    {
        return ReInput.players.AllPlayers.Any(p => p.GetNegativeButtonDown(actionId));
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        SelectLastPlayedArc();
    }

    private void LateUpdate()
    {
        // UICancel steps back one level: from levels to arcs, or from arcs to the previous panel.
        if (IsSelectingLevel && !IsSelectingArc)
        {
            // Cancel is ignored while input is blocked for all players.
            if (GetUiButtonDown(RewiredConsts.Action.UICancel)
                && !GameManager.Instance.AllPlayersInputBlock)
            {
                ReturnToArc();
            }
        }

        else if (!IsSelectingLevel && IsSelectingArc && GetUiButtonDown(RewiredConsts.Action.UICancel)
                                                     && !GameManager.Instance.AllPlayersInputBlock)
        {
            // From arc selection, UICancel goes back to the panel before the current one.
            PanelManager.Instance.PreviousPanel(PanelManager.Instance.CurrentActivePanel.PreviousPanel);
        }
    }

    public void OnArcChanged(int indexOfArc)
    {
        // Every arc is unchosen and deselected before the new one is marked, so only one stays
        // chosen.
        foreach (var arc in Arcs)
        {
            arc.IsChosen = false;
            arc.OnDeselect(new BaseEventData(EventSystem.current));
        }

        ArcIndex = indexOfArc;
        Arcs[ArcIndex].IsChosen = true;
        CurrentArc = Arcs[ArcIndex].Arc;

        ChangeButtonProperties();

        LevelText.text = ChangeArcName();
        PanelManager.Instance.ChangeBackgroundImage(ArcIndex);
    }

    private void ChangeButtonProperties()
    {
        // arcData.levels is read by button position, so it needs at least Levels.Count entries.
        var arcData = DataHelper.GetArcData(DataManager.Instance.Data, CurrentArc, Difficulty);

        for (var i = 0; i < Levels.Count; i++)
        {
            var level = Levels[i];
            var data = arcData.levels[i];
            var levelSetting = LevelSettings.GetLevelSetting(Difficulty, CurrentArc, i);
            var quests = data.quests.Select(q => q.isComplete).ToArray();

            // The level number comes from GetIndex, so the third button of Arc2 gets 7.
            level.SetLevelProperties(i, GetIndex(CurrentArc, i), CurrentArc, levelSetting.Id, Difficulty, data.isUnlocked, data.isComplete, levelSetting.Screenshot, levelSetting.SceneName, quests);
        }
    }

    private void SelectLastPlayedArc()
    {
        EventSystem.current.SetSelectedGameObject(null);
        Difficulty = GameManager.Instance.SelectedDifficulty;
        CurrentArc = Prefs.Instance.LastSelectedArc;
        // The arc enum's integer value is used as a position in Arcs, so Arcs must be ordered by
        // that value.
        ArcIndex = (int)CurrentArc;

        ChangeButtonProperties();

        LevelText.text = ChangeArcName();
        ToggleQuests(false);

        Arcs[ArcIndex].IsChosen = true;
        EventSystem.current.SetSelectedGameObject(Arcs[ArcIndex].gameObject);
        Arcs[ArcIndex].OnSelect(new BaseEventData(EventSystem.current));

        IsSelectingArc = true;
        IsSelectingLevel = false;

        // Set by LevelButton.OnLevelSelected; when coming back from a level, this goes straight to
        // level selection and highlights the remembered level again.
        if (HighlightLevelOnEnable)
        {
            HighlightLevelOnEnable = false;
            SelectArc();
            Levels[Prefs.Instance.LastSelectedLevel].OnLevelHighlighted();
        }
    }

    public void SelectArc()
    {
        foreach (var arc in Arcs)
        {
            arc.ToggleDarkEffect(!arc.IsChosen);
        }

        Prefs.Instance.LastSelectedArc = CurrentArc;

        IsSelectingArc = false;
        IsSelectingLevel = true;

        // Starts from the remembered level; if that level is locked, falls back to the first
        // interactable button in list order.
        var option = Levels[Prefs.Instance.LastSelectedLevel];
        if (!option.IsInteractable())
        {
            option = Levels.FirstOrDefault(l => l.IsInteractable());
        }

        EventSystem.current.SetSelectedGameObject(option.gameObject);
    }

    public void ReturnToArc()
    {
        foreach (var arc in Arcs)
        {
            arc.ToggleDarkEffect(false);
        }

        // Leaves level selection and hides the quest panels.
        IsSelectingArc = true;
        IsSelectingLevel = false;
        ToggleQuests(false);

        EventSystem.current.SetSelectedGameObject(Arcs[ArcIndex].gameObject);
    }

    public void OnLevelChanged(int indexOf)
    {
        LevelIndex = indexOf ;
        LevelNumber = GetIndex(CurrentArc, indexOf);

        LevelText.text = ChangeLevelName();

        ToggleQuests(true);
        ChangeQuests();
    }

    private void ChangeQuests()
    {
        var tQuests = DataManager.Instance.GetQuests(Difficulty);
        var gameData = DataManager.Instance.Data;
        var quests = DataHelper.GetLevelQuests(Difficulty, CurrentArc, LevelIndex, LevelNumber, tQuests, gameData);

        // The quest list must hold at least three entries; the panels are labelled 1 to 3.
        Quests[0].ChangeText(quests[0], 1);
        Quests[1].ChangeText(quests[1], 2);
        Quests[2].ChangeText(quests[2], 3);
    }

    private void ToggleQuests(bool state)
    {
        Quests.ForEach(q=> q.gameObject.SetActive(state));
    }

    /// <summary>
    /// Converts a position within an arc to a level number, five per arc: Arc3 position 2 gives 12,
    /// and arcs not listed here keep the position.
    /// </summary>
    private int GetIndex(ArcId arc, int index)
    {
        switch (arc)
        {
            case ArcId.Arc2:
                return 5 + index;
            case ArcId.Arc3:
                return 10 + index;
            case ArcId.Arc4:
                return 15 + index;
            default:
                return index;
        }
    }

    public string ChangeArcName()
    {
        return LocalizationManager.Instance.GetText(ArcKey((int) CurrentArc), "Arc");
    }

    private string ArcKey(int index)
    {
        // Arc value 0 gives the key keyArc1.
        return "keyArc" + (index + 1);
    }

    public string ChangeLevelName()
    {
        // Reads the EventSystem's current selection, not LevelIndex, so a LevelButton must be
        // selected when this runs.
        var level = EventSystem.current.currentSelectedGameObject.GetComponent<LevelButton>();

        return LocalizationHelper.GetLevelLocalizedName(CurrentArc, level.Info.index);
    }
}
