/*
 * Resolves display text for quests and level names through LocalizationManager, falling back to a
 * default supplied by the caller. Each quest getter maps a quest key to its localization keys,
 * asks the manager for all three texts, and keeps one field. That field is replaced by the default
 * when it comes back null or empty. Level names are looked up from the arc and level index, which
 * together give a running stage number.
 */
using UnityEngine;

public static class LocalizationHelper
{
    /// <summary>
    /// GetQuestTexts runs twice when the text is non-empty, so each of these getters makes up to
    /// six manager lookups for one string.
    /// </summary>
    public static string GetQuestName(Localization_QuestKey key, string defaultValue)
    {
        return !string.IsNullOrEmpty(GetQuestTexts(key, defaultValue).Name) ? GetQuestTexts(key, defaultValue).Name : defaultValue;
    }

    public static string GetQuestShortDescription(Localization_QuestKey key, string defaultValue)
    {
        return !string.IsNullOrEmpty(GetQuestTexts(key, defaultValue).ShortDescription) ? GetQuestTexts(key, defaultValue).ShortDescription : defaultValue;
    }

    public static string GetQuestDescription(Localization_QuestKey key, string defaultValue)
    {
        return !string.IsNullOrEmpty(GetQuestTexts(key, defaultValue).Description) ? GetQuestTexts(key, defaultValue).Description : defaultValue;
    }

    /// <summary>
    /// Keys without a case get the literal "Undefined" for all three fields, and the manager is
    /// never called. Because that text is non-empty, the getters return "Undefined" rather than the
    /// caller's default.
    /// </summary>
    private static LocalizedTexts GetQuestTexts(Localization_QuestKey key, string defaultValue)
    {
        switch (key)
        {
            default:
                return new LocalizedTexts("Undefined", "Undefined", "Undefined");
            case Localization_QuestKey.LevelComplete:
                return GetTexts(string.Empty, "keyQuestLevelCompleteShort", "keyQuestLevelCompleteDescr", defaultValue);
            case Localization_QuestKey.Resource_NoStun:
                return GetTexts(string.Empty, "keyQuestNoStunShort", "keyQuestNoStunDescr", defaultValue);
            case Localization_QuestKey.Resource_NoDalila:
                return GetTexts(string.Empty, "keyQuestNoDalilaShort", "keyQuestNoDalilaDescr", defaultValue);
            case Localization_QuestKey.Resource_SansaoOnly:
                return GetTexts(string.Empty, "keyQuestSansaoOnlyShort", "keyQuestSansaoOnlyDescr", defaultValue);
            case Localization_QuestKey.Resource_SansaoLimited:
                return GetTexts(string.Empty, "keyQuestSansaoLimitedShort", "keyQuestSansaoLimitedDescr", defaultValue);
            case Localization_QuestKey.Completion_Perfect:
                return GetTexts(string.Empty, "keyQuestPerfectShort", "keyQuestPerfectDescr", defaultValue);
            case Localization_QuestKey.Completion_NoAdMelee:
                return GetTexts(string.Empty, "keyQuestNoAdMeleeDmgShort", "keyQuestNoAdMeleeDmgDescr", defaultValue);
            case Localization_QuestKey.Completion_NoAdRanged:
                return GetTexts(string.Empty, "keyQuestNoAdRangedDmgShort", "keyQuestNoAdRangedDmgDescr", defaultValue);
            case Localization_QuestKey.Completion_NoBasicMelee:
                return GetTexts(string.Empty, "keyQuestNoBasicMeleeDmgShort", "keyQuestNoBasicMeleeDmgDescr", defaultValue);
            case Localization_QuestKey.Completion_NoBasicRanged:
                return GetTexts(string.Empty, "keyQuestNoBasicRangedDmgShort", "keyQuestNoBasicRangedDmgDescr", defaultValue);
            case Localization_QuestKey.Completion_CleanCastle:
                return GetTexts(string.Empty, "keyQuestCleanCastleShort", "keyQuestCleanCastleDescr", defaultValue);
            case Localization_QuestKey.Completion_NoTransmuting:
                return GetTexts(string.Empty, "keyQuestNoTransmutingShort", "keyQuestNoTransmutingDescr", defaultValue);
            case Localization_QuestKey.Completion_NoMeleeDmg:
                return GetTexts(string.Empty, "keyQuestNoMeleeDmgShort", "keyQuestNoMeleeDmgDescr", defaultValue);
            case Localization_QuestKey.Completion_NoRangedDmg:
                return GetTexts(string.Empty, "keyQuestNoRangedDmgShort", "keyQuestNoRangedDmgDescr", defaultValue);
            case Localization_QuestKey.Completion_NoSpellHere:
                return GetTexts(string.Empty, "keyQuestNoSpellsHereShort", "keyQuestNoSpellsHereDescr", defaultValue);
            case Localization_QuestKey.Bounty_KillScore:
                return GetTexts(string.Empty, "keyQuestKillScoreShort", "keyQuestKillScoreDescr", defaultValue);
            case Localization_QuestKey.Bounty_GatheringTiming:
                return GetTexts(string.Empty, "keyQuestGatheringTimingShort", "keyQuestGatheringTimingDescr", defaultValue);
            case Localization_QuestKey.Bounty_DivideAndConquer:
                return GetTexts(string.Empty, "keyQuestDivideConquerShort", "keyQuestDivideConquerDescr", defaultValue);
        }
    }

