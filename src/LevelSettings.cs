/*
 * Stores level entries by difficulty, then by arc, then by position. GetLevelSetting picks the
 * container for the difficulty, uses the ArcId's integer value as the position in Arcs, and then
 * indexes Levels. For example, Hard, an arc whose value is 1, and index 2 return
 * Hard.Arcs[1].Levels[2].
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable, HideInInspector]
public class LevelSetting
{
    public LevelId Id;
    public string SceneName;
    public Sprite Screenshot;
}

[System.Serializable]
public class ArcSettings
{
    public List<LevelSetting> Levels;

    public ArcSettings()
    {
        Levels = new List<LevelSetting>();
    }
}

[System.Serializable]
public class SettingsContainer
{
    public List<ArcSettings> Arcs;

    public SettingsContainer()
    {
        Arcs = new List<ArcSettings>();
    }
}

[CreateAssetMenu(fileName = "Level Settings", menuName = "TaldeVan/Create Level Settings", order = 3)]
public class LevelSettings : ScriptableObject
{
    /// <summary>
    /// The three containers are hidden from the default inspector but are still serialized with the
    /// asset.
    /// </summary>
    [HideInInspector]
    public SettingsContainer Easy;
    [HideInInspector]
    public SettingsContainer Normal;
    [HideInInspector]
    public SettingsContainer Hard;

    public LevelSetting GetLevelSetting(Difficulty difficulty, ArcId arc, int index)
    {
        // Starts as Easy, so a Difficulty value that matches no case falls back to the Easy
        // container.
        var container = Easy;
        switch (difficulty)
        {
            case Difficulty.Easy:
                container = Easy;
                break;
            case Difficulty.Normal:
                container = Normal;
                break;
            case Difficulty.Hard:
                container = Hard;
                break;
        }

        var arcSettings = GetArcSettings(container, arc);
        return GetLevelSetting(arcSettings, index);
    }

    private ArcSettings GetArcSettings(SettingsContainer container, ArcId arc)
    {
        // Arcs must be ordered to match the ArcId values. An arc beyond the list's end throws
        // ArgumentOutOfRangeException.
        return container.Arcs[(int)arc];
    }

    private LevelSetting GetLevelSetting(ArcSettings arc, int index)
    {
        // Index is zero-based within the arc. An index past the end throws rather than returning
        // null.
        return arc.Levels[index];
    }
}
