/*
 * Keeps the game's save data in a singleton that survives scene loads, and answers progress
 * questions from it: completion per difficulty, coin totals and which characters are locked.
 * LoadGame has to run before most members are used, because the completion checks, quest lookups
 * and coin values read Data and the quest lists it fills. Finishing a level raises GameManager's
 * level-complete event, which calls UnlockNextLevel. That method marks the level and its first
 * quest complete, unlocks the next level and saves. Each save goes through the file manager and
 * then recomputes the coin values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class DataManager : MonoBehaviour
{
    private static DataManager _instance;

    public static DataManager Instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }

            // AddComponent runs Awake on the new active object, and Awake registers it, keeps it
            // across scene loads and subscribes it to the level-complete event; the assignment
            // below stores the same reference again.
            var container = new GameObject("DataManager");
            var instance = container.AddComponent<DataManager>();

            _instance = instance;
            return _instance;
        }
        // Other code can replace or clear the instance through this setter, and Awake compares
        // against whatever it holds.
        set => _instance = value;
    }

    public GameData Data { get; private set; }

    public List<Quest> QuestAssets { get; private set; }
    public List<LevelQuests> EasyQuestContainers { get; private set; }
    public List<LevelQuests> NormalQuestContainers { get; private set; }
    public List<LevelQuests> HardQuestContainers { get; private set; }

    public int TotalCoins { get; private set; }
    public int CoinsForNextCharacter { get; private set; }
    public CharacterId[] CharsToUnlockAfterTrueEnd { get; set; }

    /// <summary>
    /// TotalCoins and CoinsForNextCharacter only change in UpdateRelics, so this result reflects
    /// the last load or save.
    /// </summary>
    public bool CanUnlockNextCharacter => TotalCoins >= CoinsForNextCharacter;
    public bool IsEasyComplete => IsDifficultyComplete(Difficulty.Easy);
    public bool IsNormalComplete => IsDifficultyComplete(Difficulty.Normal);
    public bool IsHardComplete => IsDifficultyComplete(Difficulty.Hard);
    public bool AllDifficultiesComplete => IsEasyComplete && IsNormalComplete && IsHardComplete;
    /// <summary>
    /// All returns true for an empty sequence, so a difficulty with no quests counts as complete.
    /// </summary>
    public bool EasyQuestsComplete => DataHelper.GetAllDifficultyQuests(Data.easyData).All(q => q.isComplete);
    public bool NormalQuestsComplete => DataHelper.GetAllDifficultyQuests(Data.normalData).All(q => q.isComplete);
    public bool HardQuestsComplete => DataHelper.GetAllDifficultyQuests(Data.hardData).All(q => q.isComplete);
    public bool AllQuestsComplete => EasyQuestsComplete && NormalQuestsComplete && HardQuestsComplete;
    /// <summary>
    /// Fennotro is left out, so his lock state never affects this check.
    /// </summary>
    public bool AllCharsUnlocked => Data.characterData.Where(c => c.CharacterId != CharacterId.Fennotro).All(c => c.IsUnlocked);

    private readonly FileManager _fm = new WindowsMacFileManager();

    /// <summary>
    /// These read the current selection on every access, so quest lookups follow whichever level is
    /// selected at call time.
    /// </summary>
    private Difficulty Diff => GameManager.Instance.SelectedDifficulty;
    private ArcId Arc => GameManager.Instance.SelectedArc;
    private int Level => GameManager.Instance.SelectedLevelIndex;

    public QuestInfo[] GetLevelQuestsInfo(int containerIndex)
    {
        List<LevelQuests> questContainers = GetQuests(Diff);
        return DataHelper.GetLevelQuests(Diff, Arc, Level, containerIndex, questContainers, Data);
    }

    private bool IsDifficultyComplete(Difficulty difficulty)
    {
        var arcs = DataHelper.GetAllArcsData(Data, difficulty);
        // A level list with no levels counts as complete, as does a difficulty with no arcs.
        return arcs.All(a => a.levels.All(l => l.isComplete));
    }

    private void Awake()
    {
        // A duplicate destroys its own object and never subscribes, so the event handler is
        // attached only once.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            GameManager.Instance.OnLevelCompleteEvent += UnlockNextLevel;
        }
    }

    public void LoadGame()
    {
        Data = _fm.LoadFile();
        EasyQuestContainers = DataHelper.AddAllQuestContainers(Difficulty.Easy);
        NormalQuestContainers = DataHelper.AddAllQuestContainers(Difficulty.Normal);
        HardQuestContainers = DataHelper.AddAllQuestContainers(Difficulty.Hard);
        QuestAssets = DataHelper.AddAllQuests();
        UpdateRelics();
    }

    public void SaveGame()
    {
        // SaveFile takes the data by ref, and whatever it leaves in the variable becomes Data
        // before the coin values are recomputed.
        GameData data = Data;
        _fm.SaveFile(ref data);
        Data = data;
        UpdateRelics();
    }

    public void UpdateRelics()
    {
        CoinsForNextCharacter = DataHelper.GetCoinsForNextCharacter(Data.characterData);
        TotalCoins = DataHelper.GetTotalCoins(Data);
    }

    public void UnlockNextLevel()
    {
        // Until the level-select tutorial has been played, completing a level changes nothing and
        // saves nothing.
        if (!Prefs.Instance.LevelSelectTutorialPlayed) { return; }

        var arcData = DataHelper.GetArcData(
            Data, 
            GameManager.Instance.SelectedArc, 
            GameManager.Instance.SelectedDifficulty);

        var cLevel = arcData.levels.FirstOrDefault(l => l.index == GameManager.Instance.SelectedLevelIndex);

        if (cLevel == null)
        {
            Debug.LogError("[DataManager]: An error occurred ! Couldn't find level and save data.");
            return;
        }

        var nextLevelIndex = GameManager.Instance.SelectedLevelIndex + 1;

        // The next level is looked up only while the selected index is below the level count. With
        // 5 levels and index 4, it searches for index 5 and gets null if no level has that index;
        // with index 5 it is null directly.
        var nextLevel = GameManager.Instance.SelectedLevelIndex < arcData.levels.Length ?
            arcData.levels.FirstOrDefault(l => l.index == nextLevelIndex) : null;

        // A first completion marks the level and its first quest and unlocks the next level, then
        // saves once. A replay still fills in the first quest, and it saves a second time only if
        // the next level was still locked.
        if (!cLevel.isComplete)
        {
            cLevel.isComplete = true;

            if (nextLevel != null) { nextLevel.isUnlocked = true; }

            if (cLevel.quests[0] != null && !cLevel.quests[0].isComplete)
            {
                cLevel.quests[0].isComplete = true;
            }

            SaveGame();
        }
        else
        {
            if (cLevel.quests[0] != null && !cLevel.quests[0].isComplete)
            {
                cLevel.quests[0].isComplete = true;
            }

            SaveGame();

            if (nextLevel == null) { return; }

            if (!nextLevel.isUnlocked)
            {
                nextLevel.isUnlocked = true;
                SaveGame();
            }
        }
    }

    public void AddCharactersToUnlockAnimation()
    {
        // Locked characters are taken in characterData order, so the unlock sequence follows the
        // save's order; Fennotro is not excluded here.
        var lockedChars = Data.characterData.Where(c => !c.IsUnlocked).Select(c => c.CharacterId).ToArray();
        // The array has one slot per locked character, so it is empty when every character is
        // unlocked.
        CharsToUnlockAfterTrueEnd = new CharacterId[lockedChars.Length];

        for (int i = 0; i < lockedChars.Length; i++)
        {
            CharsToUnlockAfterTrueEnd[i] = lockedChars[i];
        }
    }

    public List<LevelQuests> GetQuests(Difficulty difficulty)
    {
        // Any difficulty that is neither Easy nor Hard gets the Normal containers.
        return difficulty switch
        {
            Difficulty.Easy => EasyQuestContainers,
            Difficulty.Hard => HardQuestContainers,
            _ => NormalQuestContainers,
        };
    }

    public void SaveQuest(int questIndex)
    {
        // This targets quest questIndex of the level selected right now; if it isn't found, the
        // method logs and returns without saving.
        var questData = DataHelper.GetLevelQuest(Diff, Arc, Level, Data, questIndex);

        if (questData == null)
        {
            Debug.LogError("[QuestManager]: Couldn't find quest data to save file !");
            return;
        }

        questData.isComplete = true;
        SaveGame();
    }
}