    /// <summary>
    /// The same defaultValue is the fallback for all three lookups. A missing short or long
    /// description therefore yields the caller's default text for that field.
    /// </summary>
    private static LocalizedTexts GetTexts(string keyName, string keyShortDescription, string keyDescription, string defaultValue)
    {
        var manager = LocalizationManager.Instance;

        var name = manager.GetText(keyName, defaultValue);
        var shortDescription = manager.GetText(keyShortDescription, defaultValue);
        var description = manager.GetText(keyDescription, defaultValue);

        return new LocalizedTexts(name, shortDescription, description);
    }

    /// <summary>
    /// Stage numbers run on across arcs: arc position times five, plus levelIndex, plus one.
    /// Example: Arc3 with level 2 gives 2 × 5 + 2 + 1 = 13, so it looks up "keyStage13" with the
    /// default "Level 13". An index outside 0 to 4, or an unlisted arc, breaks out of the switch
    /// and returns plain "Level".
    /// </summary>
    public static string GetLevelLocalizedName(ArcId arc, int levelIndex)
    {
        var manager = LocalizationManager.Instance;
        switch (arc)
        {
            case ArcId.Arc1:
                switch (levelIndex)
                {
                    case 0:
                        return manager.GetText("keyStage1", "Level 1");
                    case 1:
                        return manager.GetText("keyStage2", "Level 2");
                    case 2:
                        return manager.GetText("keyStage3", "Level 3");
                    case 3:
                        return manager.GetText("keyStage4", "Level 4");
                    case 4:
                        return manager.GetText("keyStage5", "Level 5");
                }
                break;
            case ArcId.Arc2:
                switch (levelIndex)
                {
                    case 0:
                        return manager.GetText("keyStage6", "Level 6");
                    case 1:
                        return manager.GetText("keyStage7", "Level 7");
                    case 2:
                        return manager.GetText("keyStage8", "Level 8");
                    case 3:
                        return manager.GetText("keyStage9", "Level 9");
                    case 4:
                        return manager.GetText("keyStage10", "Level 10");
                }
                break;
            case ArcId.Arc3:
                switch (levelIndex)
                {
                    case 0:
                        return manager.GetText("keyStage11", "Level 11");
                    case 1:
                        return manager.GetText("keyStage12", "Level 12");
                    case 2:
                        return manager.GetText("keyStage13", "Level 13");
                    case 3:
                        return manager.GetText("keyStage14", "Level 14");
                    case 4:
                        return manager.GetText("keyStage15", "Level 15");
                }
                break;
            case ArcId.Arc4:
                switch (levelIndex)
                {
                    case 0:
                        return manager.GetText("keyStage16", "Level 16");
                    case 1:
                        return manager.GetText("keyStage17", "Level 17");
                    case 2:
                        return manager.GetText("keyStage18", "Level 18");
                    case 3:
                        return manager.GetText("keyStage19", "Level 19");
                    case 4:
                        return manager.GetText("keyStage20", "Level 20");
                }
                break;
        }
        return "Level";
    }

    /// <summary>
    /// Carries the three looked-up strings together, so GetQuestTexts can return them as one value
    /// and each getter picks its field.
    /// </summary>
    private struct LocalizedTexts
    {
        public string Name;
        public string ShortDescription;
        public string Description;

        public LocalizedTexts(string name, string shortDescription, string description)
        {
            Name = name;
            ShortDescription = shortDescription;
            Description = description;
        }
    }
}
