/*
 * Builds one arc at a given difficulty, naming it through NameHelper and generating five levels
 * for its id.
 */
using System;

[Serializable]
public class ArcData
{
    public ArcId id;
    public string name;
    public Difficulty difficulty;
    public LevelData[] levels;

    public ArcData(ArcId id, Difficulty difficulty)
    {
        this.id = id;
        this.name = NameHelper.GetArcName(id);
        this.difficulty = difficulty;
        this.levels = DataHelper.CreateLevelData(5, id);
    }
}
