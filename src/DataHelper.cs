/*
 * Builds, looks up and bulk-edits the save-game progress model. That model is a set of
 * per-difficulty arc arrays, where each arc holds levels and each level holds quests, plus a
 * character list. CreateArcDatas and CreateLevelData build fresh progress. CreateQuestsData walks
 * the easy, normal and hard arcs in that order, loads a LevelQuests asset from Resources for each
 * level, and writes quest data into that level, with one id counter shared across all three
 * difficulties. The read helpers pick an arc array by Difficulty, flatten quests for coin totals,
 * and merge saved quest state with asset text into QuestInfo for display. The unlock and
 * uncomplete helpers change the DataManager data in place, and the unlock ones also save it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class DataHelper
{
    private static readonly int _arcs = 4;
    private static readonly int _levelsPerArc = 5;
    private static readonly string _questsBasePath = "Settings/Quests/";

    private static ArcData CreateArcData(ArcId id, Difficulty difficulty)
    {
        return new ArcData(id, difficulty);
    }

    /// <summary>
    /// Builds levels indexed 0 to numberOfLevels-1, all locked and incomplete. It then unlocks only
    /// the first level so play starts there. numberOfLevels must be at least 1, because levels[0]
    /// is accessed after the loop.
    /// </summary>
    public static LevelData[] CreateLevelData(int numberOfLevels, ArcId arcId)
    {
        LevelData[] levels = new LevelData[numberOfLevels];
        for (int i = 0; i < levels.Length; i++)
        {
            LevelData data = new LevelData(i, arcId);
            levels[i] = data;
            data.isUnlocked = false;
            data.isComplete = false;
        }

        levels[0].isUnlocked = true;
        return levels;
    }

    /// <summary>
    /// Returns the four arcs in Arc1 to Arc4 order for one difficulty. GetArcData finds an arc by
    /// id, while GetAllDifficultyQuests walks them in this array order.
    /// </summary>
    public static ArcData[] CreateArcDatas(Difficulty difficulty)
    {
        ArcData arc1 = CreateArcData(ArcId.Arc1, difficulty);
        ArcData arc2 = CreateArcData(ArcId.Arc2, difficulty);
        ArcData arc3 = CreateArcData(ArcId.Arc3, difficulty);
        ArcData arc4 = CreateArcData(ArcId.Arc4, difficulty);

        return new ArcData[] { arc1, arc2, arc3, arc4 };
    }

    /// <summary>
    /// Maps a difficulty to its arc array on GameData. Any value other than Easy, Normal or Hard
    /// yields null.
    /// </summary>
    public static ArcData[] GetAllArcsData(GameData data, Difficulty difficulty)
    {
        switch (difficulty)
        {
            case Difficulty.Easy:
                return data.easyData;
            case Difficulty.Normal:
                return data.normalData;
            case Difficulty.Hard:
                return data.hardData;
        }
        return null;
    }

    /// <summary>
    /// Uses the same difficulty mapping as GetAllArcsData, then finds the arc by id. It returns
    /// null when the id is absent or the difficulty is unmatched. GetLevelQuests and GetLevelQuest
    /// use the result without a null check.
    /// </summary>
    public static ArcData GetArcData(GameData data, ArcId arc, Difficulty difficulty)
    {
        switch (difficulty)
        {
            case Difficulty.Easy:
                return data.easyData.FirstOrDefault(d => d.id == arc);
            case Difficulty.Normal:
                return data.normalData.FirstOrDefault(d => d.id == arc);
            case Difficulty.Hard:
                return data.hardData.FirstOrDefault(d => d.id == arc);
        }
        return null;
    }

    /// <summary>
    /// Locks every character in the copied list, then unlocks the one whose id is
    /// CharacterId.Monica as the starting character. The database must contain that id, because the
    /// result of FirstOrDefault is dereferenced.
    /// </summary>
    public static Character[] CreateCharacterData(CharacterSettings characterDatabase)
    {
        var list = characterDatabase.Characters.Copy();

        foreach (var item in list)
        {
            item.IsUnlocked = false;
        }

        list.FirstOrDefault(c => c.CharacterId == CharacterId.Monica).IsUnlocked = true;

        return list.ToArray();
    }

    /// <summary>
    /// Rebuilds each character from database fields (name, key, animators, portraits) and keeps
    /// only IsUnlocked from the save. Output order follows dbCharacters. A database character with
    /// no saved match is dropped, and one matched by two saved entries is added twice. Example: db
    /// [A, B, C] and save [B, A] give [A, B] with the saved flags.
    /// </summary>
    public static List<Character> SynchronizeCharacterData(Character[] saveCharacters, Character[] dbCharacters)
    {
        var characters = new List<Character>();
        for (int dbI = 0; dbI < dbCharacters.Length; dbI++)
        {
            var dbCharacter = dbCharacters[dbI];
            for (int dataI = 0; dataI < saveCharacters.Length; dataI++)
            {
                var dataCharacter = saveCharacters[dataI];
                if (dataCharacter.CharacterId == dbCharacter.CharacterId)
                {
                    var newCharacter = new Character()
                    {
                        CharacterId = dbCharacter.CharacterId,
                        Name = dbCharacter.Name,
                        Key = dbCharacter.Key,
                        CharacterAnimator = dbCharacter.CharacterAnimator,
                        CharacterHUDAnimator = dbCharacter.CharacterHUDAnimator,
                        CharacterPortrait = dbCharacter.CharacterPortrait,
                        CharacterPortraitSelected = dbCharacter.CharacterPortraitSelected,
                        IsUnlocked = dataCharacter.IsUnlocked
                    };

                    characters.Add(newCharacter);
                }
            }
        }
        return characters;
    }

    /// <summary>
    /// Counts coins from completed quests only, across all three difficulties, then adds the
    /// tutorial bonus. Example: completed quests worth 2 and 5 on easy and 3 on hard give 2 + 5 + 3
    /// + 3 = 13.
    /// </summary>
    public static int GetTotalCoins(GameData data)
    {
        var castlemaniaEasyQuests = GetAllDifficultyQuests(data.easyData).Where(q => q.isComplete);
        var castlemaniaNormalQuests = GetAllDifficultyQuests(data.normalData).Where(q => q.isComplete);
        var castlemaniaHardQuests = GetAllDifficultyQuests(data.hardData).Where(q => q.isComplete);

        int castlemaniaCoins = castlemaniaEasyQuests.Sum(q => q.coins) +
            castlemaniaNormalQuests.Sum(q => q.coins) +
            castlemaniaHardQuests.Sum(q => q.coins);

        return castlemaniaCoins + 3; //3 coins on Tutorial
    }

    /// <summary>
    /// Flattens arcs, then levels, then quests into one array sized in a first pass. Arc, level and
    /// quest order are kept. Entries are copied as they are, including any null slots.
    /// </summary>
    public static QuestData[] GetAllDifficultyQuests(ArcData[] arcs)
    {
        var questCount = arcs.Sum(a => a.levels.Sum(l => l.quests.Length));
        var totalQuests = new QuestData[questCount];
        int counter = 0;

        foreach (var arc in arcs)
        {
            foreach (var level in arc.levels)
            {
                foreach (var quest in level.quests)
                {
                    totalQuests[counter] = quest;
                    counter++;
                }
            }
        }
        return totalQuests;
    }

    /// <summary>
    /// Price of the next purchasable unlock. Monica, Cebolinha, Cascao, Magali and Fennotro are
    /// removed first, so they never count toward the price tier.
    /// </summary>
    public static int GetCoinsForNextCharacter(Character[] characters)
    {
        // RemoveAll acts on this local list, so the caller's array keeps all its characters.
        var localCharacterList = new List<Character>(characters).Copy();

        localCharacterList.RemoveAll(c => c.CharacterId == CharacterId.Monica);
        localCharacterList.RemoveAll(c => c.CharacterId == CharacterId.Cebolinha);
        localCharacterList.RemoveAll(c => c.CharacterId == CharacterId.Cascao);
        localCharacterList.RemoveAll(c => c.CharacterId == CharacterId.Magali);
        localCharacterList.RemoveAll(c => c.CharacterId == CharacterId.Fennotro);

        // count is the price tier of the next purchase: the unlocked characters left after the
        // removals, plus one. Example: two of them unlocked gives count 3 and returns
        // ThirdCharacterValue; none unlocked gives count 1.
        var count = localCharacterList.Count(c => c.IsUnlocked) + 1;

        var values = GameManager.Instance.CharacterDatabase.UnlockValues;

        switch (count)
        {
            case 1:
                return values.FirstCharacterValue;
            case 2:
                return values.SecondCharacterValue;
            case 3:
                return values.ThirdCharacterValue;
            case 4:
                return values.FourthCharacterValue;
            case 5:
                return values.FifthCharacterValue;
            case 6:
                return values.SixthCharacterValue;
            case 7:
                return values.SeventhCharacterValue;
            case 8:
                return values.EighthCharacterValue;
            case 9:
                return values.NinthCharacterValue;
            case 10:
                return values.TenthCharacterValue;
            case 11:
                return values.EleventhCharacterValue;
        }

        // A count of twelve or more, reached when eleven or more of them are unlocked, falls
        // through to a price of 0.
        return 0;
    }

    /// <summary>
    /// Any difficulty other than Easy or Hard resolves to the Normal folder.
    /// </summary>
    public static string GetPath(Difficulty difficulty)
    {
        switch (difficulty)
        {
            case Difficulty.Easy:
                return _questsBasePath + "Easy/";
            case Difficulty.Hard:
                return _questsBasePath + "Hard/";
            default:
                return _questsBasePath + "Normal/";
        }
    }

    /// <summary>
    /// Pads single-digit indexes to two digits: 3 gives "Level 03", and 12 gives "Level 12".
    /// </summary>
    private static string GetLevelNumber(int index)
    {
        if (index < 10)
            return "Level 0" + index;

        return "Level " + index;
    }

    /// <summary>
    /// Runs easy, normal, then hard with one shared id counter, so ids keep rising across
    /// difficulties instead of restarting. The arrays are not reassigned. Edits reach data because
    /// the arcs and levels are reference objects shared with these locals.
    /// </summary>
    public static void CreateQuestsData(ref GameData data)
    {
        var easyArcs = data.easyData;
        var normalArcs = data.normalData;
        var hardArcs = data.hardData;

        int id = 0;
        CreateArcsQuestData(ref easyArcs, Difficulty.Easy, ref id);
        CreateArcsQuestData(ref normalArcs, Difficulty.Normal, ref id);
        CreateArcsQuestData(ref hardArcs, Difficulty.Hard, ref id);
    }


    /// <summary>
    /// levelCounter restarts at 0 for each difficulty but runs on across that difficulty's arcs.
    /// With five levels in each arc, the second arc's first level reads the folder "Level 05", and
    /// the last level of the fourth arc reads "Level 19".
    /// </summary>
    private static void CreateArcsQuestData(ref ArcData[] arcs, Difficulty difficulty, ref int id)
    {
        var baseFolder = GetPath(difficulty);
        int levelCounter = 0;
        for (int i = 0; i < arcs.Length; i++)
        {
            var arc = arcs[i];
            for (int j = 0; j < arc.levels.Length; j++)
            {
                var level = arc.levels[j];

                var levelNumber = baseFolder + GetLevelNumber(levelCounter);
                // Loads every LevelQuests asset found under that level's folder.
                var container = Resources.LoadAll(levelNumber, typeof(LevelQuests));
                // The counter is advanced on a missing or empty folder too, so each later level
                // still reads its own folder.
                if (container == null)
                {
                    Debug.LogError("[DataHelper]: " + arc.name + " Level " + GetLevelNumber(levelCounter) + " has no container !!!!");
                    levelCounter++;
                    continue;
                }

                // An empty folder leaves the level's existing quests as they are.
                if (!container.Any())
                {
                    levelCounter++;
                    continue;
                }

                Debug.Log("[DataHelper]: Creating quests for " + arc.name + " Level " + GetLevelNumber(levelCounter));
                // Only the first asset returned is used; any others in the folder are ignored.
                var questContainer = (LevelQuests)container[0];

                AddQuestsToLevel(ref level, questContainer, levelCounter, ref id);

                levelCounter++;
            }
        }
    }

    /// <summary>
    /// Slot 0 holds the level-complete quest and keeps its existing QuestData; it only receives the
    /// next value of the counter. Slots 1 and 2 are replaced with new QuestData built from the
    /// asset's Id, Type and Coins, tagged with the level's arcId and index. A missing asset logs a
    /// warning and leaves that slot untouched. level.quests must already have at least three slots.
    /// </summary>
    private static void AddQuestsToLevel(ref LevelData level, LevelQuests container, int levelNumber, ref int id)
    {
        //Create Completion Quest
        level.quests[0].id = id;
        id++;

        //Create Quest2
        if (container.Quest2 == null)
        {
            Debug.LogWarning("[DataHelper]: Quest2 is not avaiable for level " + GetLevelNumber(levelNumber));
        }
        else
        {
            var quest = (Quest)container.Quest2;
            var questData = new QuestData(quest.Id, quest.Type, quest.Coins, level.arcId, level.index);
            id++;
            level.quests[1] = questData;
        }

        //Create Quest3
        if (container.Quest3 == null)
        {
            Debug.LogWarning("[DataHelper]: Quest3 is not avaiable for level " + GetLevelNumber(levelNumber));
        }
        else
        {
            var quest = (Quest)container.Quest3;
            var questData = new QuestData(quest.Id, quest.Type, quest.Coins, level.arcId, level.index);
            id++;
            level.quests[2] = questData;
        }
    }

    /// <summary>
    /// Loads all three difficulty folders on every call but returns only the containers for the
    /// requested difficulty. The default branch sends Normal and any other value to the Normal
    /// folder.
    /// </summary>
    public static List<LevelQuests> AddAllQuestContainers(Difficulty difficulty)
    {
        var result = new List<LevelQuests>();
        var easyQuests = Resources.LoadAll<LevelQuests>(GetPath(Difficulty.Easy)).ToList();
        var normalQuests = Resources.LoadAll<LevelQuests>(GetPath(Difficulty.Normal)).ToList();
        var hardQuests = Resources.LoadAll<LevelQuests>(GetPath(Difficulty.Hard)).ToList();
        switch (difficulty)
        {
            case Difficulty.Easy:
                result.AddRange(easyQuests);
                break;
            case Difficulty.Hard:
                result.AddRange(hardQuests);
                break;
            default:
                result.AddRange(normalQuests);
                break;
        }
        return result;
    }

    /// <summary>
    /// Gathers the Quest assets from the easy, normal and hard folders, in that order, into one
    /// list for GetQuestAssetById.
    /// </summary>
    public static List<Quest> AddAllQuests()
    {
        var result = new List<Quest>();
        var easyQuests = Resources.LoadAll<Quest>(GetPath(Difficulty.Easy)).ToList();
        var normalQuests = Resources.LoadAll<Quest>(GetPath(Difficulty.Normal)).ToList();
        var hardQuests = Resources.LoadAll<Quest>(GetPath(Difficulty.Hard)).ToList();

        result.AddRange(easyQuests);
        result.AddRange(normalQuests);
        result.AddRange(hardQuests);

        return result;
    }

    /// <summary>
    /// Returns the first quest whose Id matches. Otherwise it logs an error and returns null. In a
    /// list built by AddAllQuests, an Id repeated across difficulties resolves to the easy asset,
    /// because that asset comes first.
    /// </summary>
    public static Quest GetQuestAssetById(int id, List<Quest> quests)
    {
        var quest = quests.Find(q => q.Id == id);
        if (quest != null)
            return quest;

        Debug.LogError("[Quest]: Couldn't find the quest with Id: " + id);
        return null;
    }

    /// <summary>
    /// The saved level is matched by its index within the arc, and the quest container by its
    /// LevelIndex against questContainerIndex. Slot 0 always becomes the level-complete entry, and
    /// slots 1 and 2 merge the container's assets with the saved state. The arc, level and
    /// container must all be found, because each lookup result is dereferenced. The level must also
    /// have at least three quest slots.
    /// </summary>
    public static QuestInfo[] GetLevelQuests(Difficulty difficulty, ArcId arc, int levelIndex, int questContainerIndex, List<LevelQuests> quests, GameData data)
    {
        var arcData = GetArcData(data, arc, difficulty);
        var levelData = arcData.levels.FirstOrDefault(l => l.index == levelIndex);
        var questContainer = quests.Find(lq => lq.LevelIndex == questContainerIndex);
        var quest2 = questContainer.Quest2 != null ? (Quest)questContainer.Quest2 : null;
        var quest3 = questContainer.Quest3 != null ? (Quest)questContainer.Quest3 : null;
        var questInfo1 = SynchronizeQuest(null, levelData.quests[0], true);
        var questInfo2 = SynchronizeQuest(quest2, levelData.quests[1], false);
        var questInfo3 = SynchronizeQuest(quest3, levelData.quests[2], false);

        var result = new QuestInfo[] { questInfo1, questInfo2, questInfo3 };
        return result;
    }

    /// <summary>
    /// Returns the saved QuestData at questIndex in the matched level, or null when that slot is
    /// empty. questIndex must lie within the level's quests array.
    /// </summary>
    public static QuestData GetLevelQuest(Difficulty difficulty, ArcId arc, int levelIndex, GameData data, int questIndex)
    {
        var arcData = GetArcData(data, arc, difficulty);
        var levelData = arcData.levels.FirstOrDefault(l => l.index == levelIndex);
        QuestData result = null;
        if (levelData.quests[questIndex] != null)
        {
            result = levelData.quests[questIndex];
        }
        return result;
    }

    /// <summary>
    /// Level-complete texts are fetched first and used as they are for the first quest. For other
    /// quests they are replaced by texts for the asset's LocalizationKey, and any empty result
    /// falls back to the asset's own text. A missing asset or save entry yields a placeholder with
    /// id -1, Undefined type and "NULL" texts.
    /// </summary>
    private static QuestInfo SynchronizeQuest(Quest quest, QuestData data, bool firstQuest)
    {
        var shortDescription = LocalizationHelper.GetQuestShortDescription(Localization_QuestKey.LevelComplete, "Defend the castle");
        var description = LocalizationHelper.GetQuestDescription(Localization_QuestKey.LevelComplete, "Beat all enemies");
        var name = LocalizationHelper.GetQuestName(Localization_QuestKey.LevelComplete, "Defend the castle");

        if (firstQuest)
            return new QuestInfo(data.id, QuestType.LevelComplete, Localization_QuestKey.LevelComplete, name, shortDescription, description, data.isComplete, data.coins, null, null);

        if (quest == null || data == null)
        {
            return new QuestInfo(-1, QuestType.Undefined, Localization_QuestKey.Undefined, "NULL", "NULL", "NULL", false, 0, null, null);
        }

        shortDescription = LocalizationHelper.GetQuestShortDescription(quest.LocalizationKey, quest.ShortDescription);
        description = LocalizationHelper.GetQuestDescription(quest.LocalizationKey, quest.Description);
        name = LocalizationHelper.GetQuestName(quest.LocalizationKey, quest.Name);

        shortDescription = !string.IsNullOrEmpty(shortDescription) ? shortDescription : quest.ShortDescription;
        description = !string.IsNullOrEmpty(description) ? description : quest.Description;
        name = !string.IsNullOrEmpty(name) ? name : quest.Name;


        // Resource quests also pass their item list, and other types pass null in its place.
        if (quest.Type == QuestType.Resource)
        {
            var resources = new List<ResourcesEntry>();
            var resourceQuest = (ResourceQuest)quest;
            resources = resourceQuest.QuestItems.ToList();

            return new QuestInfo(data.id, quest.Type, quest.LocalizationKey, name, shortDescription, description, data.isComplete, data.coins, resources, null);
        }

        if (quest.Type == QuestType.SpecificBounty)
        {
            int requirement = 0;
            var specificQuest = (SpecificBounty)quest;
            // Only the first entry of QuestEnemies sets the requirement, so that list must not be
            // empty.
            requirement = specificQuest.QuestEnemies[0].NumberOfEnemies;
            return new QuestInfo(data.id, quest.Type, quest.LocalizationKey, name, shortDescription, description, data.isComplete, data.coins, null, requirement);
        }

        return new QuestInfo(data.id, quest.Type, quest.LocalizationKey, name, shortDescription, description, data.isComplete, data.coins, null, null);
    }

    /// <summary>
    /// Clears TrueEndingWatched, then unlocks all three difficulties. Each UnlockArcData call
    /// saves, so the game is saved three times, and only the last save includes all the changes.
    /// </summary>
    public static void UnlockAllLevels()
    {
        var data = DataManager.Instance.Data;
        Prefs.Instance.TrueEndingWatched = false;
        UnlockAllEasyLevels(ref data);
        UnlockAllNormalLevels(ref data);
        UnlockAllHardLevels(ref data);
    }

    public static void UnlockAllEasyLevels(ref GameData data)
    {
        UnlockArcData(ref data.easyData);
    }

    public static void UnlockAllNormalLevels(ref GameData data)
    {
        UnlockArcData(ref data.normalData);
    }

    public static void UnlockAllHardLevels(ref GameData data)
    {
        UnlockArcData(ref data.hardData);
    }

    /// <summary>
    /// Marks every level unlocked and complete, and completes only quest slot 0 (level completion),
    /// leaving the other quests as they were. Levels with no quests are skipped by the Any check.
    /// </summary>
    private static void UnlockArcData(ref ArcData[] arcData)
    {
        foreach (var arc in arcData)
        {
            foreach (var level in arc.levels)
            {
                level.isComplete = true;
                level.isUnlocked = true;
                if (level.quests.Any())
                {
                    level.quests[0].isComplete = true;
                }
            }
        }

        // Marks the intro and every tutorial as played, so a fully unlocked save does not replay
        // them.
        Prefs.Instance.IntroCinematicPlayed = true;
        Prefs.Instance.TutorialPlayed = true;
        Prefs.Instance.LevelSelectTutorialPlayed = true;
        Prefs.Instance.CharacterSelectTutorialPlayed = true;

        DataManager.Instance.SaveGame();
    }

    /// <summary>
    /// Unlocks every character in the live save data and saves it.
    /// </summary>
    public static void UnlockAllCharacters()
    {
        var data = DataManager.Instance.Data;
        foreach (var character in data.characterData)
        {
            character.IsUnlocked = true;
        }

        DataManager.Instance.SaveGame();
    }

    /// <summary>
    /// Fennotro is explicitly relocked, even if it was unlocked before.
    /// </summary>
    public static void UnlockAllCharactersExceptFennotro()
    {
        var data = DataManager.Instance.Data;
        foreach (var character in data.characterData)
        {
            if (character.CharacterId == CharacterId.Fennotro)
                character.IsUnlocked = false;
            else
                character.IsUnlocked = true;
        }

        DataManager.Instance.SaveGame();
    }

    /// <summary>
    /// The Uncomplete helpers clear isComplete on every quest of one difficulty. Level flags are
    /// left unchanged and nothing is saved.
    /// </summary>
    public static void UncompleteAllEasyQuests(ref GameData data)
    {
        UncompleteQuests(ref data.easyData);
    }

    public static void UncompleteAllNormalQuests(ref GameData data)
    {
        UncompleteQuests(ref data.normalData);
    }

    public static void UncompleteAllHardQuests(ref GameData data)
    {
        UncompleteQuests(ref data.hardData);
    }

    /// <summary>
    /// Sets isComplete on every quest in every level of the given arcs. Every quest slot must be
    /// non-null, and nothing is saved afterwards.
    /// </summary>
    private static void CompleteQuests(ref ArcData[] data)
    {
        foreach (var arc in data)
        {
            foreach (var level in arc.levels)
            {
                foreach (var quest in level.quests)
                {
                    quest.isComplete = true;
                }
            }
        }
    }

    private static void UncompleteQuests(ref ArcData[] data)
    {
        foreach (var arc in data)
        {
            foreach (var level in arc.levels)
            {
                foreach (var quest in level.quests)
                {
                    quest.isComplete = false;
                }
            }
        }
    }
}
